namespace App.Midi
{
    public static class CONSTANTE
    {
        /// <summary>
        /// Settings keys and fixed MIDI values of the reference point controls of ControlPanel.
        /// </summary>
        public static class CONTROLES
        {
            public const string CAMBIO_PUNTO_DE_REFERENCIA = "CAMBIO_PUNTO_DE_REFERENCIA";
            public const string TALKBACK_PUNTO_DE_REFERENCIA = "TALKBACK_PUNTO_DE_REFERENCIA";
            public const int VALOR_CAMBIO = System.CONSTANTE_MIDI.VALOR_MAXIMO;
            public const int VALOR_TALKBACK = System.CONSTANTE_MIDI.VALOR_MINIMO;
        }
    }
}
