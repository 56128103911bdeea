namespace Core.Modelo
{
    /// <summary>
    /// Textos fijos del modelo.
    /// </summary>
    public static class Recursos
    {
        /// <summary>
        /// Etiquetas con las que la validación de una configuración nombra cada resultado; la
        /// interfaz las traduce.
        /// </summary>
        public static class Cadenas
        {
            public const string CONFIGURACION_TAG_ENVIO_INACTIVO = "CONFIGURACION_TAG_ENVIO_INACTIVO";
            public const string CONFIGURACION_TAG_ENVIO_ACTIVO_ASUMIENDO_CONTROLES = "CONFIGURACION_TAG_ENVIO_ACTIVO_ASUMIENDO_CONTROLES";
            public const string CONFIGURACION_TAG_ERROR_ES_INACTIVO_TIENE_CONTROLES = "CONFIGURACION_TAG_ERROR_ES_INACTIVO_TIENE_CONTROLES";
            public const string CONFIGURACION_TAG_DISPOSITIVO_SIN_CONTROLES = "CONFIGURACION_TAG_DISPOSITIVO_SIN_CONTROLES";
            public const string CONFIGURACION_TAG_NO_CONTROLES_QUE_ENVIAR = "CONFIGURACION_TAG_NO_CONTROLES_QUE_ENVIAR";
        }
    }
}
