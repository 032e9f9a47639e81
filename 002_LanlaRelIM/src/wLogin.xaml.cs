/*
 * Runs a WPF login window that signs a user in against a launcher web service, either with a typed
 * user name and password or through a Facebook OAuth redirect, and on success opens wMessenger and
 * closes itself. On load it restores remembered credentials from the config store and starts a
 * background download of the patcher executable. It can also log in automatically when the
 * remember, startup and autologin settings all hold. A typed login hashes the password and hands
 * the service call to a BackgroundWorker; the completion handler then reads the _sessionAuthen and
 * svErr fields the worker set, and either opens the main window or shows a localized error.
 * Startup() copies the startup checkbox into the config and into a Run registry value or a
 * Startup-folder shortcut that launches the patcher.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.IO;
using IxneLor.WS_GG_Launcher;
using System.IO.IsolatedStorage;
using System.Net;
using Facebook;
using LanlaRel.Sounds;
using GGOnlineLib.Logger;
using GGOnlineLib.Localization;
using IWshRuntimeLibrary;
using Newtonsoft.Json.Linq;
using System.Windows.Controls;
using Microsoft.Win32;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for wLogin.xaml
    /// </summary>
    public partial class wLogin : Window
    {
        /// <summary>
        /// Set to true by FacebookLogin_Click while this window is hidden behind the Facebook
        /// dialog, and back to false when FacebookLogin receives the dialog's result.
        /// </summary>
        public bool childOpen = false;
        /// <summary>
        /// Result of the last typed-login call. worker_DoWork writes it on the worker thread and
        /// worker_RunWorkerLoginGameCompleted reads it after the worker finishes, so it only holds
        /// a fresh result when svErr is false.
        /// </summary>
        private Authen _sessionAuthen;
        /// <summary>
        /// Path of config.cfg inside the application's base directory.
        /// </summary>
        string fileConf = GlobalClass.BaseDirectory + "config.cfg";
        public wLogin() { 
            InitializeComponent();
        }

        /// <summary>
        /// Set by worker_DoWork when the service call throws, so the completion handler restores
        /// the form and returns before it touches _sessionAuthen. The handler resets it to false,
        /// so the next attempt starts clean.
        /// </summary>
        bool svErr = false;
        /// <summary>
        /// Each section has its own try, so a failed patcher download or startup check does not
        /// stop the rest; the outer catch only logs.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            try {
                LanlaRel.Sounds.Received.Play();
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Start Login Windows ", GGOnlineLib.Logger.Logger.debuglogger);
                AppVersion.Text = "Version " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // Anything but the exact string "true" counts as false, so "True" or "yes" turns
                // the tutorial off.
                GlobalClass.TutorialShow = GlobalClass.GetConfig("tutorial", "true", false) == "true" ? true : false;
                // Remembered credentials are read only when "rember" is exactly "true". They are
                // stored encrypted under "urember" and "prember" by
                // worker_RunWorkerLoginGameCompleted, each with its own passphrase, salt and IV,
                // and the arguments here must match the ones used to encrypt. The watermarks are
                // collapsed because the boxes are no longer empty.
                if (GlobalClass.GetConfig("rember", "false", false) == "true") {
                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Checking for remember User & Password ", GGOnlineLib.Logger.Logger.debuglogger);
                    tbxUsername.Text = GlobalClass.Decrypt(GlobalClass.GetConfig("urember", "-", false), "USERNAME_PASSPHRASE", "USERNAME_SALT", "USERNAME_IV_0000");
                    UWaterMarkLabel.Visibility = Visibility.Collapsed;
                    tbxPassword.Password = GlobalClass.Decrypt(GlobalClass.GetConfig("prember", "-", false), "PASSWORD_PASSPHRASE", "PASSWORD_SALT", "PASSWORD_IV_0000");
                    PWaterMarkLabel.Visibility = Visibility.Collapsed;
                    chkRemember.IsChecked = true;
                }

                try {
                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Update ggonline_patcher.exe ", GGOnlineLib.Logger.Logger.debuglogger);
                    string DL_URL="";
                    // In development mode the patcher comes from a fixed test location. Otherwise
                    // a JSON settings file is fetched first and its PatcherURL field gives the
                    // location. The timestamp query appended to each URL changes every second, so
                    // repeated requests do not share a cached response.
                    if(GlobalClass.GetConfig("mode","normal",false)=="development"){
                        DL_URL = "http://updates.example/patchtest/ggonline_patcher.exe?"+DateTime.Now.ToString("ddMMyyyyHHmmss");
                    }else{
                        WebRequest request = WebRequest.Create("http://updates.example/patch/PatchSetting.txt?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                        // The timeout is in milliseconds, so 1800000 is 30 minutes. GetResponse is
                        // synchronous, so the load handler waits for this request.
                        request.Timeout = 1800000;
                        request.UseDefaultCredentials = true;
                        // Hands the default credentials on to the proxy as well.
                        request.Proxy.Credentials = request.Credentials;
                        WebResponse response = request.GetResponse();
                        Stream responseStream = response.GetResponseStream();
                        StreamReader reader = new StreamReader(responseStream);
                        string rawJSONSetting = reader.ReadToEnd();
                        reader.Close();
                        response.Close();
                        // Throws if the body is not a JSON object, and the catch below logs this
                        // as a failed update. A missing PatcherURL casts to null and leaves only
                        // the "?timestamp" suffix, which the Uri constructor rejects as not
                        // absolute, ending in the same catch.
                        var jsonResSetting = JObject.Parse(rawJSONSetting);
                        DL_URL =(string)jsonResSetting["PatcherURL"]+"?"+DateTime.Now.ToString("ddMMyyyyHHmmss");
                    }
                    WebClient wc = new WebClient();
                    string DST = GlobalClass.BaseDirectory + "ggonline_patcher.exe";
                    // The download runs asynchronously and overwrites the patcher in the base
                    // directory. The catch below covers only failures raised before the transfer
                    // starts, such as building the Uri.
                    wc.DownloadFileAsync(new Uri(DL_URL), DST);
                }
                catch {
                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - ggonline_patcher.exe update failed. ", GGOnlineLib.Logger.Logger.debuglogger);
                }
                try {
                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Checking for auto startup. ", GGOnlineLib.Logger.Logger.debuglogger);
                    string act = GlobalClass.GetConfig("startup", "false", false);
                    // Any stored value other than "false" counts as enabled.
                    if (GlobalClass.GetConfig("startup", "false", false) != "false") {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Auto Startup is true. ", GGOnlineLib.Logger.Logger.debuglogger);
                        chkStartup.IsChecked = true;
                    }
                    // Auto login needs three conditions: remembered credentials were loaded
                    // (chkRemember is only ticked above), startup is enabled, and "autologin" is
                    // "true". btnLogin_Click stores that value after a manual login with both
                    // boxes ticked.
                    if (chkRemember.IsChecked == true && chkStartup.IsChecked == true) {
                        if (GlobalClass.GetConfig("autologin", "false", false) == "true") {
                            GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Launcher auto login. ", GGOnlineLib.Logger.Logger.debuglogger);
                            this.login();
                        }
                    }
                }
                catch { }
            }
            catch (Exception Ex) {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Windows_Loaded] - Fail on loaded. ", GGOnlineLib.Logger.Logger.debuglogger);
                GGOnlineLib.Logger.Logger.ShowError(Ex, GGOnlineLib.Logger.Logger.defaultlogger);
            }
        }

        /// <summary>
        /// CountryCode is fixed before the messenger window is created, and the new window is shown
        /// before this one closes.
        /// </summary>
        private void ShowMainWindow() {
            GlobalClass.CountryCode = "TH-th";
            wMessenger openWindow = new wMessenger();
            openWindow.Show();
            this.Close();
        }

        /// <summary>
        /// Runs on a thread-pool thread started by login(). Elements of param are read by position:
        /// 0, 1 and 2 go out as user name, MD5 hash and world id, element 4 is parsed to int, and 5
        /// to 7 are machine id, product version and client IP. A failure sets svErr and shows a
        /// message box from this thread instead of throwing, so RunWorkerCompletedEventArgs.Error
        /// stays null and the completion handler relies on svErr alone.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e) {
            try {
                object[] param = e.Argument as object[];
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_DoWork] - get session authen ", GGOnlineLib.Logger.Logger.debuglogger);
                // A new service client is made for each attempt, and the call blocks this worker
                // thread until the service answers.
                WS_GG_LauncherClient V2platform = new WS_GG_LauncherClient();
                this._sessionAuthen = V2platform.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(param[0].ToString(), param[1].ToString(), param[2].ToString(), int.Parse(param[4].ToString()), param[5].ToString(), param[6].ToString(), param[7].ToString());
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_DoWork] - get session complete ", GGOnlineLib.Logger.Logger.debuglogger);
            }
            catch (Exception Ex) {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_DoWork] - get session authen failed. " + Ex.StackTrace, GGOnlineLib.Logger.Logger.debuglogger);
                GGOnlineLib.Logger.Logger.ShowError(Ex, GGOnlineLib.Logger.Logger.debuglogger);
                svErr = true;
                MessageBox.Show("ไม่สามารถเชื่อมต่อ server ได้ กรุณาลองใหม่อีกครั้ง", "LanlaRel Online", MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Both boxes must be non-empty before login() runs. The password is not trimmed, so spaces
        /// count. An empty field shows the generic authentication error and moves focus to that
        /// field.
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e) {
            try {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click] - Start Login. ", GGOnlineLib.Logger.Logger.debuglogger);
                if (tbxUsername.Text.Length > 0) {
                    if (tbxPassword.Password.Length > 0) {
                        this.login();
                        // login() returns as soon as the worker starts, so this stores autologin
                        // before the server has answered, whatever the answer turns out to be.
                        if (chkStartup.IsChecked == true && chkRemember.IsChecked == true) GlobalClass.GetConfig("autologin", "true", true);
                    }
                    else {
                        MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"),
                            LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"),
                            MessageBoxButton.OK, MessageBoxImage.Stop);
                        System.Windows.Input.Keyboard.Focus(tbxPassword);
                    }
                }
                else {
                    MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"),
                        LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"),
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                    System.Windows.Input.Keyboard.Focus(tbxUsername);
                }
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click] - Finnished Login. ", GGOnlineLib.Logger.Logger.debuglogger);
            }
            catch (Exception Ex) {
                MessageBox.Show(Ex.Message);
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click] - Login Error " + Ex.Message, GGOnlineLib.Logger.Logger.debuglogger);
            }
        }

        /// <summary>
        /// Switches the form to the loading frame and starts authentication on a BackgroundWorker.
        /// Because the worker is created here on the UI thread, its completion handler runs back on
        /// that thread. The user name is trimmed and lower-cased, e.g. " User1 " becomes "user1",
        /// and only the MD5 of the password is passed on.
        /// </summary>
        private void login() {
            try {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][login] - Check Input. ", GGOnlineLib.Logger.Logger.debuglogger);
                frmLoad.Visibility = Visibility.Visible;
                frmLogin.Visibility = Visibility.Hidden;
                string CurrentUserName = tbxUsername.Text.Trim().ToLower();
                string CurrentPassword = tbxPassword.Password;
                // The world id is always sent as an empty string.
                string CurrentWorldID = "";

                // Stored in GlobalClass, where FacebookLogin also reads it.
                GlobalClass.ClientIP = GlobalClass.getClientIP(false);
                string MD5ofCurrentPassword = GlobalClass.GetMD5(CurrentPassword);

                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][login] - Init. BackgroundWorker", GGOnlineLib.Logger.Logger.debuglogger);
                BackgroundWorker worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(this.worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.worker_RunWorkerLoginGameCompleted);
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][login] - Start. BackgroundWorker", GGOnlineLib.Logger.Logger.debuglogger);
                // Order matters: worker_DoWork reads these elements by index, and the value at
                // index 4 is the one parsed as the integer app-id argument.
                object[] param = new object[]{CurrentUserName, 
                                                MD5ofCurrentPassword, 
                                                CurrentWorldID, 
                                                GlobalClass.FromAppID, 
                                                77, 
                                                GlobalClass.MachineID,
                                                GlobalClass.ProductVersion, 
                                                GlobalClass.ClientIP};
                worker.RunWorkerAsync(param);

                // Runs right after the worker is queued, on the UI thread, so the startup setting
                // is applied on every login attempt, whatever the authentication result.
                Startup();
            }
            catch (Exception Ex) {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][login] - Start. BackgroundWorker" + Ex.Message, GGOnlineLib.Logger.Logger.debuglogger);
            }
        }

        private void btnLoginGame_Click(object sender, RoutedEventArgs e) {
            Button b = sender as Button;
            switch (b.Content.ToString()) {
                case "SF":
                    this.tbxUsername.Text = "@SF";
                    break;
                case "LB":
                    this.tbxUsername.Text = "@LB";
                    break;
                case "LOE":
                    this.tbxUsername.Text = "@LOE";
                    break;
                case "KOF":
                    this.tbxUsername.Text = "@KOF";
                    break;
                default:
                    break;
            }
            imgTabImage.Source = new BitmapImage(new Uri("theme\\default\\images\\bgLogin_si.png", UriKind.RelativeOrAbsolute));
            tabSignIn.Visibility = Visibility.Visible;
            tabGames.Visibility = Visibility.Hidden;
            this.UpdateLayout();
            System.Windows.Input.Keyboard.Focus(tbxUsername);
        }

        /// <summary>
        /// Runs on the UI thread after worker_DoWork. On the svErr path it only restores the form,
        /// since the worker already showed its message. Otherwise Status picks success or failure.
        /// A success is accepted only when PFUserNo is positive, PFUserID has more than 3
        /// characters and TokenID more than 10, so a 10-character token is reported as
        /// authenticated but faulty.
        /// </summary>
        private void worker_RunWorkerLoginGameCompleted(object sender, RunWorkerCompletedEventArgs e) {
            try {
                // Read from the boxes as typed, so GlobalClass.UserName keeps the original case
                // and spacing while the server was sent the trimmed, lower-cased form.
                string CurrentUserName = tbxUsername.Text;
                string CurrentPassword = tbxPassword.Password;
                if (svErr) {
                    svErr = false;
                    frmLoad.Visibility = Visibility.Hidden;
                    frmLogin.Visibility = Visibility.Visible;
                    return;
                }
                // A null result makes the Status access below throw into the catch, which only
                // logs.
                Authen authenRet = this._sessionAuthen;
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Start Complete.", GGOnlineLib.Logger.Logger.debuglogger);
                if (authenRet.Status) {
                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Add Data To Session.", GGOnlineLib.Logger.Logger.debuglogger);

                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage] - verified ok", GGOnlineLib.Logger.Logger.debuglogger);

                    GlobalClass.UserName = CurrentUserName;
                    GlobalClass.UsernameAtSSO = CurrentUserName + "@sso"; 
                    // The stored password is the MD5 of the plain text, the same hash login() sent
                    // to the server.
                    GlobalClass.Password = GlobalClass.GetMD5(CurrentPassword);
                    GlobalClass.Channel = "0";
                    GlobalClass.PFUserID = authenRet.PFUserID;
                    GlobalClass.PFUserNo = authenRet.PFUserNo;
                    GlobalClass.SessionID = authenRet.TokenID;

                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Check Session.", GGOnlineLib.Logger.Logger.debuglogger);

                    if (GlobalClass.PFUserNo > 0 && GlobalClass.PFUserID.Length > 3 && GlobalClass.SessionID.Length > 10) {
                        // Boxes are cleared only after the acceptance test passes; the failure
                        // paths below clear just the password.
                        tbxUsername.Text = "";
                        tbxPassword.Password = "";
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Check Remember.", GGOnlineLib.Logger.Logger.debuglogger);
                        // Calls with true as the third argument are the ones used to store a
                        // setting, and the stored value is compared here. The box's state is
                        // written as "true" or "false": a ticked box stores encrypted credentials,
                        // and an unticked one overwrites both with "-".
                        if (GlobalClass.GetConfig("rember", chkRemember.IsChecked.ToString().ToLower(), true) == "true") {
                            GlobalClass.GetConfig("urember", GlobalClass.Encrypt(CurrentUserName, "USERNAME_PASSPHRASE", "USERNAME_SALT", "USERNAME_IV_0000"), true);
                            GlobalClass.GetConfig("prember", GlobalClass.Encrypt(CurrentPassword, "PASSWORD_PASSPHRASE", "PASSWORD_SALT", "PASSWORD_IV_0000"), true);
                        }
                        else {
                            GlobalClass.GetConfig("urember", "-", true);
                            GlobalClass.GetConfig("prember", "-", true);
                        }
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Open Main Window", GGOnlineLib.Logger.Logger.debuglogger);
                        ShowMainWindow();
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted]- Close Login Window", GGOnlineLib.Logger.Logger.debuglogger);
                        this.Close();
                    }
                    else {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-010] - Authen OK but somtething wrong.", GGOnlineLib.Logger.Logger.debuglogger);
                        MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Content"),
                            LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Header"),
                            MessageBoxButton.OK, MessageBoxImage.Stop);
                        tbxPassword.Password = "";
                        tbxUsername.Focus();
                    }
                }
                else {
                    // Suspension is detected by an exact match on the server's text; any other
                    // failure text gets the generic authentication error.
                    if (authenRet.txtResult == "Your Account is suspended.") {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-009] - your acciunt is suspended.", GGOnlineLib.Logger.Logger.debuglogger);
                        MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Content"),
                            LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Header"),
                            MessageBoxButton.OK, MessageBoxImage.Stop);
                    }
                    else {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-007] - Authen Error.", GGOnlineLib.Logger.Logger.debuglogger);
                        MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"),
                            LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"),
                            MessageBoxButton.OK, MessageBoxImage.Stop);
                    }
                    tbxPassword.Password = "";
                    tbxUsername.Focus();
                }

                // Reached on every path that did not return early, including after a successful
                // login has already closed the window.
                frmLoad.Visibility = Visibility.Hidden;
                frmLogin.Visibility = Visibility.Visible;
            }
            catch (Exception Ex) {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][worker_RunWorkerLoginGameCompleted][E3-007] - Fail Start Main Window", GGOnlineLib.Logger.Logger.debuglogger);
                GGOnlineLib.Logger.Logger.ShowError(Ex, GGOnlineLib.Logger.Logger.defaultlogger);
            }
        }

        /// <summary>
        /// Callback passed to LoginDialog.Show; url is the redirect URL the dialog ended on, and an
        /// empty value only shows the window again. Unlike the typed login, everything here,
        /// including both web requests and the platform call, runs synchronously on the UI thread.
        /// Any exception from the token request through the platform call is caught at the end and
        /// shown as a connection error.
        /// </summary>
        public void FacebookLogin(string url) {
            this.childOpen = false;
            this.Show();
            if (!String.IsNullOrEmpty(url)) {
                // Removing the redirect prefix leaves the OAuth authorization code, which is then
                // exchanged for an access token together with the app id and secret.
                string verifier = url.Replace("http://login.example/fb_login.html?code=", "");
                try {
                    string reqUrl = FacebookAPI.GraphAddress + "/oauth/access_token?client_id=FACEBOOK_APP_ID&redirect_uri=http://login.example/fb_login.html&client_secret=FACEBOOK_APP_SECRET&code=" + verifier;
                    WebRequest request = WebRequest.Create(reqUrl);
                    request.Method = "GET";
                    WebResponse response = request.GetResponse();
                    System.IO.Stream dataStream = response.GetResponseStream();
                    System.IO.StreamReader reader = new System.IO.StreamReader(dataStream);
                    string responseFromServer = reader.ReadToEnd();
                    response.Close();
                    string accessToken = "";
                    // The reply is parsed as form-encoded text. When it has an expiry, the token
                    // lies between the first '=' and the last '&': for
                    // "access_token=abc&expires=60", '=' is at 12 and '&' at 16, so Substring(13,
                    // 3) gives "abc". Without an expiry, everything after the first '=' is taken.
                    if (responseFromServer.Contains("expires")) {
                        accessToken = responseFromServer.Substring(
                            responseFromServer.IndexOf('=') + 1,
                            responseFromServer.LastIndexOf('&') - responseFromServer.IndexOf('=') - 1);
                    }
                    else {
                        accessToken = responseFromServer.Substring(responseFromServer.IndexOf('=') + 1);
                    }
                    FacebookAPI fbApi = new FacebookAPI(accessToken);
                    // Reads the user's own profile. Each field is read on its own, so a missing id
                    // or name becomes an empty string, while a missing email also shows a message.
                    JSONObject fbObj = fbApi.Get("/me");
                    string UserID = "";
                    string Name = "";
                    string Email = "";
                    try {
                        UserID = fbObj.Dictionary["id"].String;
                    }
                    catch {
                        UserID = "";
                    }
                    try {
                        Name = fbObj.Dictionary["name"].String;
                    }
                    catch {
                        Name = "";
                    }
                    try {
                        Email = fbObj.Dictionary["email"].String;
                    }
                    catch {
                        MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenFacebook_NoEmail", "Content"),
                            LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenFacebook_NoEmail", "Header"),
                            MessageBoxButton.OK, MessageBoxImage.Stop);
                    }
                    // All three fields must be non-empty to continue; otherwise nothing more
                    // happens and the window simply stays shown.
                    if (!String.IsNullOrEmpty(UserID) && !String.IsNullOrEmpty(Name) && !String.IsNullOrEmpty(Email)) {
                        // Overwrites the remembered typed credentials with the same "-"
                        // placeholder the unticked remember path writes.
                        GlobalClass.GetConfig("urember", "-", true);
                        GlobalClass.GetConfig("prember", "-", true);

                        // The platform account is derived from the Facebook id: the user name is
                        // id + "@fb" and the password is the MD5 of id + "|" + the salt, so one
                        // Facebook user always yields the same pair. The email fills the email
                        // argument and 36 is passed as the app id, where the typed login passes
                        // 77.
                        string PlatformUserName = UserID + "@fb";
                        string PlatformMD5Password = GlobalClass.GetMD5(UserID + "|" + "FACEBOOK_USER_SALT");
                        string PlatformFacebookEmail = Email;
                        WS_GG_LauncherClient V2platform = new WS_GG_LauncherClient();
                        Authen authenRet = V2platform.ws_authen_platform_by_username_password_email_appid_machinekey_machinelauncherversion_machineip(PlatformUserName, PlatformMD5Password, PlatformFacebookEmail, 36, GlobalClass.MachineID, GlobalClass.ProductVersion, GlobalClass.ClientIP);
                        if (authenRet.Status) {
                            GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage] - verified ok", GGOnlineLib.Logger.Logger.debuglogger);
                            GlobalClass.UserName = PlatformUserName;
                            GlobalClass.UsernameAtSSO = PlatformUserName + "@sso";
                            GlobalClass.Password = PlatformMD5Password;
                            GlobalClass.Channel = "0";
                            GlobalClass.PFUserID = authenRet.PFUserID;
                            GlobalClass.PFUserNo = authenRet.PFUserNo;
                            GlobalClass.SessionID = authenRet.TokenID;
                            // Same acceptance test as the typed login: user number above 0, user
                            // id over 3 characters, token over 10.
                            if (GlobalClass.PFUserNo > 0 && GlobalClass.PFUserID.Length > 3 && GlobalClass.SessionID.Length > 10) {
                                tbxUsername.Text = "";
                                tbxPassword.Password = "";
                                this.ShowMainWindow();
                                this.Close();
                            }
                            else {
                                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click][E3-010] - Authen OK but somtething wrong.", GGOnlineLib.Logger.Logger.debuglogger);
                                MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Content"),
                                    LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenOKButError", "Header"),
                                    MessageBoxButton.OK, MessageBoxImage.Stop);
                                tbxPassword.Password = "";
                                tbxUsername.Focus();
                            }
                        } else {
                            // Same exact-text suspension check as in
                            // worker_RunWorkerLoginGameCompleted.
                            if (authenRet.txtResult == "Your Account is suspended.") {
                                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click][E3-009] - your acciunt is suspended.", GGOnlineLib.Logger.Logger.debuglogger);
                                MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Content"),
                                    LanguageDictionary.Current.Translate<string>("pLogin_Alert_AccountSuspend", "Header"),
                                    MessageBoxButton.OK, MessageBoxImage.Stop);
                            }
                            else {
                                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][btnLogin_Click][E3-007] - Authen Error.", GGOnlineLib.Logger.Logger.debuglogger);
                                MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Content"),
                                    LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenError", "Header"),
                                    MessageBoxButton.OK, MessageBoxImage.Stop);
                            }
                            tbxPassword.Password = "";
                            tbxUsername.Focus();
                        }
                    }
                }
                catch {
                    MessageBox.Show(LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenConnectionError2", "Content"),
                        LanguageDictionary.Current.Translate<string>("pLogin_Alert_AuthenConnectionError2", "Header"),
                        MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }
        }

        /// <summary>
        /// Hides this window and opens the Facebook login dialog, which reports back through
        /// FacebookLogin.
        /// </summary>
        private void FacebookLogin_Click(object sender, RoutedEventArgs e) {
            this.childOpen = true;
            this.Hide();
            LoginDialog.Show("FACEBOOK_APP_ID", "http://login.example/fb_login.html", FacebookLogin);
        }

        /// <summary>
        /// DragMove is only valid while the left button is down, so other buttons are ignored.
        /// </summary>
        private void header_MouseDown(object sender, MouseButtonEventArgs e) {
            if (e.ChangedButton == MouseButton.Left) this.DragMove();
        }
        
        /// <summary>
        /// The watermark is hidden when an empty box gains focus, and tbxPassword_LostFocus shows
        /// it again if the box is still empty. Whitespace-only counts as empty because of Trim.
        /// </summary>
        private void tbxPassword_GotFocus(object sender, RoutedEventArgs e) {
            if (string.IsNullOrEmpty(tbxPassword.Password.Trim())) {
                PWaterMarkLabel.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Clicking the surrounding grid moves focus to the box, which in turn runs its GotFocus
        /// handler.
        /// </summary>
        private void grdPassowrd_MouseDown(object sender, MouseButtonEventArgs e) {
            this.tbxPassword.Focus();
        }

        private void tbxPassword_LostFocus(object sender, RoutedEventArgs e) {
            if (string.IsNullOrEmpty(tbxPassword.Password.Trim())) {
                PWaterMarkLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The game prefixes set by btnLoginGame_Click are treated like an empty box here.
        /// tbxUsername_LostFocus, however, brings the watermark back only for a truly empty box.
        /// </summary>
        private void tbxUsername_GotFocus(object sender, RoutedEventArgs e) {
            if (string.IsNullOrEmpty(tbxUsername.Text.Trim()) ||
                tbxUsername.Text.Trim() == "@SF" ||
                tbxUsername.Text.Trim() == "@LB" || 
                tbxUsername.Text.Trim() == "@LOE" || 
                tbxUsername.Text.Trim() == "@KOF") {
                UWaterMarkLabel.Visibility = Visibility.Collapsed;
            }
        }

        private void grdUsername_MouseDown(object sender, MouseButtonEventArgs e) {
            this.tbxUsername.Focus();
        }

        private void tbxUsername_LostFocus(object sender, RoutedEventArgs e) {
            if (string.IsNullOrEmpty(tbxUsername.Text.Trim())) {
                UWaterMarkLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Asks for confirmation first. Yes shuts the whole application down with exit code 0; No
        /// leaves the window as it is.
        /// </summary>
        private void btnCloseApplication_Click(object sender, RoutedEventArgs e) {
            MessageBoxResult result = MessageBox.Show(LanguageDictionary.Current.Translate<string>("pMain_Alert_CloseWindows", "Content")
                                , LanguageDictionary.Current.Translate<string>("pMain_btnLogout", "Text"), MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes) {
                Application.Current.Shutdown(0);
            }
        }

        private void btnMinimizeWindows_Click(object sender, RoutedEventArgs e) {
            this.WindowState = WindowState.Minimized;
        }

        /// <summary>
        /// Shows the games tab and sets one pair of fixed tab-button widths; btnTabSignIn_Click
        /// sets the other pair.
        /// </summary>
        private void btnTabGame_Click(object sender, RoutedEventArgs e) {
            imgTabImage.Source = new BitmapImage(new Uri("theme\\default\\images\\bgLogin_gm.png", UriKind.RelativeOrAbsolute));
            tabGames.Visibility = Visibility.Visible;
            tabSignIn.Visibility = Visibility.Hidden;
            btnTabSignIn.Width = 98;
            btnTabGame.Width = 78;
        }

        private void btnTabSignIn_Click(object sender, RoutedEventArgs e) {
            imgTabImage.Source = new BitmapImage(new Uri("theme\\default\\images\\bgLogin_si.png", UriKind.RelativeOrAbsolute));
            tabSignIn.Visibility = Visibility.Visible;
            tabGames.Visibility = Visibility.Hidden;
            btnTabSignIn.Width = 75;
            btnTabGame.Width = 65;
        }

        /// <summary>
        /// Applies chkStartup to the config and to auto-start. The Run key is opened under
        /// HKEY_LOCAL_MACHINE for writing, which needs rights to write there; OpenSubKey returns
        /// null when the key does not exist, and the ticked path then creates it. On OS version 6.2
        /// and later a shortcut in the user's Startup folder is also written; earlier versions use
        /// only the Run value. Every failure is logged and swallowed.
        /// </summary>
        private void Startup() {
            try {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Init Registry", GGOnlineLib.Logger.Logger.debuglogger);
                string startupKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                RegistryKey rkApp = Registry.LocalMachine.OpenSubKey(startupKey, true);
                string startupPath = GlobalClass.BaseDirectory + "ggonline_patcher.exe";
                // Replace binds to the literal before the +, so only the Startup-folder part has
                // its backslashes swapped for GlobalClass.PathSeparator; the ApplicationData
                // prefix is used as returned.
                string shortcutAddress = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Microsoft\Windows\Start Menu\Programs\Startup\LANLAREL ONLINE.lnk".Replace("\\", GlobalClass.PathSeparator);
                
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Is Check Autorun", GGOnlineLib.Logger.Logger.debuglogger);
                if(chkStartup.IsChecked.Value==true ){
                    GlobalClass.GetConfig("startup", "true", true);
                    // Tests for version 6.2 or later: 10.0 passes on Major > 6, 6.2 and 6.3 pass
                    // on the second clause, and 6.1 fails both.
                    if (System.Environment.OSVersion.Version.Major > 6 || (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor >= 2)) {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Is Win 8", GGOnlineLib.Logger.Logger.debuglogger);
                        WshShellClass wsh = new WshShellClass();
                        IWshShortcut shortcut = wsh.CreateShortcut(shortcutAddress) as IWshShortcut;
                        // The shortcut starts the patcher from the base directory with logo.ico as
                        // its icon, the same executable the Run value names.
                        shortcut.TargetPath = startupPath;
                        shortcut.WorkingDirectory = GlobalClass.BaseDirectory;
                        shortcut.IconLocation = GlobalClass.BaseDirectory + "logo.ico";
                        shortcut.Save();
                        if (rkApp == null) {
                            rkApp = Registry.LocalMachine.CreateSubKey(startupKey);
                        }
                        Registry.SetValue(startupKey, "GGOnline", startupPath, RegistryValueKind.String);
                    } else {
                        if (rkApp == null) {
                            rkApp = Registry.LocalMachine.CreateSubKey(startupKey);
                        }
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Not Win 8", GGOnlineLib.Logger.Logger.debuglogger);
                        // Older versions write the Run value through the key opened above and then
                        // close it.
                        rkApp.SetValue("GGOnline", startupPath);
                        rkApp.Close();
                    }
                } else {
                    GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Not Check Autorun", GGOnlineLib.Logger.Logger.debuglogger);
                    // Window_Loaded compares against this "false" to leave chkStartup unticked on
                    // the next load.
                    GlobalClass.GetConfig("startup", "false", true);
                    if (System.Environment.OSVersion.Version.Major > 6 || (System.Environment.OSVersion.Version.Major == 6 && System.Environment.OSVersion.Version.Minor >= 2)) {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Is Win 8", GGOnlineLib.Logger.Logger.debuglogger);
                        // File.Delete does not throw when the shortcut is already gone, so
                        // unticking can be repeated.
                        System.IO.File.Delete(shortcutAddress);
                        rkApp.Close();
                    } else {
                        GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Not Win 8", GGOnlineLib.Logger.Logger.debuglogger);
                        // With throwOnMissingValue set to false, removing an absent value does
                        // nothing.
                        rkApp.DeleteValue("GGOnline", false);
                        rkApp.Close();
                    }
                }
            }
            catch (Exception Ex) {
                GGOnlineLib.Logger.Logger.ShowDebug("[LoginPage][Startup] - Autorun. Error", GGOnlineLib.Logger.Logger.debuglogger);
                GGOnlineLib.Logger.Logger.ShowError(Ex, GGOnlineLib.Logger.Logger.debuglogger);
            }
        }

        /// <summary>
        /// Ticking the box applies the setting at once, on top of the call login() makes on every
        /// attempt.
        /// </summary>
        private void chkStartup_Checked(object sender, RoutedEventArgs e) {
            this.Startup();
        }

        /// <summary>
        /// Opens the account registration page in the default browser through the shell.
        /// </summary>
        private void Register_Click(object sender, RoutedEventArgs e) {
            System.Diagnostics.Process.Start("https://accounts.example/register.aspx?appid=49");
        }

        /// <summary>
        /// Opens the password recovery page the same way.
        /// </summary>
        private void Forgot_Password_Click(object sender, RoutedEventArgs e) {
            System.Diagnostics.Process.Start("https://accounts.example/forgot-password.aspx?gameNo=36");
        }
    }
}
