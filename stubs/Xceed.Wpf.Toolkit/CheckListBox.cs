// Stand-in for Xceed.Wpf.Toolkit.CheckListBox (Extended WPF Toolkit, not served by any registry here):
// a list whose items are ticked on and off; the ticked ones are its SelectedItems.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Xceed.Wpf.Toolkit
{
    public class CheckListBox : ListBox
    {
        public CheckListBox()
        {
            SelectionMode = SelectionMode.Multiple;
            var check = new FrameworkElementFactory(typeof(CheckBox));
            check.SetBinding(ContentControl.ContentProperty, new Binding());
            check.SetBinding(ToggleButton.IsCheckedProperty, new Binding("IsSelected")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(ListBoxItem), 1),
                Mode = BindingMode.TwoWay
            });
            ItemTemplate = new DataTemplate { VisualTree = check };
        }
    }
}
