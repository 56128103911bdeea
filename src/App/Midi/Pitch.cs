namespace App.Midi
{
    /// <summary>
    /// A MIDI note number, 0 to 127, as carried by note on and note off messages.
    /// </summary>
    public enum Pitch
    {
    }
}
