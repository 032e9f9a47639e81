using System;
using System.Windows;
using System.Windows.Controls;

namespace Facebook
{
    /// <summary>The Facebook sign-in dialog in a browser window, shared by the launcher's and the messenger's sign-in.</summary>
    public static class LoginDialog
    {
        /// <summary>
        /// Opens the dialog (config key fblogin) for appId. The redirect to redirect?code=... goes to signIn and closes the
        /// window; closing it before that calls signIn with "", which brings the sign-in form back.
        /// </summary>
        public static void Show(string appId, string redirect, Action<string> signIn)
        {
            WebBrowser browser = new WebBrowser();
            Window fbWindow = new Window { Title = "Facebook", Width = 600, Height = 450, Content = browser };
            bool redirected = false;
            browser.Navigated += (s, a) => { if (!redirected && a.Uri != null && a.Uri.ToString().StartsWith(redirect + "?code=")) { redirected = true; signIn(a.Uri.ToString()); fbWindow.Close(); } };
            fbWindow.Closed += (s, a) => { if (!redirected) signIn(""); };
            fbWindow.Show();
            browser.Navigate(LanlaRel.GlobalClass.GetConfig("fblogin", "https://www.facebook.com/dialog/oauth", false) + "?client_id=" + appId + "&scope=email&redirect_uri=" + redirect);
        }
    }
}
