using System.Windows.Controls.Ribbon;

namespace App.Midi
{
    /// <summary>
    /// Joins a window's application menu to its ribbon and keeps the menu button's caption in
    /// step with the menu label.
    /// </summary>
    internal static class RibbonMenuHelper
    {
        internal static void AttachApplicationMenu(Ribbon ribbon, RibbonApplicationMenu menu)
        {
            ribbon.ApplicationMenu = menu;
        }

        /// <summary>
        /// The application menu button shows an image only, so the translated label is given to
        /// it as its tool tip title.
        /// </summary>
        internal static void RefreshApplicationMenu(RibbonApplicationMenu menu)
        {
            menu.ToolTipTitle = menu.Label;
        }
    }
}
