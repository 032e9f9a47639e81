/*
 * Represents one friend entry in a list and lets the user send that person a friend request. The
 * parameterized constructor fills the identity, status and avatar properties before
 * InitializeComponent, so XAML bindings read them at load. The add button calls the launcher web
 * service and hides itself on success; any failure is turned into an exception and shown in a
 * message box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using IxneLor.WS_GG_Launcher;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucFriendItem.xaml
    /// </summary>
    public partial class ucFriendItem : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int IDX { get; set; }
        public string UIDFriend { get; set; }
        public string UsernameFriend { get; set; }
        public string CodeNameFriend { get; set; }
        public string ImgNameFriend { get; set; }
        public string ImgSourceFriend { get; set; }
        public string ImgTypeFriend { get; set; }
        public string ImgURLFriend { get; set; }
        public string TextStatusFriend { get; set; }
        public BitmapImage ImgProfileFriend { get; set; }
        public FriendStatus AccountStatus { get; set; }

        public ucFriendItem()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Every friend starts as Offline, and the avatar BitmapImage is built from a URI keyed by
        /// uid, so WPF downloads the picture for that UID.
        /// </summary>
        public ucFriendItem(string uid, string username, string codename, string textstatus, string imgprofile, string idx)
        {
            this.UIDFriend = uid;
            this.UsernameFriend = username;
            this.AccountStatus = FriendStatus.Offline;
            // The bullet prefix is part of the stored string, so a codename of "Kai" is held as "●
            // Kai"; compare against the raw codename with that in mind.
            this.CodeNameFriend = "● " + codename;
            this.TextStatusFriend = textstatus;
            this.ImgProfileFriend = new BitmapImage(new Uri("http://profiles.example/authenticate_v2/PreviewImageQS.aspx?UID=" + uid));
            // Convert.ToInt32 throws FormatException for a non-numeric idx such as "3a", while a
            // null idx yields 0.
            this.IDX = Convert.ToInt32(idx);
            
            this.InitializeComponent();
        }

        /// <summary>
        /// Copies the event to a local first, so a handler removed between the null check and the
        /// call cannot cause a NullReferenceException.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private void btnAddFriend_Click(object sender, RoutedEventArgs e)
        {
            // Declared outside the try so the catch can abort the client; it stays null if
            // construction itself throws.
            WS_GG_LauncherClient ws_gg_launcher = null;
            try
            {
                ws_gg_launcher = new WS_GG_LauncherClient();
                // UIDFriend must parse as an Int32, otherwise the FormatException lands in the
                // catch below like a service failure.
                FriendResult FriendAdd = ws_gg_launcher.ws_friend_insert_friend_request(
                                                                                   GlobalClass.PFUserNo,
                                                                                   GlobalClass.UsernameAtSSO,
                                                                                   Convert.ToInt32(this.UIDFriend),
                                                                                   this.UsernameFriend,
                                                                                   "testAdd");
                // The client is closed before the result is checked, so the failure branches below
                // throw only after the channel is already closed.
                ws_gg_launcher.Close();
                if (FriendAdd.Status)
                {
                    this.btnAddFriend.Visibility = Visibility.Hidden;
                }
                else
                {
                    // With an empty resultCode only the service's Exception text is used;
                    // otherwise the message reads "code : message". Either way the catch shows it
                    // in a message box.
                    if (!FriendAdd.Status && FriendAdd.resultCode == "")
                        throw new Exception(FriendAdd.Exception);
                    else
                        throw new Exception(FriendAdd.resultCode + " : " + FriendAdd.resultMsg);
                }
            }
            catch (Exception ex)
            {
                if (ws_gg_launcher != null) ws_gg_launcher.Abort();
                MessageBox.Show(ex.Message);
            }
        }
    }
}
