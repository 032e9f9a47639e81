/*
 * Wraps the given TextBlock in a chat bubble by pinning it to the top-left and adding it to the
 * content panel once the XAML has loaded.
 */
using System.Windows;
using System.Windows.Controls;


namespace LanlaRel.IM
{
    /// <summary>
    /// Interaction logic for ucChatBubble.xaml
    /// </summary>
    public partial class ucChatBubble : UserControl
    {
        public ucChatBubble(TextBlock objData)
        {
            InitializeComponent();
            objData.HorizontalAlignment = HorizontalAlignment.Left;
            objData.VerticalAlignment = VerticalAlignment.Top;
            pnlContent.Children.Add(objData);
        }
    }
}
