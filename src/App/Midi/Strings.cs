namespace App.Midi
{
    /// <summary>
    /// The names under which the two interface languages are stored in the settings. They are the
    /// two language strings AppRuntime.Initialize chooses from and saves.
    /// </summary>
    internal static class Strings
    {
        internal static string PortugueseText
        {
            get { return StringTable.GetString(39275); }
        }

        internal static string EnglishText
        {
            get { return StringTable.GetString(39280); }
        }
    }
}
