namespace App.Midi
{
    /// <summary>
    /// The settings' table for the language ResourceTexts does not cover. Its entries are not part
    /// of the source, so it keeps the empty table of TextBase.
    /// </summary>
    internal class TextTable2 : TextBase
    {
    }
}
