using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;
using H.NotifyIcon;
using System.Windows;

namespace LanlaRel.IM
{
    public partial class notiBalloon : UserControl
    {
        /// <summary>
        /// Set once the closing event arrives. From then on, hovering no longer resets the close
        /// timer, so the XAML fade-out storyboard runs to the end.
        /// </summary>
        private bool isClosing = false;

        public notiBalloon()
        {
            InitializeComponent();

            // Without this handler the tray icon would close the popup at once, and the one-second
            // fade-out would never be visible.
            TaskbarIcon.AddBalloonClosingHandler(this, OnBalloonClosing);
        }

        #region Text Properties

        public static readonly DependencyProperty BalloonTextProperty =
            DependencyProperty.Register("BalloonText",
                typeof(string),
                typeof(notiBalloon),
                new FrameworkPropertyMetadata(""));

        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        public static readonly DependencyProperty BalloonHeaderProperty =
            DependencyProperty.Register("BalloonHeader",
                typeof(string),
                typeof(notiBalloon),

                new FrameworkPropertyMetadata(""));

        public string BalloonHeader
        {
            get { return (string)GetValue(BalloonHeaderProperty); }
            set { SetValue(BalloonHeaderProperty, value); }
        }
        #endregion



        /// <summary>
        /// By subscribing to the <see cref="TaskbarIcon.BalloonClosingEvent"/>
        /// and setting the "Handled" property to true, we suppress the popup
        /// from being closed in order to display the custom fade-out animation.
        /// </summary>
        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            e.Handled = true; //suppresses the popup from being closed immediately
            isClosing = true;
        }


        /// <summary>
        /// Resolves the <see cref="TaskbarIcon"/> that displayed
        /// the balloon and requests a close action.
        /// </summary>
        private void imgClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //the tray icon assigned this attached property to simplify access
            TaskbarIcon taskbarIcon = TaskbarIcon.GetParentTaskbarIcon(this);
            // CloseBalloon raises the closing event, so the balloon fades out through
            // OnBalloonClosing and the FadeOut storyboard instead of disappearing.
            taskbarIcon.CloseBalloon();
        }

        /// <summary>
        /// If the users hovers over the balloon, we don't close it.
        /// </summary>
        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            //if we're already running the fade-out animation, do not interrupt anymore
            if (isClosing) return;

            //the tray icon assigned this attached property to simplify access
            TaskbarIcon taskbarIcon = TaskbarIcon.GetParentTaskbarIcon(this);
            // Restarting the timer keeps the balloon open while the pointer is over it, and the
            // FadeBack trigger in XAML restores full opacity.
            taskbarIcon.ResetBalloonCloseTimer();
        }

        /// <summary>
        /// Closes the popup once the fade-out animation completed.
        /// The animation was triggered in XAML through the attached
        /// BalloonClosing event.
        /// </summary>
        private void OnFadeOutCompleted(object sender, System.EventArgs e)
        {
            // The cast requires the balloon to be hosted directly in a Popup. Closing that Popup
            // is what finally removes the balloon after the fade-out.
            Popup popup = (Popup)Parent;
            popup.IsOpen = false;
        }
    }
}
