namespace App.Midi
{
    /// <summary>
    /// Command bound to a shortcut key in ShortcutTable. The values come from the constant table.
    /// </summary>
    internal enum ShortcutCommand
    {
    }
}
