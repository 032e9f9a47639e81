/*
 * Starts the messenger. It checks a remote on/off switch, installs a global key hook for
 * push-to-talk, reads launcher arguments checked against an MD5 hash, and sets logging, culture, a
 * machine ID and the client IP. It then opens either the login window or the main window. The
 * static members ts3, serverConnectionHandlerID and isTalk hold one shared voice session:
 * Talk_Open creates a session and a new channel, Talk_OpenAccept joins an existing channel, and
 * Talk_Close tears the session down. Successful opens and each close send a voice-chat log through
 * the web service, and the key hook drives wait2Talk and wait2Push.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using Gma.System.MouseKeyHook;
using Microsoft.Win32;
using WinFormKeyDown = System.Windows.Forms.KeyEventArgs;
using WinFormKeyPress = System.Windows.Forms.KeyPressEventArgs;
using WinFormKeyUp = System.Windows.Forms.KeyEventArgs;
using IxneLor.WS_GG_Launcher;
using LanlaRel.IM.Manager;
using GGOnlineLib.Logger;
using GGOnlineLib.Localization;
using System.Globalization;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;



namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Created by Subscribe during startup and released by Unsubscribe when the application
        /// exits.
        /// </summary>
        private IKeyboardMouseEvents m_GlobalHook;
        /// <summary>
        /// The folder the running program was loaded from. It becomes the working directory and is
        /// the value IsRegistry stores and compares as InstallPath.
        /// </summary>
        private static string path = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// This initializer runs when the App object is built, before App_Startup, so it uses
        /// GlobalClass.BaseDirectory as it stands then, not the value App_Startup assigns later
        /// from path.
        /// </summary>
        private string fileConf = GlobalClass.BaseDirectory + "config.cfg";
        /// <summary>
        /// Passed to Channel_Create as the client limit for every channel Talk_Open creates.
        /// </summary>
        private static int maxClients = 20;
        private Boolean isStartFromLauncher = true;
        /// <summary>
        /// While true, ShowMainWindow opens the login window. It is cleared only when a SessionID
        /// is still set after argument parsing.
        /// </summary>
        private Boolean relogin = true;
        /// <summary>
        /// A non-empty value makes IsRegistry return true without comparing the stored path.
        /// </summary>
        private string param = "";
        /// <summary>
        /// Set by Talk_Open and Talk_OpenAccept only after a channel is ready, and cleared by
        /// Talk_Close. wait2Talk and wait2Push do nothing while it is false.
        /// </summary>
        public static Boolean isTalk = false;
        /// <summary>
        /// The one shared voice session; null when none has been created or after Talk_Close
        /// succeeds.
        /// </summary>
        public static ts3_interface ts3 = null;
        /// <summary>
        /// Filled by Server_New_ServerConnection and passed to every later call on ts3, so it
        /// belongs to whichever session ts3 currently holds.
        /// </summary>
        public static ulong serverConnectionHandlerID;

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // The config file must be set before GetConfig reads the "imconfig" URL. It is set
            // again below, with the same value, after BaseDirectory changes.
            GlobalClass.ConfigFile = fileConf;
            // Appends the current local time as ddMMyyyyHHmmss digits, so each start requests a
            // URL that differs from earlier ones.
            System.Net.WebRequest request = System.Net.WebRequest.Create(GlobalClass.GetConfig("imconfig", "http://127.0.0.1/IMConfig/ImConfig.txt", false) + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));

            // Twenty seconds in milliseconds. A timeout throws from GetResponse, the catch logs
            // it, and startup goes on as if the service were on.
            request.Timeout = 20 * 1000;
            request.UseDefaultCredentials = true;
            request.Proxy.Credentials = request.Credentials;

            string flagOnOffService = null;
            string msg = null;
            try
            {
                using (System.Net.WebResponse myWebResponse = request.GetResponse())
                using (System.IO.StreamReader myStreamReader = new System.IO.StreamReader(myWebResponse.GetResponseStream()))
                {
                    string myString = myStreamReader.ReadToEnd(); //This will be your string with data   
                    // The body must be a JSON object; a parse error reaches the catch and leaves
                    // both values null. Keys that are absent also read as null.
                    JObject imConfig = JObject.Parse(myString);

                    flagOnOffService = (string)imConfig["ServiceOnOff"];
                    msg = (string)imConfig["MSG"];
                }
            }
            catch (Exception ex)
            {
                Logger.ShowError(ex, Logger.defaultlogger);
            }

            // Only the exact lowercase value "off" stops the app; a missing ServiceOnOff key, or a
            // switch that cannot be read, reads as null and startup continues.
            if (flagOnOffService == "off")
            {
                // Shows the server's MSG text as the reason the service is off.
                MessageBox.Show(msg, "LanlaRel Messenger", MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);

                // Shutdown does not leave this method, so the return below is what stops the rest
                // of startup, including Subscribe.
                Application.Current.Shutdown(0);
                return;
            }

            // The hook is installed before the arguments are checked, so push-to-talk keys are
            // watched whichever window opens.
            Subscribe();

            GlobalClass.BaseDirectory = path;
            // Makes later relative file paths resolve against the program folder, whatever folder
            // it was started from.
            Directory.SetCurrentDirectory(GlobalClass.BaseDirectory);
            GlobalClass.ConfigFile = fileConf;
            // The values debug, development and qa turn debug logging on; anything else, including
            // the default "normal", turns it off.
            if ((GlobalClass.GetConfig("mode", "normal", false) == "debug") || (GlobalClass.GetConfig("mode", "normal", false) == "development") || (GlobalClass.GetConfig("mode", "normal", false) == "qa"))//ซ่อน log ถ้าเป็น mode production
            {
                Logger._Debug = true;
            }
            else
            {
                Logger._Debug = false;
            }
            try
            {
                try
                {
                    // Expected arguments are a switch, then user name, password, channel,
                    // PFUserID, PFUserNo, SessionID and the hash. Fewer than eight raise
                    // IndexOutOfRangeException and a non-numeric PFUserNo raises FormatException;
                    // both land in the catch below, and fields assigned before the failure keep
                    // their values, except SessionID, which is cleared so the login window opens.
                    if (e.Args[0] == "/p")
                    {
                        this.isStartFromLauncher = true;
                    }
                    else if (e.Args[0] == "/L")
                    {
                        this.isStartFromLauncher = true;
                    }
                    // The same name with "@sso" appended, e.g. "user1" becomes "user1@sso".
                    GlobalClass.UserName = e.Args[1];
                    GlobalClass.UsernameAtSSO = e.Args[1] + "@sso";
                    GlobalClass.Password = e.Args[2];
                    GlobalClass.Channel = e.Args[3];
                    GlobalClass.PFUserID = e.Args[4];
                    GlobalClass.PFUserNo = Convert.ToInt32(e.Args[5]);
                    GlobalClass.SessionID = e.Args[6];
                    string md5 = e.Args[7];
                    // The six values are joined with "|", and PFUserNo is the parsed integer, so
                    // an argument "007" is hashed as "7". The eighth argument must equal GetMD5's
                    // output exactly, letter case included.
                    string genMD5 = GlobalClass.GetMD5(GlobalClass.UserName + "|" + GlobalClass.Password + "|" + GlobalClass.Channel
                        + "|" + GlobalClass.PFUserID + "|" + GlobalClass.PFUserNo + "|" + GlobalClass.SessionID);
                    if (md5 != genMD5)
                    {
                        // The catch below compares against this exact message text.
                        throw new Exception("Invalid Hash value");
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Message == "Invalid Hash value")
                    {
                        relogin = true;
                    }
                    relogin = true;
                    // Clearing SessionID keeps relogin true at the check further down, so the user
                    // gets the login window.
                    GlobalClass.SessionID = "";
                }
                if (!isStartFromLauncher)
                {
                    Process patcher = new Process()
                    {
                        StartInfo = new ProcessStartInfo()
                        {
                            WindowStyle = ProcessWindowStyle.Hidden,
                            FileName = GlobalClass.GetCYBEVIAPath() + "ggonline_patcher.exe",
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            RedirectStandardError = true
                        }
                    };
                    patcher.Start();
                    Application.Current.Shutdown(0);
                }
                // The culture name from config, "TH-th" by default, picks the message file, e.g.
                // resources/languages/TH-th_Message.xml, and later becomes CountryCode. An unknown
                // name makes CultureInfo throw; the outer catch logs it and no window opens.
                string culture = GlobalClass.GetConfig("language", "TH-th", false);
                CultureInfo defaultCulture = new CultureInfo(culture);
                string langfile = GlobalClass.BaseDirectory + "resources" + GlobalClass.PathSeparator + "languages" + GlobalClass.PathSeparator + culture + "_Message.xml";
                // Registers the XML dictionary for this culture and then makes that culture
                // current for localized text.
                LanguageDictionary.RegisterDictionary(defaultCulture, new XmlLanguageDictionary(langfile));
                LanguageContext.Instance.Culture = defaultCulture;

                #region DXDiag Log

                // dxdiag runs only while log/dxdiag.xml is missing, so after it writes that file
                // once it is skipped on later starts. The /x option asks it to save its report as
                // XML to that path, and Process.Start does not wait for it to finish.
                if (!File.Exists(GlobalClass.BaseDirectory + "log" + GlobalClass.PathSeparator + "dxdiag.xml"))
                {
                    Process p = new System.Diagnostics.Process();
                    string option = "/x \"" + GlobalClass.BaseDirectory + @"log" + GlobalClass.PathSeparator + @"dxdiag.xml""";
                    System.Diagnostics.Process.Start("dxdiag.exe", option);
                    p.Close();
                    p.Dispose();
                }

                #endregion

                string ses_composite = "";
                // This is the current UTC time plus seven hours, so the count
                // below is seconds since 1970 on a UTC+7 clock, not a standard Unix timestamp.
                DateTime nowUtcPlus7 = DateTime.UtcNow.AddHours(7);
                TimeSpan timeSpan = nowUtcPlus7 - (new DateTime(1970, 1, 1, 0, 0, 0));
                // This fallback ID is used when the hardware ID is 3 characters or fewer or a
                // getter throws. It is the seconds with the "." removed, e.g. 1700000000.5 becomes
                // "17000000005", and it changes on every start. It is formatted with a "." whatever
                // the culture.
                double cur_timestamp = timeSpan.TotalSeconds;
                try
                {
                    // Joins the BIOS serial, board serial and MAC address, and keeps at most 100
                    // characters.
                    ses_composite = GlobalClass.GetBIOSserNo() + GlobalClass.GetBoardSerNo() + GlobalClass.GetMACAddress();
                    if (ses_composite.Length > 100) ses_composite = ses_composite.Substring(0, 100);
                    // For example, a 120-character join is cut to its first 100 and used as is,
                    // while a join of 3 characters or fewer is replaced by the timestamp.
                    if (ses_composite.Length > 3)
                        GlobalClass.MachineID = ses_composite;
                    else
                        GlobalClass.MachineID = cur_timestamp.ToString(CultureInfo.InvariantCulture).Replace(".", "");
                }
                catch
                {
                    GlobalClass.MachineID = cur_timestamp.ToString(CultureInfo.InvariantCulture).Replace(".", "");
                }

                // Only debug and development log the client IP here; qa turns debug logging on
                // above but takes the else branch.
                if ((GlobalClass.GetConfig("mode", "normal", false) == "debug") || (GlobalClass.GetConfig("mode", "normal", false) == "development"))
                {
                    GlobalClass.getClientIP(true);
                    string port = "";
                    // A non-empty ClientIP20000 reports the port as 20000, otherwise as 80. The
                    // trailing spaces only pad the log text.
                    if (GlobalClass.ClientIP20000 != "")
                    { port = "20000  "; }
                    else
                    { port = "80  "; }
                    Logger.ShowDebug("[App.xaml][App_Startup] - ======================== Client IP ==========================            ", Logger.debuglogger);
                    Logger.ShowDebug("[App.xaml][App_Startup] - Client run on port : " + port, Logger.debuglogger);
                    Logger.ShowDebug("[App.xaml][App_Startup] - ClientIP from port 80 : " + GlobalClass.ClientIP80 + " from port 20000 : " + GlobalClass.ClientIP20000 + "   ", Logger.debuglogger);
                    Logger.ShowDebug("[App.xaml][App_Startup] - ======================== Client IP ==========================            ", Logger.debuglogger);
                }
                else
                {
                    GlobalClass.getClientIP(false);
                }
                // SessionID is empty either because no valid arguments were given or because the
                // catch cleared it; in both cases relogin stays true.
                if (GlobalClass.SessionID != "")
                {
                    relogin = false;
                }
                // CountryCode receives the whole culture name, e.g. "TH-th".
                GlobalClass.CountryCode = culture;
                ShowMainWindow();
            }
            catch (Exception ex)
            {
                // A failure anywhere in this block is only logged, and neither window is opened.
                Logger.ShowError(ex, Logger.defaultlogger);
            }
        } // end App_Startup() 

        public void Subscribe()
        {
            // Hook.GlobalEvents hooks input system-wide, so the push-to-talk key is seen even when
            // no window of the app has focus.
            m_GlobalHook = Hook.GlobalEvents();

            m_GlobalHook.KeyDown += m_GlobalHook_KeyDown;
            m_GlobalHook.KeyUp += m_GlobalHook_KeyUp;
        }
        private void m_GlobalHook_KeyUp(object sender, WinFormKeyUp e)
        {
            // The config is read on every key event, so a change to vhotkey or pttchecked takes
            // effect on the next key. The key is matched by its Keys enum name, e.g. "F12", and
            // only when pttchecked is exactly "true".
            string pttKey = GlobalClass.GetConfig("vhotkey", "");
            string pttchecked = GlobalClass.GetConfig("pttchecked", "false");
            if (e.KeyCode.ToString() == pttKey && pttchecked == "true")
            {
                wait2Push();
            }
        }


        /// <summary>
        /// Pressing the configured key starts transmitting through wait2Talk; releasing it stops
        /// through wait2Push in the KeyUp handler.
        /// </summary>
        private void m_GlobalHook_KeyDown(object sender, WinFormKeyDown e)
        {
            string pttKey = GlobalClass.GetConfig("vhotkey", "");
            string pttchecked = GlobalClass.GetConfig("pttchecked", "false");
            if (e.KeyCode.ToString() == pttKey && pttchecked == "true")
            {
                wait2Talk();
            }
        }
        /// <summary>
        /// Called from App_Exit. It detaches both handlers before disposing the hook.
        /// </summary>
        public void Unsubscribe()
        {
            m_GlobalHook.KeyUp -= m_GlobalHook_KeyUp;
            m_GlobalHook.KeyDown -= m_GlobalHook_KeyDown;
            //It is recommened to dispose it
            m_GlobalHook.Dispose();
        }

        #region Registry Sub != null
        /// <summary>
        /// Ensures the install key exists in the current user's registry and that it holds
        /// InstallPath. An empty value is filled with path. A stored value that differs from path,
        /// ignoring case, prompts the user, and the method returns false only when the user answers
        /// No.
        /// </summary>
        private bool IsRegistry()
        {
            string rootInstallKeyName = @"Software\True Digital Plus\GGOnline";
            RegistryKey rootInstallkey = Registry.CurrentUser;
            rootInstallkey = Registry.CurrentUser.OpenSubKey(rootInstallKeyName, true);

            if (rootInstallkey == null)
            {
                Registry.CurrentUser.CreateSubKey(rootInstallKeyName);
                rootInstallkey = Registry.CurrentUser.OpenSubKey(rootInstallKeyName, true);
            }

            string rootInstallValue = (string)rootInstallkey.GetValue("InstallPath");

            if (String.IsNullOrEmpty(rootInstallValue))
            {
                rootInstallkey.SetValue("InstallPath", path);
                rootInstallValue = (string)rootInstallkey.GetValue("InstallPath");
            }
            else
            {
                if (!String.IsNullOrEmpty(param))
                {
                    return true;
                }
                else if (rootInstallValue.ToLower() != path.ToLower())
                {
                    string message = "File path has changed, do you want to change LanlaRel Messenger to current path?\r\nfrom : %%PATH_FROM%%\r\nto : %%PATH_TO%%\r\n\r\nClick Yes if you want to change to new path.\r\nClick No if you want to keep old path.";
                    message = message.Replace("%%PATH_FROM%%", rootInstallValue).Replace("%%PATH_TO%%", path);
                    if (MessageBox.Show(message, "Change running path", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.Yes)
                    {
                        rootInstallkey.SetValue("InstallPath", path);
                        rootInstallValue = (string)rootInstallkey.GetValue("InstallPath");




                    }
                    else
                    {
                        return false;
                    }
                }
            }
            return true;

        }
        #endregion
        /// <summary>
        /// With relogin set, only the login window opens and no logs are sent. Otherwise a session
        /// log and a login log are sent before the messenger window is shown; if either call fails
        /// the error goes only to debug output and the window still opens.
        /// </summary>
        private void ShowMainWindow()
        {
            if (relogin)
            {
                wLogin login = new wLogin();
                login.Show();
            }
            else
            {
                wMessenger window = new wMessenger();

                try
                {
                    WS_GG_LauncherClient gIM_client = new WS_GG_LauncherClient();
                    gIM_client.ws_insert_GGIM_Session_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, GlobalClass.ProductVersion);

                  
                    gIM_client.ws_insert_GGIM_Login_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, GlobalClass.ProductVersion);
                    gIM_client.Close();
                }
                catch (Exception ex)
                {
                    Debug.WriteLine("Insert stat error ws_insert_GGIM_Session_Log " + ex.Message);
                }
                window.Show();
            }

        } // end ShowMainWindow()

        /// <summary>
        /// Reads InstallPath and appends "IM\", e.g. "D:\Games\" becomes "D:\Games\IM\". If the
        /// value is missing, the null joins as empty and the result is just "IM\". If the registry
        /// access throws, the program's own folder is returned instead.
        /// </summary>
        public string GetCYBEVIAPath()
        {
            string ret = "";
            try
            {
                string rootInstallKeyName = @"Software\True Digital Plus\CYBEVIA";
                RegistryKey rootInstallkey = Registry.CurrentUser;
                // Creating the key first means OpenSubKey finds it and does not return null.
                Registry.CurrentUser.CreateSubKey(rootInstallKeyName);
                rootInstallkey = Registry.CurrentUser.OpenSubKey(rootInstallKeyName, true);
                ret = rootInstallkey.GetValue("InstallPath") + @"IM" + @"\";
            }
            catch (Exception)
            {   // Run Debug Mode
                ret =  AppDomain.CurrentDomain.BaseDirectory;
            }
            return ret;
        } // end GetCYBEVIAPath()


        #region Talk Interface
        /// <summary>
        /// Removes the global key hook when the application shuts down.
        /// </summary>
        private void App_Exit(object sender, ExitEventArgs e)
        {
            Unsubscribe();
        } // end App_Exit()

        /// <summary>
        /// Opens a voice session and a fresh channel. If a session is already open, it only asks
        /// whether to leave it; on Yes it closes the session and returns without opening a new one,
        /// so the caller must call again. On No nothing changes.
        /// </summary>
        public static void Talk_Open(String TS3_HOST, uint TS3_PORT, String NICK, ulong ChannelID,int voice_type)
        {
            try
            {
                // Remembers the channel of any existing session, or 0 if there is none, so the
                // code below can tell whether the server placed the client back in that same
                // channel.
                ulong pre_channel = (ts3 != null ? ts3.ChannelID : 0);
                
                if (isTalk)
                {
                    if (MessageBox.Show("คุณอยู่ในห้องสนทนา คุณต้องการจะออกจากห้องสนทนาเดิมหรือไม่", "VOICE CHAT", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        try
                        {
                            try
                            {
                                Talk_Close(voice_type);
                            }
                            catch
                            {
                            }
                        }
                        finally
                        {
                            // The finally resets both fields even if Talk_Close failed, so a later
                            // call starts from a clean state.
                            isTalk = false;
                            ts3 = null;
                        }
                    }
                }
                else
                {
                    // The order matters: Lib_Init first, then the handle from
                    // Server_New_ServerConnection is used by Server_Connect and the device calls.
                    // Failures to open audio devices are ignored, so the session continues without
                    // them.
                    if (!isTalk && ts3 == null)
                    {
                        ts3 = new ts3_interface();
                        ts3.Lib_Init(TS3_HOST, TS3_PORT);
                        ts3.Server_New_ServerConnection(out serverConnectionHandlerID);
                        ts3.Server_Connect(serverConnectionHandlerID, TS3_HOST, TS3_PORT, NICK);
                        try
                        {
                            ts3.Device_Playback_Default_Open(serverConnectionHandlerID);
                            ts3.Device_Capture_Default_Open(serverConnectionHandlerID);
                        }
                        catch (Exception) { }
                    }

                    // These waits block the calling thread until the flags are set, or throw when the
                    // voice server does not answer in time.
                    waitFor(() => ts3.TS3_isChannelCreated);
                    var current_channel_id = ts3.ChannelID;
                    // For example, with pre_channel 5 and ChannelID 5, a channel is created; with
                    // ChannelID 12 nothing is created. The loop repeats Channel_Create until
                    // ChannelID is above 1, and each wait can throw after 20 seconds, ending the
                    // loop.
                    if (pre_channel == ts3.ChannelID || ts3.ChannelID <= 1)
                    {
                        while (!(ts3.ChannelID > 1))
                        {
                            ts3.Channel_Create(serverConnectionHandlerID, maxClients);
                            waitFor(() => ts3.TS3_isNewChannelCreated);
                        }
                    }
                    // Set only once a channel is ready, so any throw above leaves it false and the
                    // catch closes the half-open session.
                    isTalk = true;

                    try
                    {
                        WS_GG_LauncherClient gIM_client = new WS_GG_LauncherClient();
                        // Sends 2 as the fifth argument, the same value Talk_Close sends, while
                        // Talk_OpenAccept sends 1. The time is formatted with the current culture.
                        gIM_client.ws_insert_GGIM_VoiceChat_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, voice_type, 2, DateTime.Now.ToString());
                        gIM_client.Close();
                    }
                    catch (Exception ex)
                    {
                        Debug.WriteLine("insert stat error ws_insert_GGIM_VoiceChat_Log " + ex.Message);
                    }
                }

               
                
            }
            catch (Exception ex)
            {
                Console.WriteLine("Talk_Open Error {0}",ex.Message);
                // A session that failed to open is closed, so the next call starts a new one.
                if (!isTalk && ts3 != null) Talk_Close(voice_type);
            }

            // After a No answer, ts3 still holds the existing session, so its channel is printed.
            if (ts3 != null)
            {
                Console.WriteLine("Channel Created : " + ts3.ChannelID);
            }
        }

        /// <summary>
        /// Joins an existing channel by ChannelID. Unlike Talk_Open, after closing an open session
        /// on Yes it goes on to create a new session in the same call. On No, creation is skipped
        /// and the existing session is moved into ChannelID instead.
        /// </summary>
        public static void Talk_OpenAccept(String TS3_HOST, uint TS3_PORT, String NICK, ulong ChannelID, int voice_type)
        {
            try
            {
                if (isTalk)
                {
                    if (MessageBox.Show("คุณกำลังพูดคุยอยู่ คุณต้องการจะออกจากการพูดคุยเดิมหรือไม่", "VOICE CHAT", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        try
                        {
                            try
                            {
                                Talk_Close(voice_type);
                            }
                            catch
                            {
                            }
                        }
                        finally
                        {
                            isTalk = false;
                            ts3 = null;
                        }
                    }
                }

                if (!isTalk && ts3 == null)
                {
                    ts3 = new ts3_interface();
                    ts3.Lib_Init(TS3_HOST, TS3_PORT);
                    ts3.Server_New_ServerConnection(out serverConnectionHandlerID);
                    ts3.Server_Connect(serverConnectionHandlerID, TS3_HOST, TS3_PORT, NICK);
                    try
                    {
                        ts3.Device_Playback_Default_Open(serverConnectionHandlerID);
                        ts3.Device_Capture_Default_Open(serverConnectionHandlerID);
                    }
                    catch (Exception) { }
                }

                waitFor(() => ts3.TS3_isChannelCreated);
                // A fixed three-second pause blocks the calling thread before the channel list is
                // read.
                Thread.Sleep(3000);

                try
                {
                    List<Channel> ch_list = new List<Channel>();
                    ch_list = ts3.Channel_GetList(serverConnectionHandlerID);

                    bool isChannelAvailable = false;
                    // Checks every listed channel for an exact ChannelID match; ChannelID is not
                    // checked again before the move.
                    foreach (Channel ch in ch_list)
                    {
                        if (ch.ChannelID == ChannelID)
                        {
                            isChannelAvailable = true;
                        }
                    }
                    if (isChannelAvailable)
                    {
                        // Moves this session's own client, then reuses the same 20-second flag
                        // wait before marking the session as talking.
                        ts3.Channel_Move(serverConnectionHandlerID, ts3.ClientID, ChannelID);
                        waitFor(() => ts3.TS3_isChannelCreated);
                        isTalk = true;
                        try
                        {
                            WS_GG_LauncherClient gIM_client = new WS_GG_LauncherClient();
                            gIM_client.ws_insert_GGIM_VoiceChat_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, voice_type, 1, DateTime.Now.ToString());
                            gIM_client.Close();
                        }
                        catch (Exception ex)
                        {
                            Debug.WriteLine("insert stat error ws_insert_GGIM_VoiceChat_Log " + ex.Message);
                        }
                    }
                    else
                    {
                        // When the channel is not found, the user is told, and the session is
                        // closed, which also sends the close log.
                        MessageBox.Show("Channel not available.");
                        Talk_Close(voice_type);
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Talk_Open Error {0}", ex.Message);
                    // Returning here skips the "Channel Moved" message.
                    Talk_Close(voice_type);
                    return;
                }


                
                Console.WriteLine("Channel Moved : " + ts3.ChannelID);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Talk_Open Error {0}", ex.Message);
                // Only a session that was created but never reached the talking state is closed
                // here; an already open session is left as it is.
                if (!isTalk && ts3 != null) Talk_Close(voice_type);
            }
        }


        /// <summary>
        /// Disconnects and destroys the session. ts3 and isTalk are reset only if both calls
        /// succeed; otherwise the user sees an error box and the fields keep their values. The
        /// voice-chat log with value 2 is sent in either case.
        /// </summary>
        public static void Talk_Close(int from_voice_type)
        {
            try
            {
                ts3.Server_Disconnect(serverConnectionHandlerID);
                ts3.Lib_Destroy();
                ts3 = null;
                isTalk = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show("เกิดข้อผิดพลาดในการติดต่อกับ Voice Server");
                Logger.ShowDebug(ex, Logger.debuglogger);
            }


            try
            {
                WS_GG_LauncherClient gIM_client = new WS_GG_LauncherClient();
                gIM_client.ws_insert_GGIM_VoiceChat_Log(GlobalClass.PFUserNo, GlobalClass.MachineID, GlobalClass.ClientIP, from_voice_type, 2, DateTime.Now.ToString());
                gIM_client.Close();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("insert stat error ws_insert_GGIM_VoiceChat_Log " + ex.Message);
            }

        }

        // Waits for a flag the voice server's callbacks set; after 20 seconds without it the server
        // is taken as not answering.
        private static void waitFor(Func<bool> flag)
        {
            // Uses the local clock and polls every 10 ms, blocking the calling thread; e.g. a flag
            // set after 150 ms returns after about 15 polls.
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!flag())
            {
                if (DateTime.Now > end) throw new ts3_exceptions("Voice server did not answer.");
                Thread.Sleep(10);
            }
        }

        public static void Talk_Get_Info()
        {
        }
        /// <summary>
        /// Called from the global KeyDown handler; it does nothing when no session is talking.
        /// </summary>
        public static void wait2Talk()
        {
            if (isTalk)
            {
                ts3.push_to_talk(serverConnectionHandlerID, true);
            }
        }
        /// <summary>
        /// Called from the global KeyUp handler to stop transmitting; it does nothing when no
        /// session is talking.
        /// </summary>
        public static void wait2Push()
        {
            if (isTalk)
            {
                ts3.push_to_talk(serverConnectionHandlerID, false);
            }
        }
        /// <summary>
        /// Lists the clients in the session's current channel. Any exception, including the one
        /// raised when ts3 is null, returns null instead, so callers must check for null.
        /// </summary>
        public static List<Client> getChannel_ClientList()
        {
            try
            {
                return ts3.Channel_GetList_Client(serverConnectionHandlerID, ts3.ChannelID);
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Lists all channels on the server for the current handle, returning null on any
        /// exception, as getChannel_ClientList does.
        /// </summary>
        public static List<Channel> getChannel_list()
        {
            try
            {
                return ts3.Channel_GetList(serverConnectionHandlerID);
            }
            catch
            {
                return null;
            }
        }
        #endregion
    }
}
