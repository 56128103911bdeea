using System.Windows;

namespace App.Midi
{
    public static class WindowLinkHelpers
    {
        //
        // Summary:
        //     Applies settings that ease the creation of popup windows.
        //
        // Parameters:
        //   window:
        //     The window to configure as a Popup window.
        //
        //   owner:
        //     The window that shall own the popup window.
        public static void LinkOwnedWindow(Window window, Window owner)
        {
            // Setting Owner keeps the dialog above its owner and lets CenterOwner center it on
            // that window.
            window.Owner = owner;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            window.ShowInTaskbar = false;
            window.ResizeMode = ResizeMode.NoResize;
        }
    }
}
