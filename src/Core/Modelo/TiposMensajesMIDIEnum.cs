namespace Core.Modelo
{
    /// <summary>
    /// Para indicar los tipos de mensajes MIDI que podemos tener
    /// </summary>
    public enum TiposMensajesMIDIEnum
    {
        /// <summary>
        /// Implicit values 0, 1 and 2 match the explicit values in TiposMensajesMIDI. Keep both
        /// lists in the same order.
        /// </summary>
        ControlChange,
        NoteOnOff,
        PitchBend,
        NoteOff,
    }
}
