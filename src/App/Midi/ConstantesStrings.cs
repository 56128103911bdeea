namespace App.Midi
{
    /// <summary>
    /// Names of the activation window's texts, looked up with Translator.GetString, and the two
    /// lines the licensing server answers when the machine has no board serial number.
    /// </summary>
    internal static class ConstantesStrings
    {
        internal const string TextoVentanaLicencia = "TextoVentanaLicencia";
        internal const string labelHasta = "labelHasta";
        internal const string labelIntroduzcaCodigo = "labelIntroduzcaCodigo";
        internal const string btnActivar = "btnActivar";
        internal const string btnCancelar = "btnCancelar";
        internal const string errorCodigoInvalido = "errorCodigoInvalido";
        internal const string errorCodigoNoCoincide = "errorCodigoNoCoincide";
        internal const string MessageContratandoServidor = "MessageContratandoServidor";
        internal const string errorContratarInexistente = "errorContratarInexistente";
        internal const string errorActivar = "errorActivar";
        internal const string errorActivarServidorExterno = "errorActivarServidorExterno";
        internal const string errorLicenciaCaducada = "errorLicenciaCaducada";
        internal const string errorActivacionServidorContrata = "errorActivacionServidorContrata";
        internal const string NoPlacaSerial = "NoPlacaSerial";
        internal const string PaginaWebWindowsXP = "PaginaWebWindowsXP";
    }
}
