/*
 * Validates a new group name typed into tbGroupname and, if it passes, asks wMessenger.GroupCreate
 * to create the group and then closes the window. Any failed check or error shows a message box
 * and leaves the window open for another try. The title bar handlers let the window be dragged,
 * minimized and closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for WCreateGroupChat.xaml
    /// </summary>
    public partial class wCreateGroupChat : Window
    {
        /// <summary>
        /// Reset to true on each Create click and set false by Checking, by the empty-name test or
        /// by an exception; the finally block reads it to decide whether to close.
        /// </summary>
        bool isValid = true;
        public wCreateGroupChat()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Activated(object sender, EventArgs e)
        {
        }

        #region TitleBar

        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (e.ChangedButton == MouseButton.Left)
                    this.DragMove();
            }
            catch
            {
            }
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.WindowState = System.Windows.WindowState.Minimized;
            }
            catch
            {
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.Close();

            }
            catch
            {

            }
        }

        #endregion











        private void btnCreategroup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.isValid = true;
                string groupName = this.tbGroupname.Text;
                // Checking runs before the empty test, so an empty name fails the pattern and then
                // the empty test, showing two messages.
                Checking(groupName);

                if (string.IsNullOrEmpty(groupName))
                {
                    this.isValid = false;
                    System.Windows.MessageBox.Show("กรุณาระบุชื่อกลุ่ม");
                }
                if (isValid == true)
                {
                    wMessenger.GroupCreate(groupName);
                }
            }
            catch (Exception ex)
            {
                this.isValid = false;
                System.Windows.MessageBox.Show(ex.Message);
            }
            finally
            {
                // Closes on success only; a failed check or a GroupCreate error keeps it open.
                if (this.isValid == true)
                    this.Close();
            }


        }

        private void pushWarning()
        {
            System.Windows.MessageBox.Show(string.Format("กรุณาใช้ตัวอักษร ตัวเลข และไม่ใส่ช่องว่างระหว่างอักษรในการตั้งชื่อกลุ่ม !!",
                new object[0]), "LanlaRel Messenger", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        private void Checking(string str)
        {
            // Accepts 3 to 200 characters drawn from ASCII letters, ASCII digits and the Thai
            // Unicode letter, mark and digit ranges, with no spaces: "team01" passes, "ab" is too
            // short and "my group" fails on the space.
            Regex regex = new Regex(@"^[a-zA-Z0-9\u0E01-\u0E3A\u0E40-\u0E4C\u0E50-\u0E59]{3,200}$");
            Match match = regex.Match(str);
            if (!match.Success)
            {
                // The warning is shown here, and isValid is cleared so the caller skips
                // GroupCreate and keeps the window open.
                pushWarning();
                isValid = false;
            }
        }


    }
}
