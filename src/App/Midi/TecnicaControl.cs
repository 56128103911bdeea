namespace App.Midi
{
    /// <summary>
    /// How a mapping drives its control: the mapping that switches it on or the one that switches
    /// it off (InputMapIndex keeps one of each per device and channel).
    /// </summary>
    public enum TecnicaControl
    {
        EncenderControl,
        ApagarControl,
    }
}
