namespace App.Midi {
    using System;

    public partial class ConnectivityMonitor {
    /// <summary>
    /// Carries the status that ended polling.
    /// </summary>
    public class StatusChangedEventArgs : EventArgs {
        private Option41 status;

        internal StatusChangedEventArgs(Option41 status) {
            this.status = status;
        }

        internal Option41 Status {
            get {
                return this.status;
            }
        }

        /// <summary>
        /// The licence still holds: the server confirmed it, or could not be reached.
        /// </summary>
        public bool IsValid {
            get {
                return this.status == Option41.Success || this.status == Option41.Offline;
            }
        }
    }
    }
}
