/*
 * Represents one group entry in a list. The parameterized constructor stores the group id and
 * name, plus a bullet-prefixed copy for display, before InitializeComponent, so XAML bindings see
 * them at load.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucGroupItem.xaml
    /// </summary>
    public partial class ucGroupItem : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string UIDGroup { get; set; }
        public string GroupName { get; set; }
        public string CodeNameFriend { get; set; }

        public ucGroupItem()
        {
            this.InitializeComponent();
        }
        public ucGroupItem(string uid, string codename)
        {
            this.UIDGroup = uid;
            // The name is kept twice: GroupName as given, and CodeNameFriend with a "● " prefix,
            // so "Team" becomes "● Team".
            this.CodeNameFriend = "● " + codename;
            this.GroupName = codename;
            this.InitializeComponent();
        }

        public void Caption_MouseOver()
        {
            DoubleAnimation expandAnimation = new DoubleAnimation();
            expandAnimation.From = 0;
            expandAnimation.RepeatBehavior = RepeatBehavior.Forever;
            expandAnimation.Duration = new Duration(System.TimeSpan.Parse("0:0:10"));
        }

        /// <summary>
        /// Copies the event to a local first, so a concurrent unsubscribe cannot null it between
        /// the check and the call.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
