namespace App.Midi
{
    /// <summary>
    /// A mapping control for a button of a device.
    /// </summary>
    public class ButtonControl : ControlBase
    {
    }
}
