/*
 * Waits for the next key pressed anywhere in the system through a global keyboard hook. It shows
 * the key's name, passes it to GlobalClass.GetConfig under the vhotkey key and then closes. Escape
 * instead passes an empty value and shows that no hotkey is assigned. The hook is released when
 * the window closes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;
using System.ComponentModel;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for wKeyCapture.xaml
    /// </summary>
    public partial class wKeyCapture : Window
    {
        /// <summary>
        /// Holds the active hook while subscribed and is null otherwise, which lets Unsubscribe run
        /// more than once.
        /// </summary>
        private Gma.System.MouseKeyHook.IKeyboardMouseEvents m_Events;
        public wKeyCapture()
        {
            InitializeComponent();
            // Subscribed in the constructor, so keys are caught from the moment the window is
            // created, before it is shown.
            SubscribeGlobal();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void SubscribeGlobal()
        {
            Unsubscribe();
            Subscribe(Gma.System.MouseKeyHook.Hook.GlobalEvents());
        }
        private void SubscribeApplication()
        {
            Unsubscribe();
            Subscribe(Gma.System.MouseKeyHook.Hook.GlobalEvents());
        }

        private void Subscribe(Gma.System.MouseKeyHook.IKeyboardMouseEvents events)
        {
            m_Events = events;
            m_Events.KeyDown += new System.Windows.Forms.KeyEventHandler(m_Events_KeyDown);
        }
        private void Unsubscribe()
        {
            if (m_Events == null) return;
            // The handler is detached before the hook is disposed, and the field is then cleared
            // so a second call returns at once.
            m_Events.KeyDown -= m_Events_KeyDown;
            m_Events.Dispose();
            m_Events = null;
        }

        private void m_Events_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {                
                this.txtText.Text = "No Hotkey Assigned";
                GlobalClass.GetConfig("vhotkey", "", true);
                this.Close();
            }
            else
            {
            // KeyCode.ToString() gives the Keys enum name, for example "F9".
            this.txtText.Text = e.KeyCode.ToString();
            GlobalClass.GetConfig("vhotkey", e.KeyCode.ToString(), true);
            // Close raises Window_Closing, which removes the hook, so only this first key is
            // recorded.
            this.Close();
            }
           
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            Unsubscribe();
        }
    }
}
