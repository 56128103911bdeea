namespace App.Midi
{
    /// <summary>
    /// A MIDI program number, 0 to 127, as carried by a program change message.
    /// </summary>
    public enum Instrument
    {
    }
}
