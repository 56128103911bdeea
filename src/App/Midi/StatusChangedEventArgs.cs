namespace App.Midi {
    using System;

    /// <summary>
    /// Carries the status that ended polling.
    /// </summary>
    internal class StatusChangedEventArgs : EventArgs {
        private Option41 status;

        internal StatusChangedEventArgs(Option41 status) {
            this.status = status;
        }

        internal Option41 Status {
            get {
                return this.status;
            }
        }
    }
}
