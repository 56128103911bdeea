namespace App.Midi
{
    internal enum LoadState
{
        /// <summary>
        /// Explicit values keep Off and On matching false and true as 0 and 1.
        /// </summary>
        Off = 0,
        On = 1,
        Toggle = 2,
        /// <summary>
        /// States of a list that fills in the background (ProcessMonitor).
        /// </summary>
        Loading = 3,
        Ready = 4,
        Error = 5,
    }
}
