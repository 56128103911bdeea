namespace App.Midi
{
    /// <summary>
    /// Outcome of confirming the local licence with the licensing server.
    /// </summary>
    internal enum Option41 : int
    {
        Skipped = 0,
        Success = 1,
        Revoked = 2,
        Offline = 3,
        Failed = 4,
    }
}
