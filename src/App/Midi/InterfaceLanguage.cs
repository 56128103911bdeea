namespace App.Midi
{
    /// <summary>
    /// The interface language. The two channel toggles choose a language too: Stable is
    /// Portuguese and Beta is English, so the label written for a toggle reads back as the same
    /// language.
    /// </summary>
    internal enum InterfaceLanguage : int
    {
        Portuguese = 0,
        English = 1,
        Null = 2,
        Stable = Portuguese,
        Beta = English,
    }
}
