namespace App.Midi
{
    using System;
    using System.Threading;
    using System.Windows;

    /// <summary>
    /// Polls the update client every 500 ms and raises StatusChanged once, on the UI dispatcher, as
    /// soon as the reported status is no longer MIDI. Between polls it keeps the licence last read,
    /// which the windows and the warning banner show.
    /// </summary>
    public partial class ConnectivityMonitor
    {
        // Fields
        private StatusChangedHandler statusChanged;
        private UpdateClient updateClient;
        private System.Timers.Timer pollTimer;
        private LicenseInfo currentState;

        // Methods
        internal ConnectivityMonitor(UpdateClient updateClient)
        {
            this.updateClient = updateClient;
            this.updateClient.TryLoadState(out this.currentState);
        }

        /// <summary>
        /// The licence last read; null when there is none.
        /// </summary>
        public LicenseInfo CurrentState
        {
            get
            {
                return this.currentState;
            }
        }

        /// <summary>
        /// True while no licence key is held (a trial, or no licence at all): the routing window
        /// then offers activation and runs the countdown.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return this.currentState == null || this.currentState.HasLicenseKey;
            }
        }

        /// <summary>
        /// The licence runs until an expiry date.
        /// </summary>
        public bool IsMetered
        {
            get
            {
                return this.currentState != null && this.currentState.ExpiryDate.HasValue;
            }
        }

        /// <summary>
        /// The licence has expired.
        /// </summary>
        public bool IsLimited
        {
            get
            {
                return this.currentState != null && this.currentState.IsExpired;
            }
        }

        /// <summary>
        /// Reads the local licence again (after an activation, for example) and polls once more,
        /// so the new status reaches StatusChanged.
        /// </summary>
        internal void Refresh()
        {
            this.updateClient.TryLoadState(out this.currentState);
            this.StartPolling();
        }

        // Events
        public event StatusChangedHandler StatusChanged
        {
            add
            {
                // Lock-free add: retry the combine until no other thread has replaced the delegate
                // between the read and the swap.
                StatusChangedHandler current = this.statusChanged;
                StatusChangedHandler previous;
                do
                {
                    previous = current;
                    StatusChangedHandler combined = (StatusChangedHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<StatusChangedHandler>(ref this.statusChanged, combined, previous);
                }
                while (current != previous);
            }
            remove
            {
                // Same retry loop as add, so a concurrent add or remove is never lost.
                StatusChangedHandler current = this.statusChanged;
                StatusChangedHandler previous;
                do
                {
                    previous = current;
                    StatusChangedHandler remaining = (StatusChangedHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<StatusChangedHandler>(ref this.statusChanged, remaining, previous);
                }
                while (current != previous);
            }
        }

        internal void StartPolling()
        {
            // Calling StartPolling twice keeps the running timer instead of creating a second one.
            if (this.pollTimer == null)
            {
                this.pollTimer = new System.Timers.Timer(500.0);

                this.pollTimer.Elapsed += this.OnPollTimerElapsed;
                this.pollTimer.Enabled = true;
            }
        }

        internal void StopPolling()
        {
            if (this.pollTimer != null)
            {
                this.pollTimer.Stop();
                this.pollTimer.Enabled = false;
                this.pollTimer = null;
            }
        }

        private void OnPollTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Interval is reset on every tick.
                this.pollTimer.Interval = 500.0;

                // Exceptions here are swallowed, so a failing Synchronize leaves the timer running
                // and the next tick tries again.
                Option41 status = this.updateClient.Synchronize(out this.currentState);
                if (status != Option41.Success)
                {
                    // Stop das thread
                    this.pollTimer.Stop();
                    this.pollTimer.Enabled = false;
                    this.pollTimer = null;
                    RaiseStatusChanged(new StatusChangedEventArgs(status));
                }
            }
            catch (Exception)
            {
            }
        }

        private void RaiseStatusChanged(StatusChangedEventArgs e)
        {
            RaiseContext context = new RaiseContext();
            context.Watcher = this;
            context.Args = e;
            // Invoke blocks the timer thread until all handlers finish on the UI thread; with no
            // subscribers nothing is dispatched.
            if (this.statusChanged != null)
            {
                Application.Current.Dispatcher.Invoke(new Action(context.DispatchStatusChanged));
            }
        }

        // Nested Types
        private sealed class RaiseContext
        {
            // Methods
            public RaiseContext()
            {
            }

            internal void DispatchStatusChanged()
            {
                try
                {
                    // Any exception from a handler is swallowed, and later handlers in the chain
                    // are then skipped.
                    this.Watcher.statusChanged(this.Watcher, this.Args);
                }
                catch (Exception)
                {
                }
            }

            // Fields
            public ConnectivityMonitor Watcher;
            public StatusChangedEventArgs Args;
        }
        public delegate void StatusChangedHandler(object sender, StatusChangedEventArgs e);
    }
}
