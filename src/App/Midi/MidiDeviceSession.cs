using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace App.Midi
{
    public class MidiDeviceSession : MidiParameterControl, IMidiBindingSource, MidiOutputDevice
    {
        public static int MaxPages;
        public static int PageSize;
        public static int LastPageIndex;
        public static int RetryLimit;
        public static int DisplayCount;

        private static Dictionary<char, byte> segmentMap;

        private Dictionary<Stage, PendingNote> pendingNotes;
        private Timer noteTimer;
        private Dictionary<Stage, bool> controlStates;
        private Dictionary<Stage, bool> heldStages;
        private Dictionary<Stage, int> lastValues;
        private object noteLock = new object();
        private byte[] sysExHeader;
        private Timer textTimer;
        private string primaryText;
        private bool primaryChanged;
        private string secondaryText;
        private bool secondaryChanged;
        private string tertiaryText;
        private bool tertiaryChanged;
        private Timer meterTimer;
        private Dictionary<Stage, float?> channelLevels;
        private Dictionary<Stage, bool> overloadStates;
        private object levelLock = new object();

        public MidiDeviceSession(Core.Modelo.ControladorMIDI midiController) : base(midiController)
        {
            byte[] header = new byte[ConstantTable.GetInt(22100)];
            header[ConstantTable.GetInt(22104)] = (byte)ConstantTable.GetInt(22108);
            sysExHeader = header;
        }

        static MidiDeviceSession()
        {
            Dictionary<char, byte> map = new Dictionary<char, byte>();
            for (int key = 22112; key <= 22616; key += 8)
            {
                map.Add((char)ConstantTable.GetInt(key), (byte)ConstantTable.GetInt(key + 4));
            }
            segmentMap = map;
        }

        /// <summary>
        /// A copy taken under noteLock, because the note timer and the note input change the
        /// states on their own threads.
        /// </summary>
        public Dictionary<Stage, bool> ControlStates
        {
            get
            {
                lock (noteLock)
                {
                    return new Dictionary<Stage, bool>(controlStates);
                }
            }
        }

        private string PrimaryText
        {
            set
            {
                primaryText = value;
                primaryChanged = ConstantTable.GetInt(21564) != 0;
            }
        }

        private string SecondaryText
        {
            set
            {
                secondaryText = value;
                secondaryChanged = ConstantTable.GetInt(21568) != 0;
            }
        }

        private string TertiaryText
        {
            set
            {
                tertiaryText = value;
                tertiaryChanged = ConstantTable.GetInt(21572) != 0;
            }
        }

        public Core.Modelo.ControlMIDI ResolveControl(Stage stage)
        {
            Core.Modelo.ControlMIDI control = new Core.Modelo.ControlMIDI();

            control.IdDispositivo = Label;
            control.TipoMensajeMIDI = (Core.Modelo.TiposMensajesMIDIEnum)ConstantTable.GetInt(21576);
            control.Canal = new int?((int)stage + ConstantTable.GetInt(21580));

            return control;
        }

        public override bool Initialize()
        {
            bool result = base.Initialize();

            pendingNotes = new Dictionary<Stage, PendingNote>();

            int period = ConstantTable.GetInt(21584);
            // The note timer's period is raised to the profile's Offset when one is set, so the
            // period is never shorter than the table's default.
            ControllerProfile profile = ControllerProfile.FindProfile(MidiController.Modelo);
            if (profile.Offset.HasValue)
            {
                period = Math.Max(period, profile.Offset.Value);
            }

            noteTimer = new Timer(new TimerCallback(NoteTimerTick), null, ConstantTable.GetInt(21588), period);

            PrimaryText = new string((char)ConstantTable.GetInt(21592), ConstantTable.GetInt(21596));
            TertiaryText = StringTable.GetString(98960);
            SecondaryText = StringTable.GetString(98965);

            // The text timer is created only when at least one display exists; Stop checks for
            // null before disposing it.
            if (MidiController.LCDs || (MidiController.AssignmentDisplay || MidiController.TimecodeDisplay))
            {
                textTimer = new Timer(new TimerCallback(TextTimerTick), null, ConstantTable.GetInt(21600), ConstantTable.GetInt(21604));
            }

            controlStates = new Dictionary<Stage, bool>();
            heldStages = new Dictionary<Stage, bool>();
            lastValues = new Dictionary<Stage, int>();
            channelLevels = new Dictionary<Stage, float?>();

            // Every stage in the metered range gets a null level up front, so SetChannelLevel can
            // index channelLevels directly without checking for the key.
            for (Stage stage = (Stage)ConstantTable.GetInt(21608); (int)stage <= ConstantTable.GetInt(21616); stage = (Stage)((int)stage + ConstantTable.GetInt(21612)))
            {
                channelLevels[stage] = null;
            }

            overloadStates = new Dictionary<Stage, bool>();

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
                ResetPrimaryText(ConstantTable.GetInt(21628) != 0);
                SendPrimaryText(primaryText);
            }

            if (MidiController.AssignmentDisplay)
            {
                TertiaryText = StringTable.GetString(98960);
                SendTertiaryText(tertiaryText);
            }

            if (MidiController.TimecodeDisplay)
            {
                SecondaryText = StringTable.GetString(98965);
                SendSecondaryText(secondaryText);
            }

            base.Stop();

            // Each timer is disposed and set to null so that calling Stop twice does nothing more.
            if (noteTimer != null)
            {
                noteTimer.Dispose();
                noteTimer = null;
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
            int number = (int)message.Number;

            if ((int)message.Channel == 0)
            {
                if (number >= ConstantTable.GetInt(21632))
                {
                    return (number > ConstantTable.GetInt(21636) ? 1 : 0) == ConstantTable.GetInt(21640);
                }
            }

            return ConstantTable.GetInt(21644) != 0;
        }

        private Stage ToStage(ControlValue value)
        {
            return (Stage)(ConstantTable.GetInt(21648) + ((int)value - ConstantTable.GetInt(21652)));
        }

        protected override void SendValue(MidiMessage message, int value)
        {
            if (!IsNoteControlled(message))
            {
                base.SendValue(message, value);
            }
        }

        private void NoteTimerTick(object state)
        {
            try
            {
                if (isActive)
                {
                    long now = Environment.TickCount;

                    // Pending notes and held stages are read and written under noteLock, so this
                    // tick and OnNoteReceived never interleave on the same dictionaries.
                    lock (noteLock)
                    {
                        // The values are copied with ToList because entries are removed inside the
                        // loop, and removing from a dictionary while enumerating its live values
                        // would throw.
                        foreach (PendingNote note in pendingNotes.Values.ToList())
                        {
                            bool held;
                            // A stage found in heldStages with true is skipped and keeps its
                            // pending note until it is released; a stage missing from the
                            // dictionary is treated as not held.
                            if (heldStages.TryGetValue(note.Channel, out held))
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
                            if (unchecked((int)(now - note.Timestamp)) > ConstantTable.GetInt(21660))
                            {
                                // The stored value is sent again with the force flag from the
                                // table, then the note is dropped and the stage's control state is
                                // reset; this is how a touched control is released after the
                                // delay.
                                Fill(note.Channel, note.Value, ConstantTable.GetInt(21664) != 0);
                                pendingNotes.Remove(note.Channel);
                                controlStates[note.Channel] = ConstantTable.GetInt(21668) != 0;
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

        protected override void OnNoteReceived(MidiEvent midiEvent)
        {
            lock (noteLock)
            {
                // A new note for the same channel replaces the old one and restarts its delay,
                // because PendingNote stamps the current TickCount.
                pendingNotes[midiEvent.Channel] = new PendingNote(midiEvent.Channel, midiEvent.Value);

                if (Controller.FadersMotorizados)
                {
                    controlStates[midiEvent.Channel] = ConstantTable.GetInt(21676) != 0;
                }

                // lastValues is updated here so that Fill can later compare against what the
                // surface last reported and skip sending the same value back.
                lastValues[midiEvent.Channel] = midiEvent.Value;
            }

            // The base handler runs outside noteLock, so whatever it does cannot hold up the note
            // timer.
            base.OnNoteReceived(midiEvent);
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
                            // only in the last argument passed to Connect.
                            int channel = (control.Canal - ConstantTable.GetInt(21684)).Value;
                            Transmitter.Connect((Stage)channel, (ControlValue)control.Direccion.Value, ConstantTable.GetInt(21688));
                        }
                        else
                        {
                            int channel = (control.Canal - ConstantTable.GetInt(21692)).Value;
                            Transmitter.Connect((Stage)channel, (ControlValue)control.Direccion.Value, ConstantTable.GetInt(21696));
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
                // The control value is shifted by two table constants into an ErrorCode before it
                // is submitted.
                int code = control.Direccion.Value - ConstantTable.GetInt(21704) + ConstantTable.GetInt(21708);
                int channel = (control.Canal - ConstantTable.GetInt(21712)).Value;

                Transmitter.Submit((Stage)channel, (ErrorCode)code, ConstantTable.GetInt(21716));
            }
        }

        public bool HasBinding(Core.Modelo.ControlMIDI control, int value)
        {
            // The channel is turned into a zero-based stage by subtracting a table offset; a null
            // Canal throws at .Value.
            Stage stage = (Stage)(control.Canal - ConstantTable.GetInt(21772)).Value;
            bool active;

            // The states and last values are read and written under noteLock, as the note timer
            // and the note input do on their own threads.
            lock (noteLock)
            {
                // TryGetValue leaves active false for a stage with no entry, so an unknown stage
                // counts as inactive and its value is sent.
                controlStates.TryGetValue(stage, out active);

                if (!active)
                {
                    Fill(stage, value, ConstantTable.GetInt(21776) != 0);
                    return ConstantTable.GetInt(21780) != 0;
                }
            }

            return ConstantTable.GetInt(21784) != 0;
        }

        public void RegisterControl(Core.Modelo.ControlMIDI control)
        {
            HasBinding(control, ConstantTable.GetInt(21788));
        }

        /// <summary>
        /// Each fader's control is registered, which sends the fader its starting position unless
        /// it is being touched.
        /// </summary>
        public void SetFeedbackMappings(Dictionary<Stage, Core.Modelo.ControlMIDI> mappings)
        {
            foreach (Core.Modelo.ControlMIDI control in mappings.Values)
            {
                RegisterControl(control);
            }
        }

        private void Fill(Stage stage, int value, bool force = false)
        {
            if (Transmitter != null)
            {
                if (Controller.FadersMotorizados)
                {
                    // A value is sent only when forced, when the stage has never been sent, or
                    // when it differs from the last value recorded for that stage; this is the
                    // rule that forwards values only when they change.
                    if (force || (!lastValues.ContainsKey(stage) || lastValues[stage] != value))
                    {
                        lastValues[stage] = value;
                        Transmitter.Fill(stage, value);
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
            lst.Add(channel.GetValueOrDefault(OutputPort.Channel));
            // programaciónMIDI
            lst.AddRange(payload);
            // aviso de fin de mensaje SysEx
            lst.Add((byte)ConstantTable.GetInt(21796));

            return lst.ToArray();
        }

        public void SetPrimaryText(Stage stage, ToggleState state, string text, bool pending = false)
        {
            if (MidiController.LCDs)
            {
                if ((int)stage <= ConstantTable.GetInt(21800))
                {
                    if (text.Length > ConstantTable.GetInt(21804))
                    {
                        text = text.Substring(ConstantTable.GetInt(21808), ConstantTable.GetInt(21812));
                    }

                    // Text is cut down to a fixed length and then padded, so every cell has the
                    // same width and the Remove and Insert below keep primaryText the same length.
                    text = text.PadRight(ConstantTable.GetInt(21816), (char)ConstantTable.GetInt(21820));

                    // The offset is computed from the stage and the toggle row, so each stage has
                    // two cells, one per ToggleState.
                    int offset = (int)stage * ConstantTable.GetInt(21824) + (int)state * ConstantTable.GetInt(21828);

                    primaryText = primaryText.Remove(offset, ConstantTable.GetInt(21832));
                    primaryText = primaryText.Insert(offset, text);
                    // The caller decides whether the timer should send the change now or wait for
                    // EnablePrimary.
                    primaryChanged = pending;
                }
            }
        }

        public void EnablePrimary()
        {
            primaryChanged = ConstantTable.GetInt(21836) != 0;
        }

        public void ResetPrimaryText(bool pending = false)
        {
            primaryText = new string((char)ConstantTable.GetInt(21840), ConstantTable.GetInt(21844));
            primaryChanged = pending;
        }

        private void SendPrimaryText(string text)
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

                    byte[] message = BuildSysEx(data.ToArray(), default(byte?));
                    Transmitter.WriteBytes(message);
                }
            }
        }

        public void SetSecondaryText(string text)
        {
            if (MidiController.TimecodeDisplay)
            {
                if (text.Length > ConstantTable.GetInt(21856))
                {
                    text = text.Substring(ConstantTable.GetInt(21860), ConstantTable.GetInt(21864));
                }

                text = text.PadRight(ConstantTable.GetInt(21868), (char)ConstantTable.GetInt(21872));
                SecondaryText = text;
            }
        }

        private void SendSecondaryText(string text)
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
                    Transmitter.Submit((Stage)ConstantTable.GetInt(21896), (ErrorCode)(ConstantTable.GetInt(21900) + (ConstantTable.GetInt(21904) - position)), segmentMap[upper] + dot);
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

        public void SetTertiaryText(string text)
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
                TertiaryText = text;
            }
        }

        private void SendTertiaryText(string text)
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

                        Transmitter.Submit((Stage)ConstantTable.GetInt(21980), (ErrorCode)(ConstantTable.GetInt(21984) + (ConstantTable.GetInt(21988) - position)), segmentMap[upper] + dot);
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
                    if (MidiController.LCDs && primaryChanged)
                    {
                        if (!string.IsNullOrEmpty(primaryText))
                        {
                            // The flag is cleared before sending, so a change made while the send
                            // runs sets it again and goes out on the next tick.
                            primaryChanged = ConstantTable.GetInt(22000) != 0;
                            SendPrimaryText(primaryText);
                        }
                    }

                    if (MidiController.TimecodeDisplay && secondaryChanged)
                    {
                        if (!string.IsNullOrEmpty(secondaryText))
                        {
                            secondaryChanged = ConstantTable.GetInt(22004) != 0;
                            SendSecondaryText(secondaryText);
                        }
                    }

                    if (MidiController.AssignmentDisplay && tertiaryChanged)
                    {
                        if (!string.IsNullOrEmpty(tertiaryText))
                        {
                            tertiaryChanged = ConstantTable.GetInt(22008) != 0;
                            SendTertiaryText(tertiaryText);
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
                            foreach (KeyValuePair<Stage, float?> entry in channelLevels)
                            {
                                if (entry.Value.HasValue)
                                {
                                    Stage stage = entry.Key;
                                    // Levels are scaled and offset into a fraction, and values
                                    // under the floor are clamped up before they become a meter
                                    // step.
                                    float level = ConstantTable.GetFloat(22016) + entry.Value.Value / ConstantTable.GetFloat(22020);

                                    if (level < ConstantTable.GetFloat(22024))
                                    {
                                        level = ConstantTable.GetFloat(22028);
                                    }

                                    int meter = Convert.ToInt32(level * ConstantTable.GetFloat(22032));
                                    // The stage goes in the high bits and the meter in the low
                                    // bits, with values above the maximum capped at a fixed top
                                    // value.
                                    Transmitter.Skip((Stage)ConstantTable.GetInt(22036), (byte)(int)stage << ConstantTable.GetInt(22040) | (meter > ConstantTable.GetInt(22044) ? ConstantTable.GetInt(22048) : meter));

                                    bool overload = (meter < ConstantTable.GetInt(22052) ? 1 : 0) == ConstantTable.GetInt(22056);

                                    // The overload flag is sent only when it changes for a stage;
                                    // the first reading for a stage is always sent.
                                    if (overloadStates.ContainsKey(stage))
                                    {
                                        if (overloadStates[stage] == overload)
                                        {
                                            continue;
                                        }
                                    }

                                    overloadStates[stage] = overload;
                                    Transmitter.Skip((Stage)ConstantTable.GetInt(22060), (byte)(int)stage << ConstantTable.GetInt(22064) | (overload ? ConstantTable.GetInt(22072) : ConstantTable.GetInt(22068)));
                                }
                            }

                            // All levels are cleared after each send, so a stage with no new level
                            // in the next period sends nothing.
                            for (Stage stage = (Stage)ConstantTable.GetInt(22076); (int)stage <= ConstantTable.GetInt(22084); stage = (Stage)((int)stage + ConstantTable.GetInt(22080)))
                            {
                                channelLevels[stage] = null;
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

        public void SetChannelLevel(Stage stage, float level)
        {
            lock (levelLock)
            {
                // Stages outside the metered range are ignored, which also avoids a missing-key
                // lookup.
                if ((int)stage >= ConstantTable.GetInt(22092))
                {
                    if ((int)stage <= ConstantTable.GetInt(22096))
                    {
                        float? current = channelLevels[stage];

                        // Within one timer period only the highest level is kept, so short peaks
                        // are still metered.
                        if (!current.HasValue || current.Value < level)
                        {
                            channelLevels[stage] = new float?(level);
                        }
                    }
                }
            }
        }

        private class PendingNote
        {
            public long Timestamp;
            public Stage Channel;
            public int Value;

            public PendingNote(Stage channel, int value)
            {
                Timestamp = Environment.TickCount;
                Channel = channel;
                Value = value;
            }
        }

        public enum ToggleState : int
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
