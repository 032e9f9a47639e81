using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace UIControls
{
    /// <summary>A text box that raises Submit when Enter is pressed.</summary>
    public class WaterMarkTextBox : TextBox
    {
        public event RoutedEventHandler Submit;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter && Submit != null) Submit(this, new RoutedEventArgs());
            base.OnKeyDown(e);
        }
    }

    /// <summary>A text box that raises Search when Enter is pressed.</summary>
    public class SearchTextBox : TextBox
    {
        public event RoutedEventHandler Search;

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter && Search != null) Search(this, new RoutedEventArgs());
            base.OnKeyDown(e);
        }
    }
}
