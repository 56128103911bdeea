using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace App.Midi
{
    /// <summary>
    /// Interaction logic for TabbedShortcutPanel.xaml
    /// </summary>
    public partial class TabbedShortcutPanel : ShortcutPanelBase
    {
        public TabbedShortcutPanel()
        {
            this.InitializeComponent();
            // In design mode the constructor stops here, so no grid is filled
            // and no tab appearance is applied.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                return;
            }
            // Grids are filled in this fixed order, which is not tab order; each call takes one
            // string and two integers from the lookup tables.
            FillGrid(FifthTabGrid, StringTable.GetString(16398), ConstantTable.GetInt(7292), ConstantTable.GetInt(7296));
            FillGrid(ThirdTabGrid, StringTable.GetString(16425), ConstantTable.GetInt(7300), ConstantTable.GetInt(7304));
            FillGrid(SecondTabGrid, StringTable.GetString(16452), ConstantTable.GetInt(7308), ConstantTable.GetInt(7312));
            FillGrid(FirstTabGrid, StringTable.GetString(16473), ConstantTable.GetInt(7316), ConstantTable.GetInt(7320));
            FillGrid(FourthTabGrid, StringTable.GetString(16494), ConstantTable.GetInt(7324), ConstantTable.GetInt(7328));
            FillGrid(SixthTabGrid, StringTable.GetString(16513), ConstantTable.GetInt(7332), ConstantTable.GetInt(7336));
            // Runs only after all six grids are filled, and only when the early return above was
            // not taken.
            this.ApplyTabHeaders();
        }
        
        /// <summary>
        /// Only the first five tabs get a header; the sixth keeps its default.
        /// SettingsStore.Current is read again for every tab.
        /// </summary>
        private void ApplyTabHeaders()
        {
            FirstTabItem.Header = SettingsStore.Current.Labels[ConstantTable.GetInt(7256)];
            SecondTabItem.Header = SettingsStore.Current.Labels[ConstantTable.GetInt(7260)];
            ThirdTabItem.Header = SettingsStore.Current.Labels[ConstantTable.GetInt(7264)];
            FourthTabItem.Header = SettingsStore.Current.Labels[ConstantTable.GetInt(7268)];
            FifthTabItem.Header = SettingsStore.Current.Labels[ConstantTable.GetInt(7272)];
        }
    }
}
