namespace App.Midi
{
    /// <summary>
    /// The translator's table for its second language. Its entries are not part of the source,
    /// so it keeps the empty table of TextBase.
    /// </summary>
    internal class TextTable : TextBase
    {
    }
}
