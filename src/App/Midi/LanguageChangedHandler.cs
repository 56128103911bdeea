namespace App.Midi
{
    /// <summary>
    /// Handlers receive the raising object and a LanguageChangedEventArgs payload; raisers should copy the
    /// delegate before invoking.
    /// </summary>
    public delegate void LanguageChangedHandler(object sender, LanguageChangedEventArgs e);
}
