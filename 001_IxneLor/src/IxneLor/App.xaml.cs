/*
 * Startup code for the WPF launcher. App_Startup first calls IsRegistry, which reconciles the
 * install path stored under the current user's registry key with the directory the app runs from,
 * and quits if the user keeps the old path. It then switches the working directory, loads the
 * config file, sets debug logging from the "mode" setting, exits when duplicate launcher processes
 * exist, reads command-line arguments, registers the language dictionary, writes a dxdiag report
 * once, derives a machine ID, resolves the client IP and finally shows the login window. Any
 * exception after the mode check is logged, and the login window is then not shown.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Diagnostics;
using GGOnlineLib.Localization;
using System.Globalization;
using GGOnlineLib.Logger;
using System.Threading;
using Microsoft.Win32;
using LanlaRel;
using System.Management;
using AsyncCallback = System.AsyncCallback;

namespace IxneLor {
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application {
        /// <summary>
        /// Field initializers run when App is constructed, so this uses GlobalClass.BaseDirectory
        /// as it stands then, not the value App_Startup assigns later.
        /// </summary>
        private string fileConf = GlobalClass.BaseDirectory + "launcher\\config.cfg";
        private static string path = AppDomain.CurrentDomain.BaseDirectory;
        private string param = "";
        private static Mutex mutex;
        private bool isStartFromPatcher;

        /// <summary>
        /// Returns the registry InstallPath, which is null when the value is absent; if any
        /// registry call throws, it returns the app's base directory instead.
        /// </summary>
        public string GetGGOnlinePath() {
            string userRoot = "Software\\DraviDex\\GGOnline";
            string path = "";
            try {
                RegistryKey key = Registry.CurrentUser;
                // create subkey
                key = Registry.CurrentUser.CreateSubKey(userRoot);
                key.Close();
                key = Registry.CurrentUser.OpenSubKey(userRoot, true);
                //Get InstallPath
                path = (string)key.GetValue("InstallPath");
                key.Close();


            } catch (Exception ex) {
                path = AppDomain.CurrentDomain.BaseDirectory;
            }
            return path;
        }

        private void App_Startup(object sender, StartupEventArgs e) {

            // Shutdown only requests exit, so the handler returns after it.
            if (!IsRegistry()) {
                App.Current.Shutdown();
                return;
            }

            // The working directory must change before the relative config and language lookups
            // below.
            GlobalClass.BaseDirectory = GlobalClass.GetCYBEVIAPath();
            Directory.SetCurrentDirectory(GlobalClass.BaseDirectory);
            GlobalClass.ConfigFile = fileConf;
            // Any mode other than "normal" (the default when unset) turns debug logging on.
            if (GlobalClass.GetConfig("mode", "normal", false) == "normal") {
                Logger._Debug = false;
            } else {
                Logger._Debug = true;
            }
            try {
                // Exit code 0 is used when more than one process with any of these names is
                // running.
                if (System.Diagnostics.Process.GetProcessesByName("ggonline_launcher").Length > 1) {
                    App.Current.Shutdown(0);
                    return;
                }
                if (System.Diagnostics.Process.GetProcessesByName("IxneLor").Length > 1) {
                    App.Current.Shutdown(0);
                    return;
                }
                if (System.Diagnostics.Process.GetProcessesByName("ixnelor").Length > 1) {
                    App.Current.Shutdown(0);
                    return;
                }

                // Arguments are read by fixed position: for "/p 5", isStartFromPatcher becomes
                // true and FromGameID becomes 5; a non-numeric second argument makes
                // Convert.ToInt32 throw, which the outer catch logs.
                for (int i = 0; i != e.Args.Length; i++) {
                    if (e.Args[0] == "/p") {
                        isStartFromPatcher = true;
                    }
                    if (i > 0 && e.Args[1] != "") {
                        GlobalClass.FromGameID = Convert.ToInt32(e.Args[1]);
                        Logger.ShowDebug("[Start Launcher][App_Startup] - Startup with GameID:" + e.Args[1], Logger.debuglogger);
                    }
                }

                //Set Language
                string langcode = GlobalClass.GetConfig("language", "TH-th", false);
                CultureInfo culture = new CultureInfo(langcode);
                // With the default code this resolves to
                // launcher\resources\languages\TH-th_Message.xml under the base directory.
                string msgfile = GlobalClass.BaseDirectory + "launcher" + GlobalClass.PathSeparator + "resources" + GlobalClass.PathSeparator + "languages" + GlobalClass.PathSeparator + langcode + "_Message.xml";
                LanguageDictionary.RegisterDictionary(culture, new XmlLanguageDictionary(msgfile));
                LanguageContext.Instance.Culture = culture;

                // The dxdiag /x report is generated only when log\dxdiag.xml is missing, so it
                // runs once per install.
                if (!File.Exists(GlobalClass.BaseDirectory + "log" + GlobalClass.PathSeparator + "dxdiag.xml")) {
                    Process reqprocess = new Process();
                    string arguments = "/x \"" + GlobalClass.BaseDirectory + "log" + GlobalClass.PathSeparator + "dxdiag.xml\"";
                    Process.Start("dxdiag.exe", arguments)?.Dispose();
                    reqprocess.Close();
                    reqprocess.Dispose();
                }

                string mid = string.Empty;
                // Seconds since 1970 with seven hours added to UTC time; this serves as the
                // fallback machine ID.
                var timestamp = DateTime.UtcNow.AddHours(7) - new DateTime(1970, 1, 1);
                double totalSeconds = timestamp.TotalSeconds;
                try {
                    mid = GlobalClass.GetBIOSserNo() + GlobalClass.GetBoardSerNo() + GlobalClass.GetMACAddress();
                    // The hardware ID is capped at 100 characters, and an ID of three characters
                    // or fewer falls back to the timestamp.
                    if (mid.Length > 100) {
                        mid = mid.Substring(0, 100);
                    }

                    if (mid.Length > 3) {
                        GlobalClass.MachineID = mid;
                    } else {
                        // The decimal point is stripped, so 1700000000.25 becomes "170000000025".
                        GlobalClass.MachineID = totalSeconds.ToString(CultureInfo.InvariantCulture).Replace(".", "");
                    }
                } catch (Exception ex) {
                    GlobalClass.MachineID = totalSeconds.ToString(CultureInfo.InvariantCulture).Replace(".", "");
                }

                // Only the debug, development and qa modes pass true and log which port the client
                // IP was obtained on.
                if ((GlobalClass.GetConfig("mode", "normal", false) == "debug") || (GlobalClass.GetConfig("mode", "normal", false) == "development") || (GlobalClass.GetConfig("mode", "normal", false) == "qa")) {
                    GlobalClass.getClientIP(true);
                    string runPort;
                    runPort = "";
                    if (GlobalClass.ClientIP20000 != "") {
                        runPort = "20000  ";
                    } else {
                        runPort = "80  ";
                    }
                    Logger.ShowDebug("[App.xaml][App_Startup] - ======================== Client IP ==========================            ", Logger.debuglogger);
                    Logger.ShowDebug("[App.xaml][App_Startup] - Client run on port : " + runPort, Logger.debuglogger);
                    Logger.ShowDebug("[App.xaml][App_Startup] - ClientIP from port 80 : " + GlobalClass.ClientIP80 + " from port 20000 : " + GlobalClass.ClientIP20000 + "   ", Logger.debuglogger);
                    Logger.ShowDebug("[App.xaml][App_Startup] - ======================== Client IP ==========================            ", Logger.debuglogger);
                } else {
                    GlobalClass.getClientIP(false);
                }

                GlobalClass.CountryCode = langcode;
                wLogin loginWindow = new wLogin();
                loginWindow.Show();

            } catch (Exception ex) {
                Logger.ShowError(ex, Logger.defaultlogger);
            }
        }

        /// <summary>
        /// Returns false only when the stored InstallPath differs from the app directory and the
        /// user answers No; App_Startup then shuts down.
        /// </summary>
        private bool IsRegistry() {
            string userRoot = "Software\\DraviDex\\GGOnline";
            //check registry
            RegistryKey key = Registry.CurrentUser;
            key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(userRoot, true);
            if (key == null) {
                Microsoft.Win32.Registry.CurrentUser.CreateSubKey(userRoot).Close();
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(userRoot, true);
            }
            string FromPath = (string)key.GetValue("InstallPath");

            // An empty or missing value is filled with the current directory without asking the
            // user.
            if (string.IsNullOrEmpty(FromPath)) {
                key.SetValue("InstallPath", path);
                FromPath = (string)key.GetValue("InstallPath");
            } else {
                // A non-empty param skips the path comparison entirely.
                if (!string.IsNullOrEmpty(param)) {
                    key.Close();
                    return true;
                }
                // The comparison ignores case, so "C:\Game\" and "c:\game\" count as the same
                // path.
                if (FromPath.ToLower() != path.ToLower()) {
                    string message = "File path has changed, do you want to change GGOnline to current path?\r\nfrom : %%PATH_FROM%%\r\nto : %%PATH_TO%%\r\n\r\nClick Yes if you want to change to new path.\r\nClick No if you want to keep old path.";
                    message = message.Replace("%%PATH_FROM%%", FromPath).Replace("%%PATH_TO%%", path);
                    MessageBoxResult result = MessageBox.Show(message, "Change running path", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                    if (result == MessageBoxResult.Yes) {
                        key.SetValue("InstallPath", path);
                        FromPath = (string)key.GetValue("InstallPath");
                        key.Close();
                        return true;
                    } else {
                        key.Close();
                        return false;
                    }
                }
            }

            key.Close();
            return true;
        }

        /// <summary>
        /// Requests shutdown when any process name contains "ggonline_launcher" (a case-sensitive
        /// substring match); any exception during the scan is ignored.
        /// </summary>
        public void checkProcessOpen() {
            try {
                foreach (Process clsProcess in Process.GetProcesses()) {
                    if (clsProcess.ProcessName.Contains("ggonline_launcher")) {
                        Application.Current.Shutdown();
                    }
                }
            } catch {

            }
        }

        public void ChangeTheme(Uri uri) {

            ResourceDictionary objResource =
                                   Application.LoadComponent(uri) as ResourceDictionary;
            // Clearing before adding leaves the loaded dictionary as the only merged theme.
            Application.Current.Resources.MergedDictionaries.Clear();
            Application.Current.Resources.MergedDictionaries.Add(objResource);

        }

        /// <summary>
        /// Uses a case-sensitive substring match and returns true on the first matching process.
        /// </summary>
        public Boolean IsProcessOpen(string name) {
            foreach (Process clsProcess in Process.GetProcesses()) {
                //now check the modules of the process
                if (clsProcess.ProcessName.Contains(name)) {
                    return true;
                }
            }

            return false;

        }

    }
}
