using System.Runtime.InteropServices;
using System.Text;

namespace App.Midi
{
    /// <summary>
    /// The Windows multimedia (winmm) MIDI output calls that MidiOutputPort makes, with the records
    /// they exchange. Every call returns the system's result code; MidiOutputPort turns a failure
    /// into an exception.
    /// </summary>
    public static class Native
    {
        private const uint CallbackNull = 0x00000000;
        private const uint CallbackFunction = 0x00030000;

        public enum ResultCode : uint
        {
            NoError = 0,
            StillPlaying = 65,
        }

        /// <summary>
        /// An open output port, as the system identifies it.
        /// </summary>
        public struct HMIDIOUT
        {
            public nint Value;
        }

        /// <summary>
        /// The capabilities the system reports for an output port (MIDIOUTCAPS); Name is the port
        /// name the device lists show.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct MIDIOUTCAPS
        {
            public ushort ManufacturerId;
            public ushort ProductId;
            public uint DriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string Name;
            public ushort Technology;
            public ushort Voices;
            public ushort Notes;
            public ushort ChannelMask;
            public uint Support;
        }

        /// <summary>
        /// The header of a long (SysEx) message (MIDIHDR): Data points to the bytes to send.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MIDIHDR
        {
            public nint Data;
            public int BufferLength;
            public int BytesRecorded;
            public nint User;
            public int Flags;
            public nint Next;
            public nint Reserved;
            public int Offset;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public nint[] ReservedWords;
        }

        /// <summary>
        /// Called by the system for an output port opened with a callback.
        /// </summary>
        public delegate void OutputCallback(HMIDIOUT handle, uint message, nuint instance, nuint param1, nuint param2);

        [DllImport("winmm.dll", EntryPoint = "midiOutGetNumDevs")]
        public static extern uint GetDeviceCount();

        [DllImport("winmm.dll", EntryPoint = "midiOutGetDevCapsW", CharSet = CharSet.Unicode)]
        private static extern ResultCode GetDeviceCaps(nuint deviceId, out MIDIOUTCAPS caps, uint capsSize);

        public static ResultCode GetDeviceCaps(nuint deviceId, out MIDIOUTCAPS caps)
        {
            return GetDeviceCaps(deviceId, out caps, (uint)Marshal.SizeOf(typeof(MIDIOUTCAPS)));
        }

        [DllImport("winmm.dll", EntryPoint = "midiOutOpen")]
        private static extern ResultCode OpenOutput(out HMIDIOUT handle, nuint deviceId, OutputCallback callback, nuint instance, uint flags);

        /// <summary>
        /// Without a callback the port is opened with no notification.
        /// </summary>
        public static ResultCode OpenOutput(out HMIDIOUT handle, nuint deviceId, OutputCallback callback, nuint instance)
        {
            return OpenOutput(out handle, deviceId, callback, instance, callback == null ? CallbackNull : CallbackFunction);
        }

        [DllImport("winmm.dll", EntryPoint = "midiOutClose")]
        public static extern ResultCode CloseOutput(HMIDIOUT handle);

        [DllImport("winmm.dll", EntryPoint = "midiOutReset")]
        public static extern ResultCode ResetOutput(HMIDIOUT handle);

        [DllImport("winmm.dll", EntryPoint = "midiOutShortMsg")]
        public static extern ResultCode SendShortMessage(HMIDIOUT handle, uint message);

        [DllImport("winmm.dll", EntryPoint = "midiOutPrepareHeader")]
        public static extern ResultCode PrepareHeader(HMIDIOUT handle, nint header, uint headerSize);

        [DllImport("winmm.dll", EntryPoint = "midiOutLongMsg")]
        public static extern ResultCode SendLongMessage(HMIDIOUT handle, nint header, uint headerSize);

        [DllImport("winmm.dll", EntryPoint = "midiOutUnprepareHeader")]
        public static extern ResultCode UnprepareHeader(HMIDIOUT handle, nint header, uint headerSize);

        [DllImport("winmm.dll", EntryPoint = "midiOutGetErrorTextW", CharSet = CharSet.Unicode)]
        private static extern ResultCode GetErrorText(ResultCode result, StringBuilder text, uint textLength);

        /// <summary>
        /// Fills text with the system's description of result, up to the builder's capacity.
        /// </summary>
        public static ResultCode GetErrorText(ResultCode result, StringBuilder text)
        {
            return GetErrorText(result, text, (uint)text.Capacity);
        }
    }
}
