/*
 * Shows one friend-search result and lets the user send that person a friend request. The
 * constructor fills dependency properties that the XAML binds to, with the control as its own
 * DataContext, and decides from a numeric code whether the add button is shown. Clicking the add
 * button opens a wSendRequest dialog beside the button and sends the typed message through the web
 * service client. On success it hides the button and adds the person to the messenger roster; on
 * any failure it shows a message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
//เป็นข้อมูลผลการค้นหาเพื่อน

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucSearchItem.xaml
    /// </summary>
    public partial class ucSearchItem : UserControl
    {
        /// <summary>
        /// Holds the request dialog created on each add-button click; a new window replaces the
        /// previous one every time.
        /// </summary>
        private wSendRequest dialog;

        /// <summary>
        /// These properties are registered without metadata, so each starts at its type's default
        /// (null strings, IDX 0) until it is set.
        /// </summary>
        public static readonly DependencyProperty CodenameProperty =
            DependencyProperty.Register("Codename", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty CaptionProperty =
            DependencyProperty.Register("Caption", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty RequestStatusProperty =
            DependencyProperty.Register("RequestStatus", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty RequestMessageProperty =
            DependencyProperty.Register("RequestMessage", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty UsernameProperty =
    DependencyProperty.Register("Username", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty ImageURLProperty =
            DependencyProperty.Register("ImageURL", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty UIDProperty =
    DependencyProperty.Register("UID", typeof(string), typeof(ucSearchItem));

        public static readonly DependencyProperty IDXProperty =
            DependencyProperty.Register("IDX", typeof(int), typeof(ucSearchItem));

        public static readonly DependencyProperty AccountStatusProperty =
    DependencyProperty.Register("AccountStatus", typeof(string), typeof(ucSearchItem));

        /// <summary>
        /// Set by the constructor from the preview image endpoint for this UID, not from the
        /// imgprofile argument.
        /// </summary>
        public static readonly DependencyProperty ImgProfileProperty =
    DependencyProperty.Register("ImgProfile", typeof(BitmapImage), typeof(ucSearchItem));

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

        public string UID
        {
            get { return (string)GetValue(UIDProperty); }
            set { SetValue(UIDProperty, value); }
        }

        public int IDX
        {
            get { return (int)GetValue(IDXProperty); }
            set { SetValue(IDXProperty, value); }
        }

        public string AccountStatus
        {
            get { return (string)GetValue(AccountStatusProperty); }
            set { SetValue(AccountStatusProperty, value); }
        }

        public BitmapImage ImgProfile
        {
            get { return (BitmapImage)GetValue(ImgProfileProperty); }
            set { SetValue(ImgProfileProperty, value); }
        }
        /// <summary>
        /// Backs the AddButton binding, so an assignment after DataContext is set still reaches it.
        /// </summary>
        public static readonly DependencyProperty visibleProperty =
            DependencyProperty.Register("visible", typeof(Visibility), typeof(ucSearchItem));
        public Visibility visible
        {
            get { return (Visibility)GetValue(visibleProperty); }
            set { SetValue(visibleProperty, value); }
        }


        /// <summary>
        /// Only binds the control to itself; every property keeps its default until a caller
        /// assigns it.
        /// </summary>
        public ucSearchItem()
        {
            InitializeComponent();
            DataContext = this;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="uid"></param>
        public ucSearchItem(string uid, string username,
            string accountstatus, string codename,
            string textstatus,
            string imgprofile, string code)
        {
            InitializeComponent();
            DataContext = this;
            this.UID = uid;
            this.Username = username;
            this.AccountStatus = accountstatus;
            this.Codename = codename;
            this.Caption = textstatus;
            // A non-numeric code makes Convert.ToInt32 throw FormatException out of the
            // constructor, and a null code converts to 0 and leaves the button visible. For
            // example, code "-1" hides the add button and "0" shows it.
            if (Convert.ToInt32(code) < 0)
            {
                visible = Visibility.Hidden;
            }
            else
            {
                visible = Visibility.Visible;
            }
            // The preview URL is built by appending the raw uid string to the query, so the image
            // depends only on the UID.
            ImgProfile = new BitmapImage(new Uri("https://auth.launcher.example/authenticate_v2/PreviewImageQS.aspx?UID=" + uid));

        }

        /// <summary>
        /// Runs on every Loaded event, so the add button is shown again whenever the item is loaded
        /// into a visual tree.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            btnAddFriend.Visibility = System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Scrolls the caption marquee by animating Canvas.Right from 0 to the caption's current
        /// width over 10 seconds, then restarting. With a width of 200 it moves 20 units a second;
        /// a caption that has not been laid out yet has width 0, so nothing moves.
        /// </summary>
        public void Caption_MouseOver()
        {
            DoubleAnimation dbanime = new DoubleAnimation();
            dbanime.From = 0;
            dbanime.To = txtCaption.ActualWidth;
            dbanime.RepeatBehavior = RepeatBehavior.Forever;
            dbanime.Duration = new Duration((TimeSpan.Parse("0:0:10")));
            this.tbmarquee.BeginAnimation(Canvas.RightProperty, dbanime);
        }

        private void btnAddFriend_Click(object sender, RoutedEventArgs e)
        {
            // The dialog is given the Codename, and ShowDialog blocks until the user closes it.
            dialog = new wSendRequest(Codename);
            Point location = this.btnAddFriend.PointToScreen(new Point(0, 0));
            // Places the dialog 290 units left of and 20 below the button's top-left screen point,
            // so a button at (1000, 500) puts the dialog at (710, 520).
            dialog.Left = location.X - 290;
            dialog.Top = location.Y + 20;
            if (dialog.ShowDialog() == true)
            {
                // An unchanged placeholder is swapped for a fixed request text, so a message is
                // always sent.
                if (dialog.ResponseText == "Enter some text.") //default
                    dialog.ResponseText = "Send you request.";

                WS_GG_Launcher.WS_GG_LauncherClient sc = null;
                try
                {
                    sc = new WS_GG_Launcher.WS_GG_LauncherClient();
                    // Sends the current user's number and SSO username with the target's UID and
                    // username. A UID that is not numeric throws here and is handled by the catch
                    // below.
                    WS_GG_Launcher.FriendResult result = sc.ws_friend_insert_friend_request(GlobalClass.PFUserNo, GlobalClass.UsernameAtSSO,
                        Convert.ToInt32(this.UID), this.Username, dialog.ResponseText);
                    sc.Close();

                    // The client is already closed at this point, so only the returned result
                    // decides the outcome.
                    if (result.Status)
                    {
                        //Wait for accept.
                        btnAddFriend.Visibility = System.Windows.Visibility.Hidden;
                        //add
                        wMessenger.iRosterAdd(Convert.ToInt32(this.UID));
                    }
                    else
                    {
                        // An empty resultCode means the server returned no code, so its Exception
                        // text is shown; otherwise the message is "code : message".
                        if (!result.Status && result.resultCode == "")
                        {
                            throw new Exception(result.Exception);
                        }
                        else
                        {
                            throw new Exception(result.resultCode + " : " + result.resultMsg);
                        }

                    }
                }
                catch (Exception ex)
                {
                    // Both server refusals thrown above and communication errors end here, so the
                    // user sees a message box for every failure.
                    if (sc != null) sc.Abort();
                    MessageBox.Show(ex.Message);
                }



            }
        }

        /// <summary>
        /// Hands a fixed site address to the shell to open, whichever result item was clicked.
        /// </summary>
        private void viewProfile_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start("www.launcher.example");
        }
    }
}
