using System;
using System.Windows.Input;

namespace App.Midi
{
    /// <summary>
    /// One key event seen by KeyboardMonitor. A listener that sets Handled asks the monitor to keep
    /// the key from the other programs.
    /// </summary>
    internal class KeyMonitorEventArgs : EventArgs
    {
        private Key key;
        private bool handled;

        public KeyMonitorEventArgs(Key key)
        {
            this.key = key;
        }

        public Key Key
        {
            get { return key; }
        }

        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }
}
