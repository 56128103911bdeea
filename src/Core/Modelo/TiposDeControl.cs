namespace Core.Modelo
{
    /// <summary>
    /// How a MIDI control moves: a general control (button or fader) or a circular one (endless
    /// encoder).
    /// </summary>
    public enum TiposDeControl
    {
        General,
        Circular,
    }
}
