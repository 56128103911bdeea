// Stand-in for Xceed.Wpf.Toolkit.IntegerUpDown (Extended WPF Toolkit, not served by any registry here):
// a text box holding a whole number between Minimum and Maximum, stepped with the Up and Down keys.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class IntegerUpDown : TextBox
    {
        int? value;
        int? minimum;
        int? maximum;

        public event RoutedPropertyChangedEventHandler<object> ValueChanged;

        public int? Minimum
        {
            get { return minimum; }
            set { minimum = value; Value = this.value; }
        }

        public int? Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; }
        }

        public int? Value
        {
            get { return value; }
            set
            {
                int? old = this.value;
                int? next = value;
                if (next.HasValue && minimum.HasValue && next.Value < minimum.Value)
                    next = minimum;
                if (next.HasValue && maximum.HasValue && next.Value > maximum.Value)
                    next = maximum;
                this.value = next;
                Text = next.HasValue ? next.Value.ToString() : string.Empty;
                if (old != next && ValueChanged != null)
                    ValueChanged(this, new RoutedPropertyChangedEventArgs<object>(old, next));
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                Value = value.GetValueOrDefault(minimum.GetValueOrDefault()) + (e.Key == Key.Up ? 1 : -1);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            int typed;
            if (int.TryParse(Text, out typed))
                Value = typed;
            else
                Value = value;
            base.OnLostKeyboardFocus(e);
        }
    }
}
