namespace App.Midi
{
    /// <summary>
    /// Packs channel messages the way the system's short-message call takes them: the status byte
    /// (message kind in the high nibble, channel in the low one) in the lowest byte, then the
    /// first and second data byte, each 7 bits.
    /// </summary>
    internal static class ShortMessage
    {
        private static uint Encode(MidiCode status, Channel channel, int data1, int data2)
        {
            return (uint)((int)status | ((int)channel & 0x0f) | ((data1 & 0x7f) << 8) | ((data2 & 0x7f) << 16));
        }

        /// <summary>
        /// Note on.
        /// </summary>
        internal static uint EncodeNoteOn(Channel channel, Pitch note, int velocity)
        {
            return Encode(MidiCode.NOTE_ON, channel, (int)note, velocity);
        }

        /// <summary>
        /// Note off.
        /// </summary>
        internal static uint EncodeNoteOff(Channel channel, Pitch note, int velocity)
        {
            return Encode(MidiCode.NOTE_OFF, channel, (int)note, velocity);
        }

        /// <summary>
        /// Control change.
        /// </summary>
        internal static uint EncodeControlChange(Channel channel, MidiCode control, int value)
        {
            return Encode(MidiCode.CONTROL_CHANGE, channel, (int)control, value);
        }

        /// <summary>
        /// Pitch bend: the 14-bit value goes out low 7 bits first.
        /// </summary>
        internal static uint EncodePitchBend(Channel channel, int value)
        {
            return Encode(MidiCode.PITCH_BEND, channel, value, value >> 7);
        }

        /// <summary>
        /// Channel pressure, which has one data byte.
        /// </summary>
        internal static uint EncodeChannelPressure(Channel channel, int value)
        {
            return Encode(MidiCode.CHANNEL_PRESSURE, channel, value, 0);
        }

        /// <summary>
        /// Program change, which has one data byte.
        /// </summary>
        internal static uint EncodeProgramChange(Channel channel, Instrument program)
        {
            return Encode(MidiCode.PROGRAM_CHANGE, channel, (int)program, 0);
        }
    }
}
