namespace App.Midi
{
    /// <summary>
    /// How a MIDI control moves: a general control (button or fader) or a circular one (endless
    /// encoder).
    /// </summary>
    internal enum TiposDeControl
    {
        General,
        Circular,
    }
}
