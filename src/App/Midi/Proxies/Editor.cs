using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace App.Midi
{
    internal static class ValueHolder74
    {
        internal static void Call(MainWindow5 panel)
        {
            panel.InitializeComponent();
        }
    }

    internal static class SingletonHolder90
    {
        internal static bool Call(MainWindow5 panel)
        {
            return DesignerProperties.GetIsInDesignMode(panel);
        }

        internal static bool Invoke(MappingPanel panel)
        {
            return DesignerProperties.GetIsInDesignMode(panel);
        }
    }

    internal static class Timer2
    {
        internal static void Apply(TabItem tab, string header)
        {
            tab.Header = header;
        }
    }
}
