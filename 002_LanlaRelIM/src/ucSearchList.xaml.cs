/*
 * Shows the messenger's friend panel, which lists either search results for a keyword or, when the
 * keyword is blank, the user's pending friend requests. Search clears the panel and hands a
 * BackgroundWorker to the single searchWorker. The worker fills the result or requestList field
 * through SearchFriend, and the completion handler turns whichever field is set into items in
 * myFriends. A shared 40-second timer polls a remote config that can shut the application down,
 * then re-queries the service when no worker is running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using IxneLor.WS_GG_Launcher;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;

namespace LanlaRel.IM
{
    public partial class ucSearchList : UserControl
    {
        string _keyword;
        Friend[] result;
        FriendRequestList[] requestList;
        /// <summary>
        /// Owner window for dialogs opened from this panel, such as the create-group window.
        /// </summary>
        private wMessenger parent;
        /// <summary>
        /// Static, so every instance built with a keyword adds its handler to the same timer and
        /// restarts it.
        /// </summary>
        private static DispatcherTimer refreshTimer = new DispatcherTimer();
        // One search worker at a time, since they all fill the same fields and panel.
        SingleWorker searchWorker = new SingleWorker();

        public string SearchKeyword
        {
            get { return _keyword; }
            set { _keyword = value; }
        }

        public ucSearchList(wMessenger parent)
        {
            InitializeComponent();
            this.parent = parent;
        }

        public ucSearchList(wMessenger parent, string keyword)
        {
            InitializeComponent();
            refreshTimer.Interval = TimeSpan.FromSeconds(40);
            refreshTimer.Tick += new EventHandler(timer_Tick);
            refreshTimer.Start();
            // The shared timer would keep an unloaded control alive and ticking, so its handler is
            // taken off on unload and put back, once, on load.
            this.Unloaded += delegate { refreshTimer.Tick -= timer_Tick; };
            this.Loaded += delegate { refreshTimer.Tick -= timer_Tick; refreshTimer.Tick += timer_Tick; };
            this.SearchKeyword = keyword;
            this.parent = parent;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timestamp query string, such as "?05032024143000", makes each request URL
                // different so a cached copy of the config is not returned.
                WebRequest request = WebRequest.Create(GlobalClass.GetConfig("imconfig", "http://127.0.0.1/IMConfig/ImConfig.txt", false) + "?" + DateTime.Now.ToString("ddMMyyyyHHmmss"));
                request.Timeout = 20000;
                request.UseDefaultCredentials = true;
                request.Proxy.Credentials = request.Credentials;
                string data;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    data = reader.ReadToEnd();
                }

                JObject json = JObject.Parse(data);
                string serviceOnOff = (string)json["ServiceOnOff"];
                string msg = (string)json["MSG"];

                // Only the exact value "off" stops the app; any other value, a missing key or any
                // request or parse failure falls through to the search below.
                if (serviceOnOff == "off")
                {
                    MessageBox.Show(msg, "LanlaRel Messenger", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);
                    // The return skips the search, since the application is shutting down.
                    App.Current.Shutdown(0);
                    return;
                }
            }
            catch (Exception) { }

            // This runs on the UI thread and only refills the result and requestList fields. The
            // panel is not redrawn until the next worker completes. While a worker runs it is
            // filling those fields itself, so the tick leaves them alone.
            if (!searchWorker.IsBusy)
                SearchFriend(this.SearchKeyword);
        }

        public void RefreshSearchPage()
        {
            // An empty keyword makes SearchFriend load pending requests instead of search results.
            Search("");
        }

        public void Search(string keyword)
        {
            Clear();
            // Set before the worker starts because DoWork reads SearchKeyword rather than
            // receiving the keyword as an argument.
            this.SearchKeyword = keyword;
            BackgroundWorker seacherWorker = new BackgroundWorker();
            seacherWorker.DoWork +=new DoWorkEventHandler(seacherWorker_DoWork);
            seacherWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(seacherWorker_RunWorkerCompleted);
            searchWorker.Start(seacherWorker);
        }

        void seacherWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // When TakeAgain returns true, this run's fields are not drawn, and a fresh search
            // with the current keyword replaces them.
            if (searchWorker.TakeAgain())
            {
                Search(this.SearchKeyword);
                return;
            }

            this.SearchLoad.Visibility = Visibility.Hidden;

            // result is checked before requestList. SearchFriend nulls both first and then sets at
            // most one, so only one list is drawn.
            if (result != null)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    Debug.WriteLine(Environment.NewLine + i.ToString() + " : "  + result[i].Username + "........................................." + sender + Environment.NewLine);

                    Add(new ucSearchItem(result[i].UID, result[i].Username, result[i].AccountStatus, result[i].CodeName, result[i].TextStatus, result[i].ImgSource, result[i].Code));
                }
            }
            else if (requestList != null)
            {
                for (int i = 0; i < requestList.Length; i++)
                {
                    Add(new ucWaitForAcceptItem(requestList[i].IDX, requestList[i].UIDRequest, requestList[i].UsernameRequest, requestList[i].CodeName, requestList[i].RequestStatus, requestList[i].RequestMessage, requestList[i].TextStatus, requestList[i].ImgSource));
                }
            }
            else
            {
                // Reached when both fields are null, either because the service returned null or
                // because SearchFriend failed.
                TextBlock txt = new TextBlock();
                txt.Text = "Search by name or email";
                txt.Foreground = new SolidColorBrush(Color.FromArgb(255, 88, 88, 88));
                txt.Margin = new Thickness(80, 20, 0, 0);
                txt.TextAlignment = TextAlignment.Center;
                
                myFriends.Children.Add(txt);
                this.SearchLoad.Visibility = Visibility.Collapsed;
            }

            // This is an exact comparison and is not trimmed. For the keyword " ", SearchFriend
            // trims it to blank and loads requests, yet this hint stays collapsed.
            if (this.SearchKeyword == "")
            {
                txtHelp4Search.Visibility = Visibility.Visible;
            }
            else
            {
                txtHelp4Search.Visibility = Visibility.Collapsed;
            }
        }

        void seacherWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SearchFriend(this.SearchKeyword);
        }

        /// <summary>
        /// Runs the first query with the keyword given to the constructor, through the same single
        /// worker as Search.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            BackgroundWorker seacherWorker = new BackgroundWorker();
            seacherWorker.DoWork += new DoWorkEventHandler(seacherWorker_DoWork);
            seacherWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(seacherWorker_RunWorkerCompleted);
            searchWorker.Start(seacherWorker);
        }

        void SearchFriend(string strKeyword)
        {
            WS_GG_Launcher.WS_GG_LauncherClient wsConnect = null;
            try
            {
                // Cleared first so a failed call leaves no stale list from an earlier query for
                // the completion handler to draw.
                result = null;
                requestList = null;
                wsConnect = new WS_GG_Launcher.WS_GG_LauncherClient();
                if (strKeyword.Trim() != "")
                {
                    result = wsConnect.ws_friend_search_friend(GlobalClass.PFUserNo, strKeyword);
                }
                else
                {
                    requestList = wsConnect.ws_friend_getlist_request_friend_for_uid(GlobalClass.PFUserNo);
                    if (requestList != null)
                    {
                        // The badge count is the number of returned requests, or 0 when the
                        // service returns null.
                        wMessenger.friendRequestCount = requestList.Length;
                    }
                    else
                    {
                        wMessenger.friendRequestCount = 0;
                    }

                    wMessenger.UpdateFriendRequestCount(wMessenger.friendRequestCount);
                }

                // Close is called only on success. On an exception the client is aborted instead,
                // which tears down the connection without the orderly close.
                wsConnect.Close();
            }
            catch (Exception)
            {
                if (wsConnect != null) wsConnect.Abort();
                MessageBox.Show("เกิดข้อผิดพลาด ไม่สามารถติดต่อ server ได้!");
            }
        }

        public void Add(UserControl uc)
        {
            myFriends.Children.Add(uc);
        }

        public void remove(UserControl uc)
        {
            myFriends.Children.Remove(uc);
        }

        void Clear()
        {
            myFriends.Children.Clear();
            // The loading indicator stays visible until the completion handler hides or collapses
            // it.
            this.SearchLoad.Visibility = Visibility.Visible;
        }

        private void ButtonCreateGroup_Click(object sender, RoutedEventArgs e)
        {
            wCreateGroupChat window = new wCreateGroupChat();
            // The owner is set so the dialog opens centred over the messenger window and belongs
            // to it.
            window.Owner = parent;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.Show();
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // IsVisibleChanged fires when the control is shown and also when it is hidden, so each
            // change reloads the request list and drops any keyword.
            RefreshSearchPage();
        }
    }
}
