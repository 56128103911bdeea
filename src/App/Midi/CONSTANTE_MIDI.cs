namespace System
{
    /// <summary>
    /// Range of a MIDI data value.
    /// </summary>
    public static class CONSTANTE_MIDI
    {
        public const int VALOR_MINIMO = 0;
        public const int VALOR_MAXIMO = 127;
    }
}
