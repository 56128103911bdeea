namespace Core
{
    /// <summary>
    /// Outcome kind of validating an action mapping (Configuracion.ValidateAction and its overrides).
    /// </summary>
    public enum TipoResultadosProceso
    {
        procesado,
        valorIncoherente
    }
}
