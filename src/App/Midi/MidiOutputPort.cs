/*
 * Wraps each MIDI output device reported by the native layer as a port object that can be opened,
 * reset, closed and sent short or system-exclusive messages. Ports are built lazily into a static
 * cached array under a static lock, one per device index, and handed out as read-only views. Each
 * public instance member locks on the port itself, so operations on one port run one at a time,
 * and every send first checks that the port is open. Native result codes pass through CheckResult,
 * which turns any failure into a MessageException.
 */
using System;
using System.Text;
using System.Resources;
using System.Runtime.InteropServices;
using System.Collections.ObjectModel;
namespace App.Midi
{
    public class MidiOutputPort : NamedItem
    {
        /// <summary>
        /// Device index passed to the native open call; it is also this port's slot in the cached
        /// array.
        /// </summary>
        private nuint index;
        private Native.MIDIOUTCAPS info;
        /// <summary>
        /// Read by EnsureOpen and EnsureClosed; it changes only after a native open or close
        /// succeeds, because CheckResult throws first.
        /// </summary>
        private bool isOpen;
        /// <summary>
        /// Filled by Open and passed to every later native call on this port.
        /// </summary>
        private Native.HMIDIOUT handle;
        private MidiOutputPort(nuint index, Native.MIDIOUTCAPS info) : base(info.Name)
        {
            this.index = index;
            this.info = info;
            isOpen = ConstantTable.Get(18176) != 0;
        }

        private static object syncRoot = new object();
        private static MidiOutputPort[] instances = null;
        /// <summary>
        /// The next read of Instances enumerates devices again and builds new port objects, so
        /// ports taken earlier, including open ones, are not in the new collection.
        /// </summary>
        public static void ClearCache()
        {
            lock (syncRoot)
            {
                instances = null;
            }
        }

        /// <summary>
        /// Each read wraps the same cached array in a new read-only view; the array is built on the
        /// first read, or on the first read after ClearCache.
        /// </summary>
        public static System.Collections.ObjectModel.ReadOnlyCollection<MidiOutputPort> Instances
        {
            get
            {
                lock (syncRoot)
                {
                    if (instances == null)
                    {
                        instances = LoadInstances();
                    }
                    return new ReadOnlyCollection<MidiOutputPort>(instances);
                }
            }

        }

        public bool IsOpen
        {
            get
            {
                lock (this)
                {
                    return isOpen;
                }
            }

        }

        /// <summary>
        /// Throws InvalidOperationException if the port is already open, so a second Open cannot
        /// overwrite a live handle.
        /// </summary>
        public void Open()
        {
            lock (this)
            {
                EnsureClosed();
                CheckResult(Native.OpenOutput(out handle, index, null, (nuint)ConstantTable.Get(18092)));
                isOpen = ConstantTable.Get(18096) != 0;
            }
        }

        public void Close()
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.CloseOutput(handle));
                // If the close call fails, CheckResult throws before this line, so the port stays
                // marked open and Close can be tried again.
                isOpen = ConstantTable.Get(18104) != 0;
            }
        }

        public void Reset()
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.ResetOutput(handle));
            }
        }

        /// <summary>
        /// ShortMessage packs the channel, pitch and velocity into one short message; the other
        /// short-message sends differ only in the encoder used.
        /// </summary>
        public void SendNoteOn(Channel channel, Pitch note, int velocity)
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodeNoteOn(channel, note, velocity)));
            }
        }

        public void SendNoteOff(Channel channel, Pitch note, int velocity)
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodeNoteOff(channel, note, velocity)));
            }
        }

        /// <summary>
        /// Sends a note on for a General MIDI percussion sound, on the fixed percussion channel.
        /// </summary>
        public void SendPercussion(Percussion percussion, int velocity)
        {
            lock (this)
            {
                EnsureOpen();
                // The percussion value is cast straight to a Pitch, so its numeric value becomes
                // the note number.
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodeNoteOn((Channel)ConstantTable.Get(18124), (Pitch)percussion, velocity)));
            }
        }

        public void SendControlChange(Channel channel, MidiCode control, int value)
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodeControlChange(channel, control, value)));
            }
        }

        public void SendPitchBend(Channel channel, int value)
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodePitchBend(channel, value)));
            }
        }

        public void SendProgramChange(Channel channel, Instrument instrument)
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodeProgramChange(channel, instrument)));
            }
        }

        /// <summary>
        /// A null array fails with NullReferenceException after the open check, before anything is
        /// allocated.
        /// </summary>
        public void SendSysEx(byte[] data)
        {
            lock (this)
            {
                EnsureOpen();
                nint buffer = default(nint);
                uint headerSize = (uint)Marshal.SizeOf(Type.GetTypeFromHandle(typeof(Native.MIDIHDR).TypeHandle));
                Native.MIDIHDR header;
                header = default(Native.MIDIHDR);
                // Allocated before the header block, so each later failure path must free this one
                // too.
                header.Data = Marshal.AllocHGlobal(data.Length);
                for (int i = ConstantTable.Get(18144); i < data.Length; i += ConstantTable.Get(18148))
                {
                    Marshal.WriteByte(header.Data, i, data[i]);
                }
                header.BufferLength = data.Length;
                header.BytesRecorded = data.Length;
                header.Flags = ConstantTable.Get(18152);
                try
                {
                    buffer = Marshal.AllocHGlobal(Marshal.SizeOf(Type.GetTypeFromHandle(typeof(Native.MIDIHDR).TypeHandle)));
                }
                catch (Exception)
                {
                    Marshal.FreeHGlobal(header.Data);
                    throw;
                }
                try
                {
                    // The native calls see only this marshalled copy in buffer, not the managed
                    // header.
                    Marshal.StructureToPtr(header, buffer, ConstantTable.Get(18156) != 0);
                }
                catch (Exception)
                {
                    Marshal.FreeHGlobal(header.Data);
                    Marshal.FreeHGlobal(buffer);
                    throw;
                }
                // If preparing fails, sending and unpreparing are skipped and this code is the one
                // thrown.
                Native.ResultCode result = Native.PrepareHeader(handle, buffer, headerSize);
                if (result == Native.ResultCode.NoError)
                {
                    result = Native.SendLongMessage(handle, buffer, headerSize);
                    // A prepared header is unprepared after a failed send too. While the port is
                    // still playing the message it holds both blocks, so the unprepare waits.
                    Native.ResultCode unprepared;
                    while ((unprepared = Native.UnprepareHeader(handle, buffer, headerSize)) == Native.ResultCode.StillPlaying)
                    {
                        System.Threading.Thread.Sleep(1);
                    }
                    // A failed send with a successful unprepare still throws the send error; an
                    // unprepare failure is reported only after a successful send.
                    if (result == Native.ResultCode.NoError)
                    {
                        result = unprepared;
                    }
                }
                // Both unmanaged blocks are released before a failure of any of the three native
                // calls is thrown.
                Marshal.FreeHGlobal(header.Data);
                Marshal.FreeHGlobal(buffer);
                CheckResult(result);
            }
        }

        public void SendChannelPressure(Channel channel, int value)
        {
            lock (this)
            {
                EnsureOpen();
                CheckResult(Native.SendShortMessage(handle, ShortMessage.EncodeChannelPressure(channel, value)));
            }
        }

        /// <summary>
        /// Does nothing for NoError; otherwise asks the native layer for the error's text and
        /// throws it.
        /// </summary>
        private static void CheckResult(Native.ResultCode result)
        {
            if (result != Native.ResultCode.NoError)
            {
                StringBuilder text = new StringBuilder(ConstantTable.Get(18164));
                result = Native.GetErrorText(result, text);
                if (result != Native.ResultCode.NoError)
                {
                    // When the text lookup itself fails, a fixed message from the string table is
                    // thrown instead of the unfilled buffer.
                    throw new MessageException(StringTable.Get(90756));
                }
                throw new MessageException(text.ToString());
            }
        }

        private void EnsureOpen()
        {
            if (!isOpen)
            {
                throw new InvalidOperationException(StringTable.Get(94778));
            }
        }

        private void EnsureClosed()
        {
            if (isOpen)
            {
                throw new InvalidOperationException(StringTable.Get(94809));
            }
        }

        /// <summary>
        /// Builds one port per index below GetDeviceCount; with no devices the array is empty, and
        /// Instances still caches it.
        /// </summary>
        private static MidiOutputPort[] LoadInstances()
        {
            uint count = Native.GetDeviceCount();
            MidiOutputPort[] result = new MidiOutputPort[count];
            for (uint i = (uint)ConstantTable.Get(18168); i < count; i += (uint)ConstantTable.Get(18172))
            {
                Native.MIDIOUTCAPS caps;
                caps = default(Native.MIDIOUTCAPS);
                Native.GetDeviceCaps(i, out caps);
                // The loop index serves as both the array slot and the device index the port later
                // opens.
                result[i] = new MidiOutputPort(i, caps);
            }
            return result;
        }
    }
}
