namespace Core.Modelo
{
    /// <summary>
    /// Tipo de comandos MIDI que recibe una acción.
    /// </summary>
    public enum TipoComandos
    {
        ComandoNota,
        ComandoAbsolutoPitchWheel,
        ComandoAbsolutoControlChange,
    }
}
