namespace App.Midi
{
    /// <summary>
    /// Bounds of the MIDI message codes that ErrorMessages validates: the channel message status
    /// bytes run from NOTE_OFF to PITCH_BEND, and USER_DEFINED is the first code above them.
    /// </summary>
    public static class MessageValues
    {
        public const ErrorCode MIN_MESSAGE_VALUES = ErrorCode.NOTE_OFF;

        public const ErrorCode MAX_MESSAGE_VALUES = ErrorCode.PITCH_BEND;

        public const int USER_DEFINED = (int)ErrorCode.MIDI_OUT;
    }
}
