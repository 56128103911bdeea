namespace App.Midi
{
    using System;

    /// <summary>
    /// Payload of a label state change: the language that became active.
    /// </summary>
    public class NotifyArgs : EventArgs
    {
        private ReleaseChannel state;

        internal NotifyArgs(ReleaseChannel state)
        {
            this.state = state;
        }

        internal ReleaseChannel State
        {
            get { return this.state; }
        }
    }
}
