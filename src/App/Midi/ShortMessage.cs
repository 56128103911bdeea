namespace App.Midi
{
    /// <summary>
    /// Packs channel messages the way the system's short-message call takes them: the status byte
    /// (message kind in the high nibble, channel in the low one) in the lowest byte, then the
    /// first and second data byte, each 7 bits.
    /// </summary>
    internal static class ShortMessage
    {
        private static uint Encode(ErrorCode status, Stage stage, int data1, int data2)
        {
            return (uint)((int)status | ((int)stage & 0x0f) | ((data1 & 0x7f) << 8) | ((data2 & 0x7f) << 16));
        }

        /// <summary>
        /// Note on.
        /// </summary>
        internal static uint EncodeConnect(Stage stage, ControlValue note, int velocity)
        {
            return Encode(ErrorCode.NOTE_ON, stage, (int)note, velocity);
        }

        /// <summary>
        /// Note off.
        /// </summary>
        internal static uint EncodeConnectWithOffset(Stage stage, ControlValue note, int velocity)
        {
            return Encode(ErrorCode.NOTE_OFF, stage, (int)note, velocity);
        }

        /// <summary>
        /// Control change.
        /// </summary>
        internal static uint EncodeSubmit(Stage stage, ErrorCode control, int value)
        {
            return Encode(ErrorCode.CONTROL_CHANGE, stage, (int)control, value);
        }

        /// <summary>
        /// Pitch bend: the 14-bit value goes out low 7 bits first.
        /// </summary>
        internal static uint EncodeFill(Stage stage, int value)
        {
            return Encode(ErrorCode.PITCH_BEND, stage, value, value >> 7);
        }

        /// <summary>
        /// Channel pressure, which has one data byte.
        /// </summary>
        internal static uint EncodeSkip(Stage stage, int value)
        {
            return Encode(ErrorCode.CHANNEL_PRESSURE, stage, value, 0);
        }

        /// <summary>
        /// Program change, which has one data byte.
        /// </summary>
        internal static uint EncodeBind(Stage stage, BindValue program)
        {
            return Encode(ErrorCode.PROGRAM_CHANGE, stage, (int)program, 0);
        }
    }
}
