namespace App.Midi
{
    /// <summary>
    /// Messages of the network helpers.
    /// </summary>
    internal static class Messages
    {
        internal static string equipmentEmulatorNoNetworkAvailable
        {
            get { return "No network is available."; }
        }
    }
}
