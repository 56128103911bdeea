namespace App.Midi
{
    /// <summary>
    /// Kind of an action in the catalogue. PitchBend marks an action whose OSC control gets the
    /// 14-bit range.
    /// </summary>
    public enum TipoAccion : int
    {
        Global = 0,
        MEV = 1,
        Pulso = 2,
        Shortcut = 3,
        PitchBend = 4,
    }
}
