namespace SolvoTra.Properties
{
    /// <summary>
    /// Opciones de la aplicación que lee la versión 1 del modelo.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UsarCanal
        {
            get { return ((int)(this["UsarCanal"])); }
            set { this["UsarCanal"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int UsarMackieControl
        {
            get { return ((int)(this["UsarMackieControl"])); }
            set { this["UsarMackieControl"] = value; }
        }
    }
}
