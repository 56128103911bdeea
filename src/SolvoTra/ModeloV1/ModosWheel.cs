namespace SolvoTra.ModeloV1
{
    /// <summary>
    /// Para los mensajes de tipo PitchWheele cuando (por defecto) usamos una Wheel / Rueda
    /// </summary>
    public enum ModosWheel
    {
        /// <summary>
        /// Encoder is 0 and Knob_Fader is 1 implicitly. Appending keeps existing values stable.
        /// </summary>
        Encoder,
        Knob_Fader,
    }
}
