namespace App.Midi
{
    /// <summary>
    /// Kind of MIDI input an action takes: a pitch-bend value, a control-change value, or the
    /// velocity of a note.
    /// </summary>
    internal enum TipoEntradaETipo
    {
        PitchBend,
        CC,
        Velocity,
    }
}
