/*
 * Runs a game launcher's login window. It authenticates the user against a web service, patches
 * the install folder, then starts the game launcher process and, if enabled, a messenger. A
 * password login runs in a BackgroundWorker; its completion handler copies the session into
 * GlobalClass, sets the static LoginComplete flag and calls progressbarUpdate(40, ...), which sees
 * the flag and starts getPatchSetting. getPatchSetting picks the patch URLs by ConfigMode, DoPatch
 * queues every listed file whose MD5 differs, and downloadItem fetches the queue one file at a
 * time through the shared WebClient until ShowMainWindow runs. The Facebook path authenticates on
 * the window's thread and calls ShowMainWindow directly, without patching, while a separate worker
 * refreshes a news XML file and Startup maintains shortcuts and an autostart Run value.
 */
using GGOnlineLib;
using Logger = GGOnlineLib.Logger;
using Localization = GGOnlineLib.Localization;
using LanlaRel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace IxneLor
{
    public partial class wLogin : Window
    {
        #region "Variables"
        /// <summary>
        /// Separator that replaces the '/' in version-list paths when they are turned into local
        /// paths.
        /// </summary>
        private static char pathSeparator = System.IO.Path.DirectorySeparatorChar;
        /// <summary>
        /// Install root. Patch paths and the launcher folder are appended to it by plain
        /// concatenation, which works because the application base directory string ends with a
        /// separator. IsInsideBase measures every patch target against this folder.
        /// </summary>
        private static string path = System.AppDomain.CurrentDomain.BaseDirectory;
        private static string GAC_Path = @"C:\Windows\Microsoft.NET\assembly\GAC_32\";
        /// <summary>
        /// Set by ShowMainWindow to the MD5 of the six session values joined by '|', and passed as
        /// an argument to both processes it starts.
        /// </summary>
        private static string hashvalue = "";
        private static string Data = "";
        /// <summary>
        /// Default version-list URL, with a timestamp query taken when the class initialises.
        /// getPatchSetting replaces it with the server-provided URL plus a fresh timestamp before
        /// DoPatch reads it.
        /// </summary>
        private static string patchVersionUrl = "http://launcher.example/patch/versioninfo.dat?" + DateTime.Now.ToString("ddMMyyyyHHmmss");
        /// <summary>
        /// Base URL that each version-list path is appended to. It is replaced by the PatchURL
        /// value in getPatchSetting.
        /// </summary>
        private static string patchUrl = "http://center.cdn.example/ggonline/patch/patch1/";
        private const int WmNcLButtonDown = 161;
        private const int HtCaption = 2;
        private static string gginstallpath = LanlaRel.GlobalClass.GetCYBEVIAPath();
        /// <summary>
        /// Index of the next downloadList entry to fetch. downloadItem advances it before starting
        /// each download, so it also counts the files already started.
        /// </summary>
        private int downloadCount;
        /// <summary>
        /// Static hand-off flag. The login completion handler sets it just before calling
        /// progressbarUpdate(40, ...), which clears it and runs getPatchSetting, so each successful
        /// password login starts patching once.
        /// </summary>
        private static bool LoginComplete = false;
        private static int progress = 0;
        /// <summary>
        /// True while the Facebook dialog is open and this window is hidden; FacebookLogin resets
        /// it when the dialog calls back.
        /// </summary>
        public bool childOpen;
        private bool svErr;
        /// <summary>
        /// Result of the last web-service login. worker_DoWork writes it on the worker thread and
        /// the completion handler reads it; it keeps its earlier value, possibly null, when the
        /// service call throws.
        /// </summary>
        private WS_GG_Launcher.Authen _sessionAuthen;
        #endregion

        #region "Method"
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr hwnd, int msg, int wparam, int lparam);

        [DllImport("user32.dll")]
        private static extern bool ReleaseCapture();
        #endregion

        #region "Variables"
        /// <summary>
        /// Entries built by DoPatch in the form localPath?serverUrl?checksum, which are split on
        /// '?' again later.
        /// </summary>
        ArrayList fileList = new ArrayList();
        /// <summary>
        /// The part of fileList that needs downloading, stored as localPath?serverUrl and walked by
        /// downloadItem using downloadCount.
        /// </summary>
        ArrayList downloadList = new ArrayList();
        /// <summary>
        /// One client serves every download. A WebClient runs one asynchronous operation at a time,
        /// so each completion starts the next file instead of starting them all at once.
        /// </summary>
        WebClient webClient = new WebClient();
        string param = "";

        #endregion

        #region "Constructor"
        // Login
        public wLogin()
        {
            InitializeComponent();
        }
        //load stuff when the window is opened
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Fills the version label, restores remembered credentials, picks the logo, starts the
            // news worker and may log in automatically. An exception outside the inner try blocks
            // is only logged, and the form stays as far as it got.
            try
            {
                Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Start Login Windows ", Logger.Logger.debuglogger);
                AppVersion.Text = "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // Any stored value other than exactly "true" turns the tutorial off.
                GlobalClass.TutorialShow = GlobalClass.GetConfig("tutorial", "true", false) == "true" ? true : false;

                // With remember on, the stored username and password are decrypted into the two
                // boxes and both watermark labels are hidden, so the form is ready to submit.
                if (GlobalClass.GetConfig("rember", "false", false) == "true")
                {
                    Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Checking for remember User & Password ", Logger.Logger.debuglogger);
                    tbxUsername.Text = GlobalClass.Decrypt(GlobalClass.GetConfig("urember", "-", false), "<USER_PASSPHRASE>", "<USER_SALT>", "<USER_IV_000000>");
                    UWaterMarkLabel.Visibility = System.Windows.Visibility.Hidden;
                    tbxPassword.Password = GlobalClass.Decrypt(GlobalClass.GetConfig("prember", "-", false), "<PASS_PASSPHRASE>", "<PASS_SALT>", "<PASS_IV_000000>");
                    PWaterMarkLabel.Visibility = System.Windows.Visibility.Hidden;
                    chkRemember.IsChecked = true;
                }
                try
                {
                    // Falls back to "normal" if reading the mode throws. A successful password
                    // login can later replace it with the server's ConfigMode, which decides the
                    // patch source in getPatchSetting.
                    GlobalClass.ConfigMode = GlobalClass.GetConfig("mode", "normal", false);
                }
                catch
                {
                    GlobalClass.ConfigMode = "normal";
                }
                // The logo is chosen by FromGameID. Any ID other than 53, 54 or 41 leaves the
                // image control unchanged.
                if (GlobalClass.FromGameID == 53)
                {
                    imgGameLogo.Source = new BitmapImage(new Uri("pack://application:,,,/images/53.png", UriKind.RelativeOrAbsolute));
                }
                else if (GlobalClass.FromGameID == 54)
                {
                    imgGameLogo.Source = new BitmapImage(new Uri("pack://application:,,,/images/54.png", UriKind.RelativeOrAbsolute));
                }
                else if (GlobalClass.FromGameID == 41)
                {
                    imgGameLogo.Source = new BitmapImage(new Uri("pack://application:,,,/images/41.png", UriKind.RelativeOrAbsolute));
                }

                // News is fetched on a worker thread so loading the form does not wait for the web
                // service; the completed handler does nothing.
                BackgroundWorker news = new BackgroundWorker();
                news.DoWork += new DoWorkEventHandler(NewsUpdateWorker_DoWork);
                news.RunWorkerCompleted += new RunWorkerCompletedEventHandler(NewsUpdateWorker_RunWorkerCompleted);
                news.RunWorkerAsync();

                try
                {
                    Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Checking for auto startup. ", Logger.Logger.debuglogger);
                    if (GlobalClass.GetConfig("startup", "false", false) != "false")
                    {
                        Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Auto Startup is true. ", Logger.Logger.debuglogger);
                        chkStartup.IsChecked = true;
                    }
                    // Auto-login needs all three of remember, startup and the stored autologin
                    // flag. btnLogin_Click saves that flag after a manual login with both boxes
                    // checked.
                    if (chkRemember.IsChecked == true && chkStartup.IsChecked == true && GlobalClass.GetConfig("autologin", "false", false) == "true")
                    {
                        Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Launcher auto login. ", Logger.Logger.debuglogger);
                        login();
                    }
                }
                catch
                {
                    //do nothing
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Fail on loaded. ", Logger.Logger.debuglogger);
                Logger.Logger.ShowError(ex, Logger.Logger.defaultlogger);
            }
        }

        /// <summary>
        /// Empty completion handler. newsContentUpdate only writes the news file, and nothing in
        /// this window reads its result.
        /// </summary>
        private void NewsUpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void NewsUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            newsContentUpdate();
        }

        /// <summary>
        /// Shows the progress bar and status text, sets the percent and action text, and logs them.
        /// Dispatcher.Invoke is synchronous, so each update is applied before the next step. If
        /// LoginComplete is set, it is cleared and getPatchSetting runs inside this call, which
        /// makes the whole patch start part of the caller's stack.
        /// </summary>
        private void progressbarUpdate(int percent, string action)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                ProcessStatus.Visibility = System.Windows.Visibility.Visible;
                return;
            }));
            this.Dispatcher.Invoke(new Action(() =>
            {
                txtProcessStatus.Visibility = System.Windows.Visibility.Visible;
            }));

            // Writes the bar without the dispatcher, so this method has to be called on the
            // window's thread.
            ProcessStatus.SetValue(ProgressBar.ValueProperty, Convert.ToDouble(percent));
            this.Dispatcher.Invoke(new Action(() =>
            {
                ProcessStatus.Value = percent;
                return;
            }));
            this.Dispatcher.Invoke(new Action(() =>
            {
                txtProcessStatus.Text = action;
                return;
            }));
            Logger.Logger.ShowDebug("[LoginPage][progressbarUpdate] - Update Progress : " + percent + "% : " + action + "  ", Logger.Logger.debuglogger);
            // Check-and-clear of the static flag. Only the call made by the login completion
            // handler finds it set, so the later calls at 85 and 100 percent do not restart
            // patching.
            if (LoginComplete == true)
            {
                LoginComplete = false;
                getPatchSetting();
            }
        }

        /// <summary>
        /// Final step after patching or a Facebook login. It starts the game launcher with the
        /// session on its command line, optionally restarts the messenger, then closes this window.
        /// Each process start has its own try, so a failed launcher start still lets the messenger
        /// step run.
        /// </summary>
        private void ShowMainWindow()
        {
            progressbarUpdate(100, "On Start");
            // Fixed country code, assigned before the launcher starts.
            GlobalClass.CountryCode = "TH-th";
            // The hashed string is the six session values joined by '|' in the same order as on
            // the command lines below. For example, channel "0" and user number 7 give
            // name|hash|0|id|7|token.
            hashvalue = GlobalClass.GetMD5(GlobalClass.UserName + "|" + GlobalClass.Password + "|" + GlobalClass.Channel + "|" + GlobalClass.PFUserID + "|" + GlobalClass.PFUserNo + "|" + GlobalClass.SessionID);
            try
            {
                Logger.Logger.ShowDebug("[LoginPage][ShowMainWindow] - Start ggonline_launcher.exe  ", Logger.Logger.debuglogger);

                // Arguments are separated by single spaces without quoting, so each value keeps
                // its position only if it contains no space. The session hash and then FromGameID
                // follow the six session values.
                var process = new Process()
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = "launcher\\ggonline_launcher.exe",
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        WorkingDirectory = GlobalClass.BaseDirectory,
                        Arguments = "/L " + GlobalClass.UserName + " " + GlobalClass.Password + " " + GlobalClass.Channel + " " + GlobalClass.PFUserID + " " + GlobalClass.PFUserNo + " " + GlobalClass.SessionID + " " + hashvalue + " " + GlobalClass.FromGameID
                    }
                };

                // The Process object is not kept, so nothing here waits for the launcher or reads
                // its redirected output.
                process.Start();
            }
            catch
            {
                MessageBox.Show("Can not start LanlaRel Online appliaction.", "LanlaRel Online");
            }

            try
            {
                // The messenger switch comes from a small JSON file fetched with a 20-second
                // timeout and a timestamp query. Any network or parse error, including a missing
                // key, shows the messenger error, but the window still closes afterwards.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://launcher.example/IM_ON_OFF/IMConfig.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                request.Timeout = (20) * 1000;
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = request.Credentials;
                WebResponse response = request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string json = sr.ReadToEnd();
                Facebook.JSONObject imConfig = Facebook.JSONObject.CreateFromString(json);
                string ServiceOnOff = imConfig.Dictionary["ServiceOnOff"].String;
                string Msg = imConfig.Dictionary["MSG"].String;

                // Only the exact lowercase value "on" starts the messenger.
                if (ServiceOnOff == "on")
                {
                    // Kills every process whose name contains GGIM before starting a new one, so
                    // an earlier messenger does not keep running next to the new session.
                    foreach (System.Diagnostics.Process exeDel in System.Diagnostics.Process.GetProcesses())
                    {
                        if (exeDel.ProcessName.Contains("GGIM") == true)
                        {
                            exeDel.Kill();
                        }
                    }
                    Logger.Logger.ShowDebug("[LoginPage][ShowMainWindow] - Start GGIM.exe  ", Logger.Logger.debuglogger);
                    // The messenger gets the same six session values and hash as the launcher, but
                    // not FromGameID.
                    var process = new Process()
                    {
                        StartInfo = new ProcessStartInfo
                        {
                            FileName = "launcher\\IM\\GGIM.exe",
                            WorkingDirectory = GlobalClass.BaseDirectory,
                            Arguments = "/L " + GlobalClass.UserName + " " + GlobalClass.Password + " " + GlobalClass.Channel + " " + GlobalClass.PFUserID + " " + GlobalClass.PFUserNo + " " + GlobalClass.SessionID + " " + hashvalue
                        }
                    };

                    process.Start();
                }
            }
            catch
            {
                MessageBox.Show("Can not start LanlaRel Messenger appliaction.", "LanlaRel Online");
            }
            Logger.Logger.ShowDebug("[LoginPage][ShowMainWindow] - start with gameID : " + GlobalClass.FromGameID, Logger.Logger.debuglogger);
            // The login window closes after both launches were attempted, whatever their outcome.
            this.Close();
        }

        /// <summary>
        /// Runs on the worker thread. It calls the authentication service with the array built in
        /// login() and stores the result in _sessionAuthen for the completion handler. Indices 0,
        /// 1, 2, 4, 5, 6 and 7 are passed, so the fixed 49 at index 4 is parsed as the numeric ID
        /// and FromAppID at index 3 is not sent.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                object[] args = e.Argument as object[];

                Logger.Logger.ShowDebug("[LoginPage][worker_DoWork] - get session authen ", Logger.Logger.debuglogger);
                WS_GG_Launcher.WS_GG_LauncherClient launcherClient = new WS_GG_Launcher.WS_GG_LauncherClient();
                this._sessionAuthen = launcherClient.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(args[0].ToString(), args[1].ToString(), args[2].ToString(), int.Parse(args[4].ToString()), args[5].ToString(), args[6].ToString(), args[7].ToString());
                Logger.Logger.ShowDebug("[LoginPage][worker_DoWork] - get session complete ", Logger.Logger.debuglogger);
            }
            catch (Exception ex)
            {
                Logger.Logger.ShowDebug("[LoginPage][worker_DoWork] - get session authen failed. " + ex.StackTrace, Logger.Logger.debuglogger);
                Logger.Logger.ShowError(ex, Logger.Logger.debuglogger);
                // On failure the flag is set and the progress hidden. The completion handler still
                // runs afterwards; if _sessionAuthen is null, reading Status throws into that
                // handler's catch, which restores the login form.
                svErr = true;
                this.Dispatcher.Invoke(new Action(() =>
                {
                    ProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                    txtProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                }));
                MessageBox.Show("ไม่สามารถเชื่อมต่อ server ได้ กรุณาลองใหม่อีกครั้ง", "LanlaRel Online", System.Windows.MessageBoxButton.OK);

            }
        }

        /// <summary>
        /// Runs on the window's thread after worker_DoWork, because the worker was created there.
        /// On success with a plausible session it copies the values into GlobalClass, updates the
        /// remembered credentials and triggers patching through LoginComplete. Otherwise it shows a
        /// message chosen by the failure and returns the form to the login view.
        /// </summary>
        private void worker_RunWorkerLoginGameCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                #region "Quick Login"
                // The username is read again from the box, untrimmed and in its original case,
                // while login() sent a trimmed lowercase copy. The stored session uses this one.
                string Username = tbxUsername.Text;
                string Password = tbxPassword.Password;
                WS_GG_Launcher.Authen authen = this._sessionAuthen;

                Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Start Complete.", Logger.Logger.debuglogger);
                if (authen.Status)
                {
                    Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Add Data To Session.", Logger.Logger.debuglogger);
                    Logger.Logger.ShowDebug("[LoginPage] - verified ok", Logger.Logger.debuglogger);
                    GlobalClass.UserName = Username;
                    // The password is kept only as its MD5; that hash is what the command lines
                    // and the session hash carry.
                    GlobalClass.Password = GlobalClass.GetMD5(Password);
                    GlobalClass.Channel = "0";
                    GlobalClass.PFUserID = authen.PFUserID;
                    GlobalClass.PFUserNo = authen.PFUserNo;
                    GlobalClass.SessionID = authen.TokenID;
                    try
                    {
                        // The server-side mode overrides the local one only when it is present,
                        // and it decides which PatchSetting file getPatchSetting loads.
                        if (authen.ConfigMode != null)
                        {
                            GlobalClass.ConfigMode = authen.ConfigMode;
                        }
                    }
                    catch
                    {
                        //do nothing
                    }

                    Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Check Session.", Logger.Logger.debuglogger);

                    // Checks the returned session: the user number must be above 0, the user ID
                    // longer than 3 characters and the token longer than 10. For example, Status
                    // true with PFUserNo 0 fails here and shows the authen-OK-but-error message.
                    if (GlobalClass.PFUserNo > 0 && GlobalClass.PFUserID.Length > 3 && GlobalClass.SessionID.Length > 10)
                    {
                        // The boxes are cleared once the session is accepted. The values to
                        // remember come from the locals read earlier.
                        tbxUsername.Text = "";
                        tbxPassword.Password = "";

                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Check Remember.", Logger.Logger.debuglogger);
                        // The checkbox state, lowercased to "true" or "false", is passed with the
                        // save flag set, and the returned value picks the branch. Credentials are
                        // stored encrypted under urember and prember, or both are reset to "-".
                        if (GlobalClass.GetConfig("rember", chkRemember.IsChecked.ToString().ToLower(), true) == "true")
                        {
                            GlobalClass.GetConfig("urember", GlobalClass.Encrypt(Username, "<USER_PASSPHRASE>", "<USER_SALT>", "<USER_IV_000000>"), true);
                            GlobalClass.GetConfig("prember", GlobalClass.Encrypt(Password, "<PASS_PASSPHRASE>", "<PASS_SALT>", "<PASS_IV_000000>"), true);
                        }
                        else
                        {
                            GlobalClass.GetConfig("urember", "-", true);
                            GlobalClass.GetConfig("prember", "-", true);
                        }
                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Open Main Window", Logger.Logger.debuglogger);
                        // Must be set before the next call. progressbarUpdate sees it, clears it
                        // and runs getPatchSetting, DoPatch and the first download start
                        // synchronously inside this try.
                        LoginComplete = true;
                        progressbarUpdate(40, "Authen Succeed");

                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Close Login Window", Logger.Logger.debuglogger);

                    }
                    else
                    {
                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-010] - Authen OK but somtething wrong.", Logger.Logger.debuglogger);
                        MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                        tbxPassword.Password = "";
                        tbxUsername.Focus();
                        frmLoad.Visibility = System.Windows.Visibility.Hidden;
                        frmLogin.Visibility = System.Windows.Visibility.Visible;
                        ProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                        txtProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    // Suspension is recognised by an exact match on the server's text, and user
                    // number -1004 gets its own message. Every other failure gets the generic
                    // authen error, and all three branches then clear the password and show the
                    // login form again.
                    if (authen.txtResult == "Your Account is suspended.")
                    {
                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-009] - your acciunt is suspended.", Logger.Logger.debuglogger);
                        MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else if (authen.PFUserNo == -1004)
                    {
                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][-1004] - Not SSO Account.", Logger.Logger.debuglogger);
                        MessageBox.Show("Your Account is not GG Passport, Please use GG Passport login to LanlaRel Online", Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                    {
                        Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-007] - Authen Error.", Logger.Logger.debuglogger);
                        MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    tbxPassword.Password = "";
                    tbxUsername.Focus();
                    frmLoad.Visibility = System.Windows.Visibility.Hidden;
                    frmLogin.Visibility = System.Windows.Visibility.Visible;
                    ProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                    txtProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Also reached by exceptions from the patch start above, such as a failed
                // PatchSetting request in a non-default mode or a null _sessionAuthen. The form is
                // returned to the login view.
                Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-007] - Fail Start Main Window", Logger.Logger.debuglogger);
                Logger.Logger.ShowError(ex, Logger.Logger.defaultlogger);
                frmLoad.Visibility = System.Windows.Visibility.Hidden;
                frmLogin.Visibility = System.Windows.Visibility.Visible;
                ProcessStatus.Visibility = System.Windows.Visibility.Hidden;
                txtProcessStatus.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Switches the form to the loading view, hashes the password, starts the authentication
        /// worker and then runs Startup at once, without waiting for the result. The order of the
        /// argument array matters because worker_DoWork reads it by index.
        /// </summary>
        private void login()
        {
            try
            {
                Logger.Logger.ShowDebug("[LoginPage][login] - Check Input. ", Logger.Logger.debuglogger);

                // The loading frame is shown before the worker starts; every failure path in the
                // completion handler switches back to the login frame.
                frmLoad.Visibility = System.Windows.Visibility.Visible;
                frmLogin.Visibility = System.Windows.Visibility.Hidden;
                progressbarUpdate(10, "On Authen");

                // The username is trimmed and lowercased before being sent, so " Player1 " becomes
                // "player1".
                string Username = tbxUsername.Text.Trim().ToLower();
                string Password = tbxPassword.Password;
                string email = "";
                // Only the MD5 of the password goes to the service.
                string passwordHash = GlobalClass.GetMD5(Password);

                Logger.Logger.ShowDebug("[LoginPage][login] - Init. BackgroundWorker", Logger.Logger.debuglogger);
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerLoginGameCompleted);

                Logger.Logger.ShowDebug("[LoginPage][login] - Start. BackgroundWorker", Logger.Logger.debuglogger);
                // Index 4 holds the fixed 49 that worker_DoWork parses as the numeric ID; index 3
                // is carried but not read there.
                object[] parms = new object[] { Username, passwordHash, email, GlobalClass.FromAppID, 49, GlobalClass.MachineID, GlobalClass.ProductVersion, GlobalClass.ClientIP };
                worker.RunWorkerAsync(parms);

                #region "function initial software"
                // Runs while the worker is still authenticating, so shortcut and autostart
                // settings are applied even when the login then fails.
                Startup();

                #endregion
            }
            catch (Exception ex)
            {
                Logger.Logger.ShowDebug("[LoginPage][login] - Start. BackgroundWorker" + ex.Message, Logger.Logger.debuglogger);

            }
        }

        /// <summary>
        /// Callback from the Facebook dialog. It shows this window again, exchanges the code from
        /// the redirect URL for an access token, reads id, name and email from /me, and
        /// authenticates synchronously on this thread. On success it goes straight to
        /// ShowMainWindow, skipping getPatchSetting and DoPatch. An empty url leaves the form shown
        /// and does nothing else.
        /// </summary>
        public void FacebookLogin(string url)
        {
            childOpen = false;
            this.Show();
            if (!string.IsNullOrEmpty(url))
            {
                // Removing the known redirect prefix leaves only the code value; a URL of any
                // other shape is passed on unchanged.
                string code = url.Replace("http://launcher.example/fb_login.html?code=", "");
                try
                {
                    string token_url = Facebook.FacebookAPI.GraphAddress + "/oauth/access_token?client_id=<FACEBOOK_APP_ID>&redirect_uri=http://launcher.example/fb_login.html&client_secret=<FACEBOOK_APP_SECRET>&code=" + code;
                    WebRequest tokenRequest = WebRequest.Create(token_url);
                    tokenRequest.Method = "GET";
                    WebResponse tokenResponse = tokenRequest.GetResponse();
                    StreamReader tokenSR = new StreamReader(tokenResponse.GetResponseStream());
                    string tokengetdata = tokenSR.ReadToEnd();
                    tokenResponse.Close();
                    string token = "";
                    // Two response shapes are handled. With expires, the token lies between the
                    // first '=' and the last '&': for access_token=abc&expires=100, '=' is at
                    // index 12 and '&' at 16, so Substring(13, 3) gives abc. Without it,
                    // everything after the first '=' is taken.
                    if (tokengetdata.Contains("expires"))
                    {
                        token = tokengetdata.Substring(tokengetdata.IndexOf('=') + 1, tokengetdata.LastIndexOf('&') - tokengetdata.IndexOf('=') - 1);
                    }
                    else
                    {
                        token = tokengetdata.Substring(tokengetdata.IndexOf('=') + 1);
                    }
                    Facebook.FacebookAPI facebookApi = new Facebook.FacebookAPI(token);
                    Facebook.JSONObject me = facebookApi.Get("/me");
                    string facebookID = "";
                    string facebookName = "";
                    string email = "";

                    // Each field is read in its own try, so a missing key leaves an empty string;
                    // only a missing email shows a message.
                    try
                    {
                        facebookID = me.Dictionary["id"].String;
                    }
                    catch
                    {
                        facebookID = "";
                    }

                    try
                    {
                        facebookName = me.Dictionary["name"].String;
                    }
                    catch
                    {
                        facebookName = "";
                    }
                    try
                    {
                        email = me.Dictionary["email"].String;
                    }
                    catch
                    {
                        MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenFacebook_NoEmail", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenFacebook_NoEmail", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    }

                    // All three values must be non-empty. Otherwise the method ends after any
                    // email message, with the form left shown.
                    if (!string.IsNullOrEmpty(facebookID) && !string.IsNullOrEmpty(facebookName) && !string.IsNullOrEmpty(email))
                    {
                        // The remembered username and password are reset to "-" for this sign-in
                        // path.
                        GlobalClass.GetConfig("urember", "-", true);
                        GlobalClass.GetConfig("prember", "-", true);

                        // Builds the account from the Facebook ID: the ID plus "@fb" as username,
                        // and the MD5 of the ID joined to a fixed salt with '|' as password hash.
                        // The same Facebook user therefore always maps to the same login.
                        string Username = facebookID + "@fb";
                        string passwordHash = GlobalClass.GetMD5(facebookID + "|<PASSWORD_SALT>");

                        WS_GG_Launcher.WS_GG_LauncherClient launcherClient = new WS_GG_Launcher.WS_GG_LauncherClient();
                        // Synchronous call with the fixed application ID 36, so the window does
                        // not respond until the service answers.
                        WS_GG_Launcher.Authen authen = launcherClient.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(Username, passwordHash, email, 36, GlobalClass.MachineID, GlobalClass.ProductVersion, GlobalClass.ClientIP);
                        if (authen.Status)
                        {
                            Logger.Logger.ShowDebug("[LoginPage] - verified ok", Logger.Logger.debuglogger);
                            GlobalClass.UserName = Username;
                            GlobalClass.Password = passwordHash;
                            GlobalClass.Channel = "0";
                            GlobalClass.PFUserID = authen.PFUserID;
                            GlobalClass.PFUserNo = authen.PFUserNo;
                            GlobalClass.SessionID = authen.TokenID;

                            // Same session check as the password path: user number above 0, ID
                            // longer than 3 characters, token longer than 10.
                            if (GlobalClass.PFUserNo > 0 && GlobalClass.PFUserID.Length > 3 && GlobalClass.SessionID.Length > 10)
                            {
                                tbxUsername.Text = "";
                                tbxPassword.Password = "";
                                ShowMainWindow();
                                this.Close();
                            }
                            else
                            {
                                Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click][E3-010] - Authen OK but somtething wrong.", Logger.Logger.debuglogger);
                                MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                                tbxPassword.Password = "";
                                tbxUsername.Focus();
                            }
                        }
                        else
                        {
                            if (authen.txtResult == "Your Account is suspended.")
                            {
                                Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click][E3-009] - your acciunt is suspended.", Logger.Logger.debuglogger);
                                MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            else
                            {
                                Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click][E3-007] - Authen Error.", Logger.Logger.debuglogger);
                                MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                            tbxPassword.Password = "";
                            tbxUsername.Focus();
                        }
                    }
                }
                catch
                {
                    // Any exception from the token exchange, the /me call or the service ends here
                    // with a connection error.
                    MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenConnectionError2", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenConnectionError2", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Loads PatchSetting.txt for the current ConfigMode, which is development, qa, mis1, mis2,
        /// or the default for anything else. It sets patchUrl and patchVersionUrl from the PatchURL
        /// and PatchVersionURL values, then calls DoPatch. Only the default branch catches errors,
        /// showing a message and shutting down; in the other modes an exception goes to the caller.
        /// </summary>
        private void getPatchSetting()
        {
            // Mode names are compared exactly, so "Development" with a capital letter falls into
            // the default branch.
            if (GlobalClass.ConfigMode == "development")
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://launcher.example/patchtest/PatchSetting.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                request.Timeout = (20) * 1000;
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = request.Credentials;
                WebResponse response = request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string json = sr.ReadToEnd();
                Facebook.JSONObject patchSetting = Facebook.JSONObject.CreateFromString(json);
                patchUrl = patchSetting.Dictionary["PatchURL"].String;
                // A fresh timestamp query is appended, so the version-list URL differs on every
                // run.
                patchVersionUrl = patchSetting.Dictionary["PatchVersionURL"].String + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss");
            }
            else if (GlobalClass.ConfigMode == "qa")
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://launcher.example/patchqa/PatchSetting.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                request.Timeout = (20) * 1000;
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = request.Credentials;

                WebResponse response = request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string json = sr.ReadToEnd();
                Facebook.JSONObject patchSetting = Facebook.JSONObject.CreateFromString(json);
                patchUrl = patchSetting.Dictionary["PatchURL"].String;
                patchVersionUrl = patchSetting.Dictionary["PatchVersionURL"].String + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss");
            }
            else if (GlobalClass.ConfigMode == "mis1")
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://launcher.example/patchmis/mis1/PatchSetting.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                request.Timeout = (20) * 1000;
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = request.Credentials;
                WebResponse response = request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string json = sr.ReadToEnd();
                Facebook.JSONObject patchSetting = Facebook.JSONObject.CreateFromString(json);
                patchUrl = patchSetting.Dictionary["PatchURL"].String;
                patchVersionUrl = patchSetting.Dictionary["PatchVersionURL"].String + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss");
            }
            else if (GlobalClass.ConfigMode == "mis2")
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://launcher.example/patchmis/mis2/PatchSetting.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                request.Timeout = (20) * 1000;
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = request.Credentials;
                WebResponse response = request.GetResponse();
                StreamReader sr = new StreamReader(response.GetResponseStream());
                string json = sr.ReadToEnd();
                Facebook.JSONObject patchSetting = Facebook.JSONObject.CreateFromString(json);
                patchUrl = patchSetting.Dictionary["PatchURL"].String;
                patchVersionUrl = patchSetting.Dictionary["PatchVersionURL"].String + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss");
            }
            else
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create("http://launcher.example/patch/PatchSetting.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                    request.Timeout = (20) * 1000;
                    request.UseDefaultCredentials = true;
                    request.Proxy.Credentials = request.Credentials;
                    WebResponse response = request.GetResponse();
                    StreamReader sr = new StreamReader(response.GetResponseStream());
                    string json = sr.ReadToEnd();
                    Facebook.JSONObject patchSetting = Facebook.JSONObject.CreateFromString(json);
                    patchUrl = patchSetting.Dictionary["PatchURL"].String;
                    patchVersionUrl = patchSetting.Dictionary["PatchVersionURL"].String + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss");
                }
                catch
                {
                    MessageBox.Show("Can not connect to server. Please check your internet connection." + Environment.NewLine + " And run LanlaRel Online again.", "LanlaRel Online");
                    // Shutdown is requested and the method returns, so DoPatch is not reached.
                    System.Windows.Application.Current.Shutdown();
                    return;
                }
            }
            DoPatch();
        }

        /// <summary>
        /// Builds fileList from the version list, whose lines have the form relativePath:checksum,
        /// keeping only entries whose local and renamed paths fall inside the install folder. It
        /// then queues every file whose local MD5 differs from the listed checksum and calls
        /// downloadItem. With an empty queue, downloadItem finishes at once.
        /// </summary>
        public void DoPatch()
        {
            StreamReader versionReader = null;
            try
            {
                // If the version list can't be opened, the app shuts down and the method returns
                // before reading.
                versionReader = GlobalClass.GetStreamReader(patchVersionUrl);
            }
            catch
            {
                MessageBox.Show("Version Check Error.");
                System.Windows.Application.Current.Shutdown();
                return;
            }

            // Peek returns -1 at the end of the stream, which ends the loop.
            while (versionReader.Peek() >= 0)
            {
                string line = versionReader.ReadLine();

                // Each line needs at least one ':' so that fields[1] exists; text after a second
                // ':' is ignored.
                string[] fields = line.Split(':');

                // For example, the line launcher/x.exe.cfg:H gives the local path base +
                // launcher\x.exe.cfg and the server URL patchUrl + launcher/x.exe.cfg.
                // downloadItem later saves that file as launcher\x.exe.config.
                string fileLocal = path + fields[0].Replace('/', pathSeparator);

                // Both the listed path and the name the file will be saved under are checked,
                // because downloadItem writes to the renamed path. An entry such as ../x.dll
                // resolves outside the base and is skipped.
                if (!IsInsideBase(fileLocal) || !IsInsideBase(fileLocal.Replace(".ext", "").Replace(".exe.cfg", ".exe.config")))
                {
                    Logger.Logger.ShowDebug("[Patcher][DoPatch] - Skip entry outside install folder : " + fields[0], Logger.Logger.debuglogger);
                    continue;
                }

                string fileServer = patchUrl + fields[0];

                // '?' joins the three parts, so splitting on '?' later gives back local path,
                // server URL and checksum in that order.
                fileList.Add(fileLocal + '?' + fileServer + '?' + fields[1]);
            }
            versionReader.Close();


            string[] deleteList = System.IO.Directory.GetFiles(path, "*.*", SearchOption.AllDirectories);
            string[] compareList = (string[])fileList.ToArray(typeof(string));

            for (int x = 0; x < deleteList.Length; x++)
            {
                bool found = false;

                for (int y = 0; y < compareList.Length; y++)
                {
                    string[] pathText = compareList[y].Split('?');

                    string fileLocal = pathText[0].Replace('/', pathSeparator);

                    if (deleteList[x] == fileLocal || deleteList[x].Contains("IxneLor.exe") || deleteList[x].Contains("Log"))
                    {
                        found = true;
                    }
                }

                if (!found)
                {
                    try
                    {
                        System.IO.File.Exists(deleteList[x]);
                    }
                    catch (Exception e)
                    {
                        string ex = e.Message;
                    }
                }
            }

            foreach (string entry in (string[])fileList.ToArray(typeof(string)))
            {
                string[] fields = entry.Split('?');

                string fileLocal = fields[0];

                string fileServer = fields[1];

                string fileSum = fields[2];

                // The checksum is taken of the path as listed, before the .ext or .exe.cfg
                // renaming.
                string fileLocalMD5 = GlobalClass.CheckSum(fileLocal);

                if (fileLocalMD5 != fileSum)
                {
                    // Parsed as (not exe.config and not config.cfg) or missing. Ordinary files are
                    // queued on every mismatch, but a config file is queued only when it does not
                    // exist, so an existing one keeps its local content.
                    if (!fileLocal.Contains("exe.config") && !fileLocal.Contains("config.cfg") || !System.IO.File.Exists(fileLocal))
                    {
                        downloadList.Add(fileLocal + "?" + fileServer);
                        Logger.Logger.ShowDebug("[Patcher][DoPatch] - Add to List  : " + downloadList.Count + " : " + fileLocal + "?" + fileServer, Logger.Logger.debuglogger);
                    }
                }
            }
            Logger.Logger.ShowDebug("[Patcher][DoPatch] - Download Count : " + downloadList.Count + " ", Logger.Logger.debuglogger);
            downloadItem();
        }

        //a function that keeps track of how many things were downloaded
        public void downloadItem()
        {
            // While entries remain, it attaches the completion handler, takes the entry at
            // downloadCount, advances the index and starts an asynchronous download; the handler
            // detaches itself and calls back here. With nothing left, including on the first call
            // with an empty list, it reports 85%, unpacks the .gz files in the launcher folder and
            // calls ShowMainWindow.
            if (downloadCount < downloadList.Count)
            {
                // Attached on every call and detached at the start of the handler, so each
                // download has a single subscription.
                webClient.DownloadFileCompleted += new AsyncCompletedEventHandler(this.webClient_DownloadFileCompleted);
                string entry = (string)downloadList[downloadCount];
                downloadCount++;
                string[] fields = entry.Split('?');
                string fileLocal = fields[0];
                string fileServer = fields[1];

                try
                {
                    // Creates the target folder first, because a listed file may sit in a folder
                    // the install does not have yet.
                    if (!System.IO.Directory.Exists(Path.GetDirectoryName(fileLocal)))
                        System.IO.Directory.CreateDirectory(Path.GetDirectoryName(fileLocal));
                    // The saved name drops ".ext" and turns ".exe.cfg" into ".exe.config", so
                    // x.dll.ext is saved as x.dll. A timestamp query is added to the server URL.
                    webClient.DownloadFileAsync(new Uri(fileServer + '?' + DateTime.Now.ToString("ddMMyyyyHHmmss")), fileLocal.Replace(".ext", "").Replace(".exe.cfg", ".exe.config"));
                    Logger.Logger.ShowDebug("[Patcher][downloadItem] - Download File : " + downloadCount + "/" + downloadList.Count + " : " + fileServer + " ", Logger.Logger.debuglogger);

                }
                catch (Exception ex)
                {
                    // If the download cannot even start, patchFailed ends the patch.
                    Console.Write("Can't download file from : " + fileServer + " => " + fileLocal + ex.StackTrace);
                    patchFailed();
                }
            }
            else
            {
                progressbarUpdate(85, "Patch Succeed");
                DirectoryInfo launcherDir = new System.IO.DirectoryInfo(path + "launcher\\");
                // Only the top level of the launcher folder is searched; each x.gz is expanded
                // next to itself as x.
                foreach (FileInfo fileToDecompress in launcherDir.GetFiles("*.gz"))
                {
                    Decompress(fileToDecompress);
                }
                ShowMainWindow();
            }
        }
        /// <summary>
        /// True only when the fully resolved path starts with the install folder plus a trailing
        /// separator, ignoring case. The trailing separator stops a sibling such as C:\Game2\a from
        /// matching the base C:\Game\, and GetFullPath resolves '..' segments first. Any exception,
        /// such as an invalid path, counts as outside.
        /// </summary>
        private static bool IsInsideBase(string filePath)
        {
            try
            {
                string baseFull = Path.GetFullPath(path);
                if (!baseFull.EndsWith(pathSeparator.ToString()))
                    baseFull += pathSeparator;
                return Path.GetFullPath(filePath).StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        //after it decompresses, it saves the decompressed file, rather than the compressed file.
        // http://msdn.microsoft.com/en-us/library/5bb0tt61.aspx
        public static void Decompress(FileInfo fi)
        {
            // Strips only the last extension, so a.dll.gz becomes a.dll. File.Create overwrites an
            // existing file of that name and the .gz file stays in place. Errors are only written
            // to the console, so ShowMainWindow still runs afterwards.
            try
            {
                // Get the stream of the source file.
                using (FileStream inFile = fi.OpenRead())
                {
                    // Get original file extension, for example
                    // "doc" from report.doc.gz.
                    string curFile = fi.FullName;
                    string origName = curFile.Remove(curFile.Length - fi.Extension.Length);

                    //Create the decompressed file.
                    using (FileStream outFile = File.Create(origName))
                    {
                        using (GZipStream Decompress = new GZipStream(inFile,
                                CompressionMode.Decompress))
                        {
                            // Copy the decompression stream
                            // into the output file.
                            Decompress.CopyTo(outFile);
                            //This line is for debugging:
                            System.Console.WriteLine("Decompressed: {0}", fi.Name);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
            }
        }
        #region "Download file"

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Detaches first, so the next downloadItem call attaches a single fresh handler.
            webClient.DownloadFileCompleted -= this.webClient_DownloadFileCompleted;
            // An error or a cancellation stops the chain: no further download starts and
            // ShowMainWindow is not reached.
            if (e.Error != null || e.Cancelled)
            {
                patchFailed();
                return;
            }
            this.Dispatcher.Invoke(new Action(() =>
            {
                // The bar is set to a fixed 60 after every file, not to the share of the list done
                // so far.
                ProcessStatus.Value = 60;
                return;
            }));
            this.Dispatcher.Invoke(new Action(() =>
            {
                txtProcessStatus.Text = "On Patching";
                return;
            }));
            // Starts the next file, or finishes when the list is done.
            this.downloadItem();
        }

        // A file that did not download leaves the install unpatched, so the game is not started.
        private void patchFailed()
        {
            // Both the message and the shutdown run through the dispatcher, so they execute on the
            // window's thread whichever thread calls this.
            this.Dispatcher.Invoke(new Action(() =>
            {
                MessageBox.Show("Patch Error." + Environment.NewLine + "Please check your internet connection and run LanlaRel Online again.", "LanlaRel Online");
                System.Windows.Application.Current.Shutdown();
            }));
        }

        #endregion

        #region "News"
        /// <summary>
        /// Runs on the news worker thread. It fetches four news items for "TH" from the web
        /// service, turns them into a DataTable named FeedNews inside a DataSet, and serialises
        /// that as XML to FeedNews.xml in the install path. The two branches differ only in file
        /// mode: CreateNew when the file is missing, Truncate to overwrite an existing one. All
        /// errors are swallowed, and the launcher carries on without news.
        /// </summary>
        private static void newsContentUpdate()
        {
            try
            {
                try
                {
                    string feedFilePath = GlobalClass.GetCYBEVIAPath() + "FeedNews.xml";
                    if (!File.Exists(feedFilePath))
                    {
                        WS_GG_Launcher.WS_GG_LauncherClient launcherClient = new WS_GG_Launcher.WS_GG_LauncherClient();
                        DataTable feedNews = ConvertToDataTable(launcherClient.ws_getnewslist_by_game_language_count_all("TH", 4));
                        feedNews.TableName = "FeedNews";
                        launcherClient.Close();

                        DataSet feedData = new DataSet();
                        feedData.Tables.Add(feedNews);

                        System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(DataSet));
                        System.IO.Stream xmlStream = new FileStream(feedFilePath, FileMode.CreateNew);
                        writer.Serialize(xmlStream, feedData);
                        xmlStream.Close();
                    }
                    else
                    {
                        WS_GG_Launcher.WS_GG_LauncherClient launcherClient = new WS_GG_Launcher.WS_GG_LauncherClient();
                        DataTable feedNews = ConvertToDataTable(launcherClient.ws_getnewslist_by_game_language_count_all("TH", 4));
                        feedNews.TableName = "FeedNews";
                        launcherClient.Close();

                        DataSet feedData = new DataSet();
                        feedData.Tables.Add(feedNews);

                        System.Xml.Serialization.XmlSerializer writer = new System.Xml.Serialization.XmlSerializer(typeof(DataSet));
                        System.IO.Stream xmlStream = new FileStream(feedFilePath, FileMode.Truncate);
                        writer.Serialize(xmlStream, feedData);
                        xmlStream.Close();
                    }

                }
                catch (Exception)
                {
                }
            }
            finally
            {
                // A full garbage collection is forced after each run, whether it succeeded or not.
                GC.Collect();
            }
        }


        /// <summary>
        /// Makes one column per property of T. Nullable properties use their underlying type
        /// because a DataColumn can't hold a Nullable type, so int? becomes an Int32 column. Each
        /// item becomes a row, with null values stored as DBNull.Value; an empty list gives a table
        /// with columns and no rows.
        /// </summary>
        private static DataTable ConvertToDataTable<T>(IList<T> data)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(T));
            DataTable table = new DataTable();
            for (int i = 0; i < props.Count; i++)
            {
                PropertyDescriptor prop = props[i];
                table.Columns.Add(prop.Name, Nullable.GetUnderlyingType(prop.PropertyType) ?? prop.PropertyType);
            }
            foreach (T item in data)
            {
                DataRow row = table.NewRow();
                foreach (PropertyDescriptor prop in props)
                {
                    row[prop.Name] = prop.GetValue(item) ?? DBNull.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }
        #endregion

        #region "AutoRun"

        /// <summary>
        /// Creates the shortcuts once, recorded by the lnkupdate setting. It then mirrors
        /// chkStartup into the startup setting and into a GGOnline value under the machine Run key
        /// that points at ggonline_patcher.exe. Every exception, such as missing rights on the
        /// machine hive, is logged and ignored.
        /// </summary>
        private void Startup()
        {
            try
            {
                // The flag is written before the shortcuts are made, so a failed shortcut is not
                // tried again on later runs.
                if (GlobalClass.GetConfig("lnkupdate", "false", false) == "false")
                {
                    GlobalClass.GetConfig("lnkupdate", "true", true);
                    ShortcutToDesktop("LanlaRel Online");
                    ShortcutToStartMenu("LanlaRel Online");
                }
                Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Init Registry", Logger.Logger.debuglogger);
                string keyName = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                // Opened writable. It can be null if the key is missing; the checked older-version
                // path below then creates it.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyName, true);
                string ggpatcherPath = GlobalClass.BaseDirectory + "ggonline_patcher.exe";
                string startupPath = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Windows\Start Menu\Programs\Startup\LanlaRel Online.lnk".Replace("\\", GlobalClass.PathSeparator);

                Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Is Check Autorun", Logger.Logger.debuglogger);
                if (chkStartup.IsChecked.Value)
                {
                    #region "if check startup"
                    GlobalClass.GetConfig("startup", "true", true);

                    // Both parts must hold. Version 6.2 or 6.3 passes, while 10.0 fails the minor
                    // test and takes the older-version path. Passing versions write the
                    // Wow6432Node view on 64-bit systems.
                    if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2)
                    {
                        Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Is Win 8", Logger.Logger.debuglogger);
                        if (Environment.Is64BitOperatingSystem)
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run", "GGOnline", ggpatcherPath, Microsoft.Win32.RegistryValueKind.String);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", "GGOnline", ggpatcherPath, Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        if (key == null)
                        {
                            key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyName);
                        }
                        Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Not Win 8", Logger.Logger.debuglogger);
                        key.SetValue("GGOnline", ggpatcherPath, Microsoft.Win32.RegistryValueKind.String);
                    }

                    #endregion
                }
                else
                {
                    #region "not check startup"
                    Logger.Logger.ShowDebug("[LoginPage][Startup] - Not Check Autorun", Logger.Logger.debuglogger);
                    GlobalClass.GetConfig("startup", "false", true);
                    if (Environment.OSVersion.Version.Major >= 6 && Environment.OSVersion.Version.Minor >= 2)
                    {
                        Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Is Win 8", Logger.Logger.debuglogger);
                        if (Environment.Is64BitOperatingSystem)
                        {
                            // On these versions unchecking does not remove the value; it sets it
                            // to an empty string.
                            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Wow6432Node\\Microsoft\\Windows\\CurrentVersion\\Run", "GGOnline", "", Microsoft.Win32.RegistryValueKind.String);
                        }
                        else
                        {
                            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", "GGOnline", "", Microsoft.Win32.RegistryValueKind.String);
                        }
                    }
                    else
                    {
                        Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Not Win 8", Logger.Logger.debuglogger);
                        // Passing true makes DeleteValue throw when the value is absent; that
                        // case, like a null key, ends in the catch below.
                        key.DeleteValue("GGOnline", true);
                    }

                    #endregion
                }
            }
            catch (Exception ex)
            {
                Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Error", Logger.Logger.debuglogger);
                Logger.Logger.ShowError(ex, Logger.Logger.debuglogger);
            }
        }
        /// <summary>
        /// Replaces the all-users desktop shortcut. It deletes an existing name.lnk, then saves a
        /// new one that targets ggonline_patcher.exe in the install path, with logo.ico as its icon
        /// and the install path as working directory. Any failure is ignored.
        /// </summary>
        private void ShortcutToDesktop(String name)
        {
            try
            {
                string deskDir = "C:\\Documents and Settings\\All Users\\Desktop";

                string exeDir = GlobalClass.GetCYBEVIAPath();

                Shell32.Shell shl = new Shell32.Shell();

                if (File.Exists(deskDir + "\\" + name + ".lnk"))
                {
                    File.Delete(deskDir + "\\" + name + ".lnk");

                }
                string shortcutAddress = Path.Combine(deskDir, name + ".lnk");
                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
                shortcut.Description = name;
                shortcut.WorkingDirectory = exeDir;
                shortcut.IconLocation = exeDir + "logo.ico";
                shortcut.TargetPath = exeDir + "ggonline_patcher.exe";
                shortcut.Save();


            }
            catch
            {

            }
        }

        private void ShortcutToStartMenu(String name)
        {
            try
            {
                // Chooses the folder by version: 5.1 uses the Documents and Settings start menu,
                // and every other version uses the ProgramData one. The shortcut is built the same
                // way as on the desktop, and failures are ignored.
                int OSVer = System.Environment.OSVersion.Version.Major;
                if (OSVer.ToString() == "5")
                {
                    if (System.Environment.OSVersion.Version.Minor.ToString() == "1")
                    {
                        string startMenuDir = "C:\\Documents and Settings\\All Users\\Start Menu\\Programs\\LanlaRel Online";

                        string exeDir = GlobalClass.GetCYBEVIAPath();

                        Shell32.Shell shl = new Shell32.Shell();

                        if (File.Exists(startMenuDir + "\\" + name + ".lnk"))
                        {
                            File.Delete(startMenuDir + "\\" + name + ".lnk");
                        }
                        string shortcutAddress = Path.Combine(startMenuDir, name + ".lnk");
                        IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                        IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
                        shortcut.Description = name;
                        shortcut.WorkingDirectory = exeDir;
                        shortcut.IconLocation = exeDir + "logo.ico";
                        shortcut.TargetPath = exeDir + "ggonline_patcher.exe";
                        shortcut.Save();
                    }
                    else
                    {
                        string startMenuDir = "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\LanlaRel Online";

                        string exeDir = GlobalClass.GetCYBEVIAPath();

                        Shell32.Shell shl = new Shell32.Shell();

                        if (File.Exists(startMenuDir + "\\" + name + ".lnk"))
                        {
                            File.Delete(startMenuDir + "\\" + name + ".lnk");
                        }
                        string shortcutAddress = Path.Combine(startMenuDir, name + ".lnk");
                        IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                        IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
                        shortcut.Description = name;
                        shortcut.WorkingDirectory = exeDir;
                        shortcut.IconLocation = exeDir + "logo.ico";
                        shortcut.TargetPath = exeDir + "ggonline_patcher.exe";
                        shortcut.Save();
                    }
                }
                else
                {
                    string startMenuDir = "C:\\ProgramData\\Microsoft\\Windows\\Start Menu\\Programs\\LanlaRel Online";

                    string exeDir = GlobalClass.GetCYBEVIAPath();

                    Shell32.Shell shl = new Shell32.Shell();

                    if (File.Exists(startMenuDir + "\\" + name + ".lnk"))
                    {
                        File.Delete(startMenuDir + "\\" + name + ".lnk");
                    }
                    string shortcutAddress = Path.Combine(startMenuDir, name + ".lnk");
                    IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                    IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortcutAddress);
                    shortcut.Description = name;
                    shortcut.WorkingDirectory = exeDir;
                    shortcut.IconLocation = exeDir + "logo.ico";
                    shortcut.TargetPath = exeDir + "ggonline_patcher.exe";
                    shortcut.Save();
                }

            }
            catch
            {

            }
        }
        #endregion
        #endregion

        #region "Event"

        private void btnLoginGame_Click(object sender, RoutedEventArgs e)
        {
            // The button text selects a prefix for the username box, so KOF fills in @KOF; any
            // other text leaves the box as it is. The sign-in tab is then shown and given keyboard
            // focus.
            Button eButton = sender as Button;
            switch (eButton.Content.ToString())
            {
                case "SF":
                    tbxUsername.Text = "@SF";
                    break;
                case "LB":
                    tbxUsername.Text = "@LB";
                    break;
                case "LOE":
                    tbxUsername.Text = "@LOE";
                    break;
                case "KOF":
                    tbxUsername.Text = "@KOF";
                    break;
            }
            imgTabImage.Source = new BitmapImage(new Uri(@"theme\default\images\bgLogin_si.png", UriKind.RelativeOrAbsolute));
            tabSignIn.Visibility = System.Windows.Visibility.Visible;
            tabGames.Visibility = System.Windows.Visibility.Hidden;
            this.UpdateLayout();
            Keyboard.Focus(tbxUsername);


        }
        //when login is clicked
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Both boxes must be non-empty; otherwise the generic authen message is shown and the
            // empty box is focused. The autologin flag is saved right after login() has started
            // the worker, before the result is known, so it is stored even when that login fails.
            try
            {
                Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click] - Start Login. ", Logger.Logger.debuglogger);
                if (tbxUsername.Text.Length <= 0)
                {
                    MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    Keyboard.Focus(tbxUsername);
                }
                else if (tbxPassword.Password.Length <= 0)
                {
                    MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"), MessageBoxButton.OK, MessageBoxImage.Hand);
                    Keyboard.Focus(tbxPassword);
                }
                else
                {
                    login();
                    if (chkStartup.IsChecked == true && chkRemember.IsChecked == true)
                    {
                        GlobalClass.GetConfig("autologin", "true", true);
                    }
                }
                Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click] - Finnished Login. ", Logger.Logger.debuglogger);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click] - Login Error " + ex.Message, Logger.Logger.debuglogger);
            }
        }

        /// <summary>Hides the form and opens the Facebook sign-in dialog, whose redirect with a code goes to FacebookLogin.</summary>
        private void FacebookLogin_Click(object sender, RoutedEventArgs e)
        {
            // childOpen marks the hidden state; FacebookLogin clears it and shows the window
            // again.
            childOpen = true;
            this.Hide();
            Facebook.LoginDialog.Show("<FACEBOOK_APP_ID>", "http://launcher.example/fb_login.html", FacebookLogin);
        }

        #region "Event for Control"
        private void header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only the left button lets the user drag the window by this header.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        //password events
        private void tbxPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // The password watermark hides when an empty box gets focus and comes back when it
            // loses focus still empty; text of only spaces counts as empty.
            if (string.IsNullOrEmpty(tbxPassword.Password.Trim()))
            {
                PWaterMarkLabel.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void grdPassowrd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            tbxPassword.Focus();
        }

        private void tbxPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(tbxPassword.Password.Trim()))
            {
                PWaterMarkLabel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        //username events
        private void tbxUsername_GotFocus(object sender, RoutedEventArgs e)
        {
            // Also hides the watermark when the box holds only one of the game prefixes set by
            // btnLoginGame_Click.
            if (string.IsNullOrEmpty(tbxUsername.Text.Trim()) || tbxUsername.Text.Trim() == "@SF" || tbxUsername.Text.Trim() == "@LB" || tbxUsername.Text.Trim() == "@LOE" || tbxUsername.Text.Trim() == "@KOF")
            {
                UWaterMarkLabel.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void grdUsername_MouseDown(object sender, MouseButtonEventArgs e)
        {
            tbxUsername.Focus();
        }

        private void tbxUsername_LostFocus(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(tbxUsername.Text.Trim()))
            {
                UWaterMarkLabel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        private void btnCloseApplication_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation; only Yes shuts the application down, with exit code 0.
            MessageBoxResult result = MessageBox.Show(Localization.LanguageDictionary.Current.Translate<string>("pMain_Alert_CloseWindows", "Content"), Localization.LanguageDictionary.Current.Translate<string>("pMain_btnLogout", "Text"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                System.Windows.Application.Current.Shutdown(0);
            }
        }

        private void btnMinimizeWindows_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        #endregion

        #region "Game panel"
        private void btnTabGame_Click(object sender, RoutedEventArgs e)
        {
            imgTabImage.Source = new BitmapImage(new Uri(@"theme\default\images\bgLogin_gm.png", UriKind.RelativeOrAbsolute));
            tabGames.Visibility = System.Windows.Visibility.Visible;
            tabSignIn.Visibility = System.Windows.Visibility.Hidden;
            // Tab button widths differ by the tab shown: 98 and 78 with the game tab open, 75 and
            // 65 with sign-in.
            btnTabSignIn.Width = 98;
            btnTabGame.Width = 78;
        }

        private void btnTabSignIn_Click(object sender, RoutedEventArgs e)
        {
            imgTabImage.Source = new BitmapImage(new Uri(@"theme\default\images\bgLogin_si.png", UriKind.RelativeOrAbsolute));
            tabSignIn.Visibility = System.Windows.Visibility.Visible;
            tabGames.Visibility = System.Windows.Visibility.Hidden;
            btnTabSignIn.Width = 75;
            btnTabGame.Width = 65;
        }
        #endregion

        private void chkStartup_Checked(object sender, RoutedEventArgs e)
        {
            // Applies the autostart setting as soon as the box becomes checked, not only at login.
            Startup();
        }

        private void Register_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.example/Short/?S=500");
        }

        private void Forgot_Password_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.example/Short/?S=501");
        }
        #endregion
    }
}
