namespace App.Midi
{
    /// <summary>
    /// A MIDI channel, zero-based (0 is channel 1, 15 is channel 16). ControlMIDI.Canal counts
    /// from 1, so callers subtract their offset before casting.
    /// </summary>
    public enum Channel
    {
    }
}
