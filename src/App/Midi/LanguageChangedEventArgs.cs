namespace App.Midi
{
    using System;

    /// <summary>
    /// Payload of a language change: the language that became active.
    /// </summary>
    public class LanguageChangedEventArgs : EventArgs
    {
        private InterfaceLanguage language;

        internal LanguageChangedEventArgs(InterfaceLanguage language)
        {
            this.language = language;
        }

        internal InterfaceLanguage Language
        {
            get { return this.language; }
        }
    }
}
