namespace App.Midi
{
    /// <summary>
    /// View modes of the configuration editor. ConfigurationEditorWindowBase switches between the four MODO_
    /// values; ModeChecker counts only CC and BD as selectable modes.
    /// </summary>
    public enum EditorMode
    {
        MODO_NINGUNO,
        MODO_REPRODUCCION,
        MODO_MONITORIZACION,
        MODO_DISENIO,
        CC,
        BD,
    }
}
