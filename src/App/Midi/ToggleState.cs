namespace App.Midi
{
    /// <summary>
    /// Off is zero, so a default or uninitialized ToggleState reads as Off.
    /// </summary>
    internal enum ToggleState : int
    {
        Off = 0,
        On = 1,
        Auto = 2,
    }
}
