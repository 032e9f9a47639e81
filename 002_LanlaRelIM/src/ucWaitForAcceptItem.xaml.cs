/*
 * Shows one incoming friend request and lets the user accept or reject it. The constructor
 * converts the request index and sender number to int and fills bindable properties, with the
 * control as its own DataContext. Accept and Reject each call the same web service method with the
 * request index and a one-letter decision, then refresh the messenger's static search list;
 * accepting also refreshes the friend list and adds the sender to the roster. Service failures are
 * logged to debug output, and exceptions show a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
//ใช้สำหรับแสดงรายการ request
namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucWaitForAcceptItem.xaml
    /// </summary>
    public partial class ucWaitForAcceptItem : UserControl
    {
        public static readonly DependencyProperty CodenameProperty =
            DependencyProperty.Register("CodenameRequest", typeof(string), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("TextStatus", typeof(string), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty RequestStatusProperty =
            DependencyProperty.Register("RequestStatus", typeof(string), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty RequestMessageProperty =
            DependencyProperty.Register("RequestMessage", typeof(string), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty UsernameProperty =
    DependencyProperty.Register("Username", typeof(string), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty ImageURLProperty =
            DependencyProperty.Register("ImageURL", typeof(string), typeof(ucWaitForAcceptItem));

        /// <summary>
        /// UID is an int here, unlike in ucSearchItem, so it can be passed straight to
        /// wMessenger.iRosterAdd.
        /// </summary>
        public static readonly DependencyProperty UIDProperty =
    DependencyProperty.Register("UID", typeof(int), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty IDXProperty =
            DependencyProperty.Register("IDX", typeof(int), typeof(ucWaitForAcceptItem));

        public static readonly DependencyProperty ImgProfileProperty =
            DependencyProperty.Register("ImgProfileFriend", typeof(BitmapImage), typeof(ucWaitForAcceptItem));


        public string Codename
        {
            get { return (string)GetValue(CodenameProperty); }
            set { SetValue(CodenameProperty, value); }
        }

        public string Caption
        {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }

        public string RequestStatus
        {
            get { return (string)GetValue(RequestStatusProperty); }
            set { SetValue(RequestStatusProperty, value); }
        }

        public string RequestMessage
        {
            get { return (string)GetValue(RequestMessageProperty); }
            set { SetValue(RequestMessageProperty, value); }
        }

        public string Username
        {
            get { return (string)GetValue(UsernameProperty); }
            set { SetValue(UsernameProperty, value); }
        }

        public string ImageURL
        {
            get { return (string)GetValue(ImageURLProperty); }
            set { SetValue(ImageURLProperty, value); }
        }

        public int UID
        {
            get { return (int)GetValue(UIDProperty); }
            set { SetValue(UIDProperty, value); }
        }

        public int IDX
        {
            get { return (int)GetValue(IDXProperty); }
            set { SetValue(IDXProperty, value); }
        }

        public System.Windows.Media.Imaging.BitmapImage ImgProfileFriend
        {
            get { return (System.Windows.Media.Imaging.BitmapImage)GetValue(ImgProfileProperty); }
            set { SetValue(ImgProfileProperty, value); }
        }

        /// <summary>
        /// Only binds the control to itself; IDX and UID stay 0 until set.
        /// </summary>
        public ucWaitForAcceptItem()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="idx">The idx.</param>
        /// <param name="pfusernoWFA">The pfuserno WFA.</param>
        /// <param name="UsernameWFA">The username WFA.</param>
        /// <param name="Codename">The codename.</param>
        /// <param name="requestStatus">The request status.</param>
        /// <param name="requestMessage">The request message.</param>
        /// <param name="TextStatus">The text status.</param>
        public ucWaitForAcceptItem(string idx, string pfusernoWFA, string UsernameWFA,
            string Codename, string requestStatus,
            string requestMessage, string TextStatus, string imgProfile)
        {
            InitializeComponent();
            DataContext = this;

            // Non-numeric idx or pfusernoWFA make Convert.ToInt32 throw out of the constructor,
            // while a null value becomes 0.
            this.IDX = Convert.ToInt32(idx);
            this.UID = Convert.ToInt32(pfusernoWFA);
            this.Username = UsernameWFA;
            this.Codename = Codename;
            this.RequestStatus = requestStatus;
            this.RequestMessage = requestMessage;
            this.Caption = TextStatus;
            // The converted image is kept in the property and copied to the picture element once
            // the control loads.
            this.ImgProfileFriend = GlobalClass.ToImage(imgProfile);
        }

        /// <summary>
        /// Sets the image source directly each time the control loads, using whatever
        /// ImgProfileFriend holds then.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ProfilePic.Source = ImgProfileFriend;
        }

        /// <summary>
        /// Accepts the request identified by IDX; IDX must hold the index from the request data, or
        /// the server is asked about another request.
        /// </summary>
        private void buttonAccept_Click(object sender, RoutedEventArgs e)
        {
            WS_GG_Launcher.WS_GG_LauncherClient ws = null;
            try
            {
                ws = new WS_GG_Launcher.WS_GG_LauncherClient();
                // The decision letter "A" accepts; the reject handler sends "R" to the same
                // method.
                WS_GG_Launcher.FriendResult result = ws.ws_friend_approve_reject_friend_status(this.IDX, "A");
                ws.Close();

                // Searching with an empty string reloads both lists, so the accepted request drops
                // out and the new friend appears before the roster entry is added.
                if (result.Status == true)
                {
                    System.Diagnostics.Debug.WriteLine(Environment.NewLine + "result status = true........................................." + sender + Environment.NewLine);
                    //update
                    wMessenger.searcher.Search("");
                    wMessenger.friendList.Search("");
                    wMessenger.iRosterAdd(this.UID);
                }
                else
                {
                    // A refusal is only written to debug output; the user sees the reloaded
                    // request list and no message box.
                    System.Diagnostics.Debug.WriteLine(Environment.NewLine
                        + "result code :" + result.resultCode + "//" + result.resultMsg + "........................................." + sender + Environment.NewLine);
                    wMessenger.searcher.Search("");
                }
            }
            catch
            {
                // Every exception in the try block ends here, including ones from the refresh and
                // roster calls after a successful accept, so the shown text can report a failure
                // for a request the server already accepted.
                if (ws != null) ws.Abort();
                MessageBox.Show("Fail to accept request. please try again.");
            }
        }

        /// <summary>
        /// Rejects the request identified by IDX; unlike accepting, it never touches the friend
        /// list or roster.
        /// </summary>
        private void buttonReject_Click(object sender, RoutedEventArgs e)
        {
            WS_GG_Launcher.WS_GG_LauncherClient ws = null;
            try
            {
                ws = new WS_GG_Launcher.WS_GG_LauncherClient();
                // "R" is the reject letter for the same service method used by the accept handler.
                WS_GG_Launcher.FriendResult result = ws.ws_friend_approve_reject_friend_status(this.IDX, "R");
                ws.Close();
                // Both branches reload the request list with an empty search, so the item
                // disappears or is redrawn whatever the server answered.
                if (result.Status)
                {
                    System.Diagnostics.Debug.WriteLine(Environment.NewLine
                        + "result status = true........................................." + sender + Environment.NewLine);
                    //update
                    wMessenger.searcher.Search("");
                }
                else
                {
                    System.Diagnostics.Debug.WriteLine(Environment.NewLine
                        + "result code :" + result.resultCode + "//" + result.resultMsg + "........................................." + sender + Environment.NewLine);
                    wMessenger.searcher.Search("");
                }
            }
            catch
            {
                // Any exception, including one from the list refresh, shows this connection
                // message and does not say whether the server recorded the rejection.
                if (ws != null) ws.Abort();
                MessageBox.Show("Can not connect to server. Please try again.");
            }

        }
    }
}
