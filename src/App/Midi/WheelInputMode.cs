namespace App.Midi
{
    /// <summary>
    /// How a mapped input drives the wheel: as buttons or as a continuous control.
    /// </summary>
    public enum WheelInputMode
    {
        Botones,
        Continuo
    }
}
