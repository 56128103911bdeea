namespace App.Midi
{
    /// <summary>
    /// Claves con las que SettingsStore guarda sus valores en Config.xml.
    /// </summary>
    internal static class keys
    {
        public const string WCFServices_ip = "WCFServices_ip";
        public const string WCFServices_Port = "WCFServices_Port";
        public const string UltimaActualizacionConflictos = "UltimaActualizacionConflictos";
        public const string WCFPath_numReintentos = "WCFPath_numReintentos";
        public const string UsarWCFPath = "UsarWCFPath";
        public const string AgreedTerms = "AgreedTerms";
        public const string RemainingTicks = "RemainingTicks";
        public const string IsActivated = "IsActivated";
    }
}
