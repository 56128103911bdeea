namespace App.Midi
{
    /// <summary>
    /// Kind of the control a ContentHost holds.
    /// </summary>
    public enum TipoBoton
    {
        Continuo,
        Joystick,
        DirectionalJoystick
    }
}
