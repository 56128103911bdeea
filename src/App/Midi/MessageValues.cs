namespace App.Midi
{
    /// <summary>
    /// Bounds of the MIDI message codes that MidiCodeExtensions validates: the channel message status
    /// bytes run from NOTE_OFF to PITCH_BEND, and USER_DEFINED is the first code above them.
    /// </summary>
    public static class MessageValues
    {
        public const MidiCode MIN_MESSAGE_VALUES = MidiCode.NOTE_OFF;

        public const MidiCode MAX_MESSAGE_VALUES = MidiCode.PITCH_BEND;

        public const int USER_DEFINED = (int)MidiCode.MIDI_OUT;
    }
}
