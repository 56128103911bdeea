using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace App.Midi
{
    public class MackieControlDriver : MidiParameterControl, IMidiBindingSource, IMotorFaderFeedback
    {
        public static int MaxPages;
        public static int PageSize;
        public static int LastPageIndex;
        public static int RetryLimit;
        public static int DisplayCount;

        private static Dictionary<char, byte> segmentMap;

        private Dictionary<Channel, PendingFaderValue> pendingFaderValues;
        private Timer faderTimer;
        private Dictionary<Channel, bool> controlStates;
        private Dictionary<Channel, bool> heldChannels;
        private Dictionary<Channel, int> lastValues;
        private object faderLock = new object();
        private byte[] sysExHeader;
        private Timer textTimer;
        private string lcdText;
        private bool lcdChanged;
        private string timecodeText;
        private bool timecodeChanged;
        private string assignmentText;
        private bool assignmentChanged;
        private Timer meterTimer;
        private Dictionary<Channel, float?> channelLevels;
        private Dictionary<Channel, bool> overloadStates;
        private object levelLock = new object();

        public MackieControlDriver(Core.Modelo.ControladorMIDI midiController) : base(midiController)
        {
            byte[] header = new byte[ConstantTable.GetInt(22100)];
            header[ConstantTable.GetInt(22104)] = (byte)ConstantTable.GetInt(22108);
            sysExHeader = header;
        }

        static MackieControlDriver()
        {
            Dictionary<char, byte> map = new Dictionary<char, byte>();
            for (int key = 22112; key <= 22616; key += 8)
            {
                map.Add((char)ConstantTable.GetInt(key), (byte)ConstantTable.GetInt(key + 4));
            }
            segmentMap = map;
        }

        /// <summary>
        /// A copy taken under faderLock, because the fader timer and the pitch bend input change the
        /// states on their own threads.
        /// </summary>
        public Dictionary<Channel, bool> ControlStates
        {
            get
            {
                lock (faderLock)
                {
                    return new Dictionary<Channel, bool>(controlStates);
                }
            }
        }

        private string LcdText
        {
            set
            {
                lcdText = value;
                lcdChanged = ConstantTable.GetInt(21564) != 0;
            }
        }

        private string TimecodeText
        {
            set
            {
                timecodeText = value;
                timecodeChanged = ConstantTable.GetInt(21568) != 0;
            }
        }

        private string AssignmentText
        {
            set
            {
                assignmentText = value;
                assignmentChanged = ConstantTable.GetInt(21572) != 0;
            }
        }

        public Core.Modelo.ControlMIDI BuildControl(Channel channel)
        {
            Core.Modelo.ControlMIDI control = new Core.Modelo.ControlMIDI();

            control.IdDispositivo = Label;
            control.TipoMensajeMIDI = (Core.Modelo.TiposMensajesMIDIEnum)ConstantTable.GetInt(21576);
            control.Canal = (int)channel + ConstantTable.GetInt(21580);

            return control;
        }

        public override bool Initialize()
        {
            bool result = base.Initialize();

            pendingFaderValues = new Dictionary<Channel, PendingFaderValue>();

            int period = ConstantTable.GetInt(21584);
            // The fader timer's period is raised to the profile's FaderTimerPeriod when one is set, so the
            // period is never shorter than the table's default.
            ControllerProfile profile = ControllerProfile.FindProfile(MidiController.Modelo);
            if (profile.FaderTimerPeriod.HasValue)
            {
                period = Math.Max(period, profile.FaderTimerPeriod.Value);
            }

            faderTimer = new Timer(new TimerCallback(FaderTimerTick), null, ConstantTable.GetInt(21588), period);

            LcdText = new string((char)ConstantTable.GetInt(21592), ConstantTable.GetInt(21596));
            AssignmentText = StringTable.GetString(98960);
            TimecodeText = StringTable.GetString(98965);

            // The text timer is created only when at least one display exists; Stop checks for
            // null before disposing it.
            if (MidiController.LCDs || (MidiController.AssignmentDisplay || MidiController.TimecodeDisplay))
            {
                textTimer = new Timer(new TimerCallback(TextTimerTick), null, ConstantTable.GetInt(21600), ConstantTable.GetInt(21604));
            }

            controlStates = new Dictionary<Channel, bool>();
            heldChannels = new Dictionary<Channel, bool>();
            lastValues = new Dictionary<Channel, int>();
            channelLevels = new Dictionary<Channel, float?>();

            // Every channel in the metered range gets a null level up front, so SetChannelLevel can
            // index channelLevels directly without checking for the key.
            for (Channel channel = (Channel)ConstantTable.GetInt(21608); (int)channel <= ConstantTable.GetInt(21616); channel = (Channel)((int)channel + ConstantTable.GetInt(21612)))
            {
                channelLevels[channel] = null;
            }

            overloadStates = new Dictionary<Channel, bool>();

            if (Controller.Meters)
            {
                meterTimer = new Timer(new TimerCallback(MeterTimerTick), null, ConstantTable.GetInt(21620), ConstantTable.GetInt(21624));
            }

            return result;
        }

        public override void Stop()
        {
            // The displays are reset and sent before base.Stop runs, so the blank text goes out
            // while the transmitter is still in use.
            if (MidiController.LCDs)
            {
                ResetLcdText(ConstantTable.GetInt(21628) != 0);
                SendLcdText(lcdText);
            }

            if (MidiController.AssignmentDisplay)
            {
                AssignmentText = StringTable.GetString(98960);
                SendAssignmentText(assignmentText);
            }

            if (MidiController.TimecodeDisplay)
            {
                TimecodeText = StringTable.GetString(98965);
                SendTimecodeText(timecodeText);
            }

            base.Stop();

            // Each timer is disposed and set to null so that calling Stop twice does nothing more.
            if (faderTimer != null)
            {
                faderTimer.Dispose();
                faderTimer = null;
            }

            if (textTimer != null)
            {
                textTimer.Dispose();
                textTimer = null;
            }

            if (meterTimer != null)
            {
                meterTimer.Dispose();
                meterTimer = null;
            }
        }

        private bool IsNoteControlled(MidiMessage message)
        {
            int number = message.Number;

            if ((int)message.Channel == 0)
            {
                if (number >= ConstantTable.GetInt(21632))
                {
                    return (number > ConstantTable.GetInt(21636) ? 1 : 0) == ConstantTable.GetInt(21640);
                }
            }

            return ConstantTable.GetInt(21644) != 0;
        }

        private Channel ToChannel(Pitch value)
        {
            return (Channel)(ConstantTable.GetInt(21648) + ((int)value - ConstantTable.GetInt(21652)));
        }

        protected override void SendValue(MidiMessage message, int value)
        {
            if (!IsNoteControlled(message))
            {
                base.SendValue(message, value);
            }
        }

        private void FaderTimerTick(object state)
        {
            try
            {
                if (isActive)
                {
                    long now = Environment.TickCount;

                    // Pending fader values and held channels are read and written under faderLock, so this
                    // tick and OnPitchBendReceived never interleave on the same dictionaries.
                    lock (faderLock)
                    {
                        // The values are copied with ToList because entries are removed inside the
                        // loop, and removing from a dictionary while enumerating its live values
                        // would throw.
                        foreach (PendingFaderValue pending in pendingFaderValues.Values.ToList())
                        {
                            bool held;
                            // A channel found in heldChannels with true is skipped and keeps its
                            // pending value until it is released; a channel missing from the
                            // dictionary is treated as not held.
                            if (heldChannels.TryGetValue(pending.Channel, out held))
                            {
                                if (held)
                                {
                                    continue;
                                }
                            }

                            // Timestamps come from Environment.TickCount, which is an int in
                            // milliseconds, so a delay is measured by subtracting two TickCount
                            // readings; the difference is taken as an int, so it stays right when
                            // the counter wraps.
                            if (unchecked((int)(now - pending.Timestamp)) > ConstantTable.GetInt(21660))
                            {
                                // The stored value is sent again with the force flag from the
                                // table, then the pending value is dropped and the channel's control state is
                                // reset; this is how a touched control is released after the
                                // delay.
                                SendFaderValue(pending.Channel, pending.Value, ConstantTable.GetInt(21664) != 0);
                                pendingFaderValues.Remove(pending.Channel);
                                controlStates[pending.Channel] = ConstantTable.GetInt(21668) != 0;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // en los eventos se pueden producir exceptions y todo el programa se cierra, por eso capturo todos los exceptions para asegurarme que no se produzca este error inesperado
            }
        }

        protected override void OnPitchBendReceived(PitchBendMessage message)
        {
            lock (faderLock)
            {
                // A new value for the same channel replaces the old one and restarts its delay,
                // because PendingFaderValue stamps the current TickCount.
                pendingFaderValues[message.Channel] = new PendingFaderValue(message.Channel, message.Value);

                if (Controller.FadersMotorizados)
                {
                    controlStates[message.Channel] = ConstantTable.GetInt(21676) != 0;
                }

                // lastValues is updated here so that Fill can later compare against what the
                // surface last reported and skip sending the same value back.
                lastValues[message.Channel] = message.Value;
            }

            // The base handler runs outside faderLock, so whatever it does cannot hold up the fader
            // timer.
            base.OnPitchBendReceived(message);
        }

        public override void RegisterBinding(Core.Modelo.ControlMIDI control, bool connect, bool store = true)
        {
            if (Transmitter != null)
            {
                if ((int)control.TipoMensajeMIDI == ConstantTable.GetInt(21680))
                {
                    if (control.Shift == CurrentNumber)
                    {
                        if (connect)
                        {
                            // Both branches convert the one-based channel the same way and differ
                            // only in the last argument passed to SendNoteOn.
                            int channel = (control.Canal - ConstantTable.GetInt(21684)).Value;
                            Transmitter.SendNoteOn((Channel)channel, (Pitch)control.Direccion.Value, ConstantTable.GetInt(21688));
                        }
                        else
                        {
                            int channel = (control.Canal - ConstantTable.GetInt(21692)).Value;
                            Transmitter.SendNoteOn((Channel)channel, (Pitch)control.Direccion.Value, ConstantTable.GetInt(21696));
                        }
                    }

                    if (store)
                    {
                        // A control with no number is filed under a default key from the table;
                        // entries are keyed by Describe, so the same control registered again
                        // overwrites its earlier entry.
                        Bindings[control.Shift ?? ConstantTable.GetInt(21700)][control.Describe()] = new BindingEntry(control, connect);
                    }
                }
            }
        }

        public override void OnBound(Core.Modelo.ControlMIDI control)
        {
            if (Transmitter != null)
            {
                // The control value is shifted by two table constants into an MidiCode before it
                // is submitted.
                int code = control.Direccion.Value - ConstantTable.GetInt(21704) + ConstantTable.GetInt(21708);
                int channel = (control.Canal - ConstantTable.GetInt(21712)).Value;

                Transmitter.SendControlChange((Channel)channel, (MidiCode)code, ConstantTable.GetInt(21716));
            }
        }

        public bool TrySendFaderValue(Core.Modelo.ControlMIDI control, int value)
        {
            // The one-based Canal is turned into a zero-based channel by subtracting a table offset; a null
            // Canal throws at .Value.
            Channel channel = (Channel)(control.Canal - ConstantTable.GetInt(21772)).Value;
            bool active;

            // The states and last values are read and written under faderLock, as the fader timer
            // and the pitch bend input do on their own threads.
            lock (faderLock)
            {
                // TryGetValue leaves active false for a channel with no entry, so an unknown channel
                // counts as inactive and its value is sent.
                controlStates.TryGetValue(channel, out active);

                if (!active)
                {
                    SendFaderValue(channel, value, ConstantTable.GetInt(21776) != 0);
                    return ConstantTable.GetInt(21780) != 0;
                }
            }

            return ConstantTable.GetInt(21784) != 0;
        }

        public void RegisterControl(Core.Modelo.ControlMIDI control)
        {
            TrySendFaderValue(control, ConstantTable.GetInt(21788));
        }

        /// <summary>
        /// Each fader's control is registered, which sends the fader its starting position unless
        /// it is being touched.
        /// </summary>
        public void SetFeedbackMappings(Dictionary<Channel, Core.Modelo.ControlMIDI> mappings)
        {
            foreach (Core.Modelo.ControlMIDI control in mappings.Values)
            {
                RegisterControl(control);
            }
        }

        private void SendFaderValue(Channel channel, int value, bool force = false)
        {
            if (Transmitter != null)
            {
                if (Controller.FadersMotorizados)
                {
                    // A value is sent only when forced, when the channel has never been sent, or
                    // when it differs from the last value recorded for that channel; this is the
                    // rule that forwards values only when they change.
                    if (force || (!lastValues.ContainsKey(channel) || lastValues[channel] != value))
                    {
                        lastValues[channel] = value;
                        Transmitter.SendPitchBend(channel, value);
                    }
                }
            }
        }

        /// <summary>
        /// When no channel is given, the output port's channel is used as the id or position byte.
        /// </summary>
        private byte[] BuildSysEx(byte[] payload, byte? channel = default(byte?))
        {
            List<byte> lst = new List<byte>();

            // aviso de mensaje SysEx
            lst.Add((byte)ConstantTable.GetInt(21792));
            // encabezado
            lst.AddRange(sysExHeader);
            // idCanal o Posición
            lst.Add(channel.GetValueOrDefault(MidiProfile.Channel));
            // programaciónMIDI
            lst.AddRange(payload);
            // aviso de fin de mensaje SysEx
            lst.Add((byte)ConstantTable.GetInt(21796));

            return lst.ToArray();
        }

        public void SetLcdText(Channel channel, DisplayRow row, string text, bool pending = false)
        {
            if (MidiController.LCDs)
            {
                if ((int)channel <= ConstantTable.GetInt(21800))
                {
                    if (text.Length > ConstantTable.GetInt(21804))
                    {
                        text = text.Substring(ConstantTable.GetInt(21808), ConstantTable.GetInt(21812));
                    }

                    // Text is cut down to a fixed length and then padded, so every cell has the
                    // same width and the Remove and Insert below keep lcdText the same length.
                    text = text.PadRight(ConstantTable.GetInt(21816), (char)ConstantTable.GetInt(21820));

                    // The offset is computed from the channel and the display row, so each channel has
                    // two cells, one per DisplayRow.
                    int offset = (int)channel * ConstantTable.GetInt(21824) + (int)row * ConstantTable.GetInt(21828);

                    lcdText = lcdText.Remove(offset, ConstantTable.GetInt(21832));
                    lcdText = lcdText.Insert(offset, text);
                    // The caller decides whether the timer should send the change now or wait for
                    // EnableLcd.
                    lcdChanged = pending;
                }
            }
        }

        public void EnableLcd()
        {
            lcdChanged = ConstantTable.GetInt(21836) != 0;
        }

        public void ResetLcdText(bool pending = false)
        {
            lcdText = new string((char)ConstantTable.GetInt(21840), ConstantTable.GetInt(21844));
            lcdChanged = pending;
        }

        private void SendLcdText(string text)
        {
            if (Transmitter != null)
            {
                if (MidiController.LCDs)
                {
                    List<byte> data = new List<byte>
                    {
                        (byte)ConstantTable.GetInt(21848),
                        (byte)ConstantTable.GetInt(21852)
                    };
                    data.AddRange(Encoding.ASCII.GetBytes(text));

                    byte[] message = BuildSysEx(data.ToArray());
                    Transmitter.SendSysEx(message);
                }
            }
        }

        public void SetTimecodeText(string text)
        {
            if (MidiController.TimecodeDisplay)
            {
                if (text.Length > ConstantTable.GetInt(21856))
                {
                    text = text.Substring(ConstantTable.GetInt(21860), ConstantTable.GetInt(21864));
                }

                text = text.PadRight(ConstantTable.GetInt(21868), (char)ConstantTable.GetInt(21872));
                TimecodeText = text;
            }
        }

        private void SendTimecodeText(string text)
        {
            if (Transmitter != null && MidiController.TimecodeDisplay)
            {
                int position = ConstantTable.GetInt(21876);

                for (int i = ConstantTable.GetInt(21880); i < text.Length; i += ConstantTable.GetInt(21912))
                {
                    char character = text[i];
                    // Letters are looked up in segmentMap in upper case; a character that differs
                    // from its upper-case form adds a dot value, so lower case shows as the same
                    // glyph with the dot lit. A character missing from the map throws, and the
                    // exception is swallowed by the timer.
                    char upper = character.ToString().ToUpper()[ConstantTable.GetInt(21884)];
                    int dot = ConstantTable.GetInt(21888);

                    if (character != upper)
                    {
                        dot = ConstantTable.GetInt(21892);
                    }

                    // Positions count down from a base value, so the first character goes to the
                    // highest digit address.
                    Transmitter.SendControlChange((Channel)ConstantTable.GetInt(21896), (MidiCode)(ConstantTable.GetInt(21900) + (ConstantTable.GetInt(21904) - position)), segmentMap[upper] + dot);
                    position += ConstantTable.GetInt(21908);
                }
            }
        }

        public static string ShiftCharacter(string text, int index)
        {
            char character = text[index];
            // Adds a fixed amount from the table to a single character's code and puts it back at
            // the same index.
            character = (char)(character + ConstantTable.GetInt(21916));

            return text.Remove(index, ConstantTable.GetInt(21920)).Insert(index, character.ToString());
        }

        public void SetAssignmentText(string text)
        {
            if (MidiController.AssignmentDisplay)
            {
                if (text.Length > ConstantTable.GetInt(21924))
                {
                    text = text.Substring(ConstantTable.GetInt(21928), ConstantTable.GetInt(21932));
                }

                // This display is padded on the left, so its text is right-aligned, unlike the
                // secondary display.
                text = text.PadLeft(ConstantTable.GetInt(21936), (char)ConstantTable.GetInt(21940));
                AssignmentText = text;
            }
        }

        private void SendAssignmentText(string text)
        {
            if (Transmitter != null)
            {
                if (MidiController.AssignmentDisplay)
                {
                    int position = ConstantTable.GetInt(21944);
                    int i = ConstantTable.GetInt(21948);

                    while (i < text.Length)
                    {
                        char character = text[i];
                        int dot = ConstantTable.GetInt(21952);

                        // Characters at or above the threshold are shifted down and get the dot
                        // flag before the case check; the case check can still overwrite that dot
                        // value.
                        if (character >= ConstantTable.GetInt(21956))
                        {
                            char offsetChar = (char)ConstantTable.GetInt(21960);
                            character = (char)(character - offsetChar.ToString().ToUpper()[ConstantTable.GetInt(21964)]);
                            dot = ConstantTable.GetInt(21968);
                        }

                        char upper = character.ToString().ToUpper()[ConstantTable.GetInt(21972)];

                        if (character != upper)
                        {
                            dot = ConstantTable.GetInt(21976);
                        }

                        Transmitter.SendControlChange((Channel)ConstantTable.GetInt(21980), (MidiCode)(ConstantTable.GetInt(21984) + (ConstantTable.GetInt(21988) - position)), segmentMap[upper] + dot);
                        position += ConstantTable.GetInt(21992);
                        i += ConstantTable.GetInt(21996);
                    }
                }
            }
        }

        private void TextTimerTick(object state)
        {
            try
            {
                if (isActive)
                {
                    if (MidiController.LCDs && lcdChanged)
                    {
                        if (!string.IsNullOrEmpty(lcdText))
                        {
                            // The flag is cleared before sending, so a change made while the send
                            // runs sets it again and goes out on the next tick.
                            lcdChanged = ConstantTable.GetInt(22000) != 0;
                            SendLcdText(lcdText);
                        }
                    }

                    if (MidiController.TimecodeDisplay && timecodeChanged)
                    {
                        if (!string.IsNullOrEmpty(timecodeText))
                        {
                            timecodeChanged = ConstantTable.GetInt(22004) != 0;
                            SendTimecodeText(timecodeText);
                        }
                    }

                    if (MidiController.AssignmentDisplay && assignmentChanged)
                    {
                        if (!string.IsNullOrEmpty(assignmentText))
                        {
                            assignmentChanged = ConstantTable.GetInt(22008) != 0;
                            SendAssignmentText(assignmentText);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // en los eventos se pueden producir exceptions y todo el programa se cierra, por eso capturo todos los exceptions para asegurarme que no se produzca este error inesperado
            }
        }

        private void MeterTimerTick(object state)
        {
            try
            {
                // levelLock is held for the whole pass, so SetChannelLevel waits until the levels
                // have been sent and cleared.
                lock (levelLock)
                {
                    if (isActive)
                    {
                        if (Transmitter != null)
                        {
                            foreach (KeyValuePair<Channel, float?> entry in channelLevels)
                            {
                                if (entry.Value.HasValue)
                                {
                                    Channel channel = entry.Key;
                                    // Levels are scaled and offset into a fraction, and values
                                    // under the floor are clamped up before they become a meter
                                    // step.
                                    float level = ConstantTable.GetFloat(22016) + entry.Value.Value / ConstantTable.GetFloat(22020);

                                    if (level < ConstantTable.GetFloat(22024))
                                    {
                                        level = ConstantTable.GetFloat(22028);
                                    }

                                    int meter = Convert.ToInt32(level * ConstantTable.GetFloat(22032));
                                    // The channel goes in the high bits and the meter in the low
                                    // bits, with values above the maximum capped at a fixed top
                                    // value.
                                    Transmitter.SendChannelPressure((Channel)ConstantTable.GetInt(22036), (byte)channel << ConstantTable.GetInt(22040) | (meter > ConstantTable.GetInt(22044) ? ConstantTable.GetInt(22048) : meter));

                                    bool overload = (meter < ConstantTable.GetInt(22052) ? 1 : 0) == ConstantTable.GetInt(22056);

                                    // The overload flag is sent only when it changes for a channel;
                                    // the first reading for a channel is always sent.
                                    if (overloadStates.ContainsKey(channel))
                                    {
                                        if (overloadStates[channel] == overload)
                                        {
                                            continue;
                                        }
                                    }

                                    overloadStates[channel] = overload;
                                    Transmitter.SendChannelPressure((Channel)ConstantTable.GetInt(22060), (byte)channel << ConstantTable.GetInt(22064) | (overload ? ConstantTable.GetInt(22072) : ConstantTable.GetInt(22068)));
                                }
                            }

                            // All levels are cleared after each send, so a channel with no new level
                            // in the next period sends nothing.
                            for (Channel channel = (Channel)ConstantTable.GetInt(22076); (int)channel <= ConstantTable.GetInt(22084); channel = (Channel)((int)channel + ConstantTable.GetInt(22080)))
                            {
                                channelLevels[channel] = null;
                            }
                        }
                    }
                }
            }
            catch (System.Exception)
            {
                // en los eventos se pueden producir exceptions y todo el programa se cierra, por eso capturo todos los exceptions para asegurarme que no se produzca este error inesperado
            }
        }

        public void SetChannelLevel(Channel channel, float level)
        {
            lock (levelLock)
            {
                // Channels outside the metered range are ignored, which also avoids a missing-key
                // lookup.
                if ((int)channel >= ConstantTable.GetInt(22092))
                {
                    if ((int)channel <= ConstantTable.GetInt(22096))
                    {
                        float? current = channelLevels[channel];

                        // Within one timer period only the highest level is kept, so short peaks
                        // are still metered.
                        if (!current.HasValue || current.Value < level)
                        {
                            channelLevels[channel] = level;
                        }
                    }
                }
            }
        }

        private class PendingFaderValue
        {
            public long Timestamp;
            public Channel Channel;
            public int Value;

            public PendingFaderValue(Channel channel, int value)
            {
                Timestamp = Environment.TickCount;
                Channel = channel;
                Value = value;
            }
        }

        public enum DisplayRow : int
        {
            Off = 0,
            On = 1,
        }

        public enum ControllerRange : int
        {
            None = 0,
            Single = 1,
            Double = 2,
            Triple = 3,
        }
    }
}
