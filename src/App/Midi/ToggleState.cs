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
        // States of the local licence. Valid shares zero with Off: the licence window reads a
        // zero state as a loaded licence.
        Valid = 0,
        NotActivated = 3,
        Corrupt = 4,
        Mismatch = 5,
        TrialExpired = 6,
        Expired = 7,
        NewerEdition = 8,
        Error = 9,
    }
}
