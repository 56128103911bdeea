using System;
using NAudio.Midi;

namespace App.Midi
{
    /// <summary>
    /// One MIDI input port. Open and Close take and release the port; StartReceiving and
    /// StopReceiving start and stop the flow of messages. Every message is raised on the driver's
    /// thread, as one of the five events below.
    /// </summary>
    public class MidiInputPort
    {
        private const int SysExBufferSize = 1024;
        private const int SysExBufferCount = 16;

        private int deviceNumber;
        private MidiIn port;

        public event Action<ControlChangeMessage> ControlChangeReceived;
        public event Action<NoteOnOffMessage> NoteOnOffReceived;
        public event Action<ProgramChangeMessage> ProgramChangeReceived;
        public event Action<PitchBendMessage> PitchBendReceived;
        public event Action<SysExMessage> SysExReceived;

        public MidiInputPort(int deviceNumber)
        {
            this.deviceNumber = deviceNumber;
        }

        public bool IsOpen
        {
            get { return this.port != null; }
        }

        public void Open()
        {
            this.port = new MidiIn(this.deviceNumber);
            this.port.MessageReceived += this.OnMessageReceived;
            this.port.SysexMessageReceived += this.OnSysexMessageReceived;
        }

        /// <summary>
        /// Disposing the port also takes back the SysEx buffers before it is closed.
        /// </summary>
        public void Close()
        {
            this.port.Dispose();
            this.port = null;
        }

        /// <summary>
        /// The clock is not used: messages are raised as they arrive. SysEx messages are only
        /// received when handleSysEx is set, because the port needs buffers for them.
        /// </summary>
        public void StartReceiving(object clock, bool handleSysEx)
        {
            if (handleSysEx)
                this.port.CreateSysexBuffers(SysExBufferSize, SysExBufferCount);
            this.port.Start();
        }

        public void StopReceiving()
        {
            this.port.Stop();
        }

        private void OnMessageReceived(object sender, MidiInMessageEventArgs e)
        {
            this.HandleShortMessage(e.RawMessage);
        }

        private void OnSysexMessageReceived(object sender, MidiInSysexMessageEventArgs e)
        {
            this.HandleSysEx(e.SysexBytes);
        }

        /// <summary>
        /// A short message packs status, first and second data byte from the lowest byte up.
        /// Note off and note on become NoteOnOffMessage (a note off with velocity 0), pitch bend becomes
        /// PitchBendMessage with its 14-bit value; aftertouch, channel pressure and system messages are
        /// not raised.
        /// </summary>
        internal void HandleShortMessage(int message)
        {
            Channel channel = (Channel)(message & 0x0f);
            int data1 = (message >> 8) & 0x7f;
            int data2 = (message >> 16) & 0x7f;

            switch ((MidiCode)(message & 0xf0))
            {
                case MidiCode.NOTE_OFF:
                    if (this.NoteOnOffReceived != null)
                        this.NoteOnOffReceived(new NoteOnOffMessage(channel, data1, 0));
                    break;
                case MidiCode.NOTE_ON:
                    if (this.NoteOnOffReceived != null)
                        this.NoteOnOffReceived(new NoteOnOffMessage(channel, data1, data2));
                    break;
                case MidiCode.CONTROL_CHANGE:
                    if (this.ControlChangeReceived != null)
                        this.ControlChangeReceived(new ControlChangeMessage(channel, (MidiCode)data1, data2));
                    break;
                case MidiCode.PROGRAM_CHANGE:
                    if (this.ProgramChangeReceived != null)
                        this.ProgramChangeReceived(new ProgramChangeMessage(channel, data1));
                    break;
                case MidiCode.PITCH_BEND:
                    if (this.PitchBendReceived != null)
                        this.PitchBendReceived(new PitchBendMessage(channel, data1 | (data2 << 7)));
                    break;
            }
        }

        internal void HandleSysEx(byte[] data)
        {
            if (this.SysExReceived != null)
                this.SysExReceived(new SysExMessage(data));
        }
    }
}
