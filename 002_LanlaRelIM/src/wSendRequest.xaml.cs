/*
 * A modal dialog for writing a contact request to the user named by codename, with ResponseText
 * reading and writing the message box directly. Loaded fills a header and a greeting from that
 * name. Submit sets DialogResult to true. Close, Escape or a click outside the window set it to
 * false. MouseMove records the last pointer position, MouseDown tests that position, and Activated
 * captures the mouse so both events still arrive when the pointer is outside the window.
 */
namespace LanlaRel.IM
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Diagnostics;

    public partial class wSendRequest : Window
    {
        public string ResponseText
        {
            get { return txtRequestMsg.Text; }
            set { txtRequestMsg.Text = value; }
        }

        private string codename;
        public string codenameRequest
        {
            get { return codename; }
            set { codename = value; }
        }
        private double posX = 0;
        private double posY = 0;

        public wSendRequest(string codename)
        {
            InitializeComponent();
            this.codenameRequest = codename;
            // Window_Loaded replaces this placeholder, so only a read of ResponseText before load
            // sees it.
            this.txtRequestMsg.Text = "Enter some text.";
        }

        private void btnSubmit_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Positions are relative to the window, so a click outside gives a value below zero or
            // beyond Width or Height, e.g. posX = -5; the capture taken in Window_Activated is
            // what lets such a click reach this handler.
            if (this.posX < 0 || this.posX > this.Width || this.posY < 0 || this.posY > this.Height)
            {
                this.DialogResult = false;
                this.Close();
            }
        }

        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
            Point pos = e.GetPosition(this);
            posX = pos.X;
            posY = pos.Y;
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // SubTree capture sends mouse events to this window and its children even while the
            // pointer is outside it.
            Mouse.Capture(this, CaptureMode.SubTree);
            Debug.WriteLine(System.Environment.NewLine + "Mouse.Capture........................................." + sender + System.Environment.NewLine);

        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Debug.WriteLine(System.Environment.NewLine + "ESC KEY Down........................................." + sender + System.Environment.NewLine);

                this.DialogResult = false;
                this.Close();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            String header = String.Format("Send {0} a contact request", this.codenameRequest);
            String message = String.Format("Hi {0}, I'd like to add you as a contact.", this.codenameRequest);
            this.txtRequestHeader.Text = header;
            // Focus raises GotFocus, whose handler selects the whole greeting, so typing replaces
            // it.
            this.txtRequestMsg.Text = message;
            this.txtRequestMsg.Focus();
        }

        private void txtRequestMsg_GotFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
    }
}
