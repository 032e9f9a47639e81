using IxneLor.WS_GG_Launcher;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucGroupMemberItem.xaml
    /// </summary>
    public partial class ucGroupMemberItem : UserControl
    {
        public string Codename
        {
            get { return (string)GetValue(CodenameProperty); }
            set { SetValue(CodenameProperty, value); }
        }

        public BitmapImage Avatar
        {
            get { return (BitmapImage)GetValue(AvatarProperty); }
            set { SetValue(AvatarProperty, value); }
        }

        /// <summary>
        /// The field initializer runs for every instance, so the parameterless constructor also
        /// creates a service client.
        /// </summary>
        WS_GG_LauncherClient ws_gg_launcher = new WS_GG_LauncherClient();
        public ucGroupMemberItem()
        {
            this.InitializeComponent();
            // With the control as its own DataContext, the plain {Binding Avatar} and {Binding
            // Codename} paths in XAML resolve against these properties.
            this.DataContext = this;
        }

        public ucGroupMemberItem(string uid)
        {
            this.Avatar = new BitmapImage(new Uri("http://profiles.example/authenticate_v2/PreviewImageQS.aspx?UID=" + uid));
            // A blocking service call during construction. uid must parse as Int64, or the
            // constructor throws.
            this.Codename = this.ws_gg_launcher.ws_friend_get_codename_for_uid(Convert.ToInt64(uid));
            this.ws_gg_launcher.Close();
            this.InitializeComponent();
            this.DataContext = this;
        }

        // Using a DependencyProperty as the backing store for Codename.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CodenameProperty =
            DependencyProperty.Register("Codename", typeof(string), typeof(ucGroupMemberItem));

        // Using a DependencyProperty as the backing store for Avatar.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty AvatarProperty =
            DependencyProperty.Register("Avatar", typeof(BitmapImage), typeof(ucGroupMemberItem));
    }
}
