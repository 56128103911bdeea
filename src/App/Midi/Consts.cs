namespace App.Midi
{
    /// <summary>
    /// Licence levels. This client is of the standard level, whose edition is bound to the
    /// machine; a licence without a level counts as standard. The expired level is below it, so
    /// an expired licence is never taken for a newer edition.
    /// </summary>
    internal static class Consts
    {
        internal const int expiredLevel = 0;

        internal const int standardLevel = 1;

        internal const int currentLevel = standardLevel;

        internal const int defaultLevel = standardLevel;
    }
}
