using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Kind of MIDI input an action takes, under the names the mapping helpers use: the action's
    /// TipoComandos (a pitch-bend value, a control-change value, or the velocity of a note).
    /// </summary>
    internal static class TipoEntradaETipo
    {
        internal const TipoComandos PitchBend = TipoComandos.ComandoAbsolutoPitchWheel;
        internal const TipoComandos CC = TipoComandos.ComandoAbsolutoControlChange;
        internal const TipoComandos Velocity = TipoComandos.ComandoNota;
    }
}
