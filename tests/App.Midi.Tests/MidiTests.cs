using System;
using System.Collections.Generic;
using App.Midi;
using Core.Modelo;
using Xunit;

namespace App.Midi.Tests
{
    public class MidiTests
    {
        private class Received
        {
            public List<object> Messages = new List<object>();

            public Received(MidiInputPort port)
            {
                // The handlers are joined the way MidiParameterControl.Initialize joins them.
                port.ControlChangeReceived += m => Messages.Add(m);
                port.NoteOnOffReceived += m => Messages.Add(m);
                port.ProgramChangeReceived += m => Messages.Add(m);
                port.PitchBendReceived += m => Messages.Add(m);
                port.SysExReceived += m => Messages.Add(m);
            }
        }

        private static ControlMIDI Midi(string device, TiposMensajesMIDIEnum type, int? channel, int? number, int? max = null)
        {
            return new ControlMIDI { IdDispositivo = device, TipoMensajeMIDI = type, Canal = channel, Direccion = number, ValorMax = max };
        }

        private static Mapeado Mapping(string action, Control control)
        {
            return new Mapeado { Accion = new Accion { NombreGUI_CBBox_Actual = action }, Control = control };
        }

        [Fact]
        public void ShortMessagesAreRaisedAsTheirMessageClasses()
        {
            var port = new MidiInputPort(0);
            var received = new Received(port);

            port.HandleShortMessage(0x00643C91);    // note on, channel 2, note 60, velocity 100
            port.HandleShortMessage(0x00403C81);    // note off with velocity 64
            port.HandleShortMessage(0x005A07B3);    // control change 7 = 90, channel 4
            port.HandleShortMessage(0x00000CC5);    // program change 12, channel 6
            port.HandleShortMessage(0x004001EF);    // pitch bend 0x01 + 0x40 << 7, channel 16

            Assert.Equal(5, received.Messages.Count);
            var on = Assert.IsType<NoteOnOffMessage>(received.Messages[0]);
            Assert.Equal(new object[] { (Channel)1, 60, 100 }, new object[] { on.Channel, on.Number, on.Velocity });
            var off = Assert.IsType<NoteOnOffMessage>(received.Messages[1]);
            Assert.Equal(new object[] { (Channel)1, 60, 0 }, new object[] { off.Channel, off.Number, off.Velocity });
            var cc = Assert.IsType<ControlChangeMessage>(received.Messages[2]);
            Assert.Equal(new object[] { (Channel)3, (MidiCode)7, 90 }, new object[] { cc.Channel, cc.Control, cc.Value });
            var program = Assert.IsType<ProgramChangeMessage>(received.Messages[3]);
            Assert.Equal(new object[] { (Channel)5, 12 }, new object[] { program.Channel, program.Number });
            var bend = Assert.IsType<PitchBendMessage>(received.Messages[4]);
            Assert.Equal(new object[] { (Channel)15, 8193 }, new object[] { bend.Channel, bend.Value });
        }

        [Fact]
        public void AftertouchChannelPressureAndSystemMessagesRaiseNothingWhileSysExIsPassedWhole()
        {
            var port = new MidiInputPort(0);
            var received = new Received(port);

            port.HandleShortMessage(0x00403CA0);    // polyphonic aftertouch
            port.HandleShortMessage(0x000040D0);    // channel pressure
            port.HandleShortMessage(0x000000F8);    // timing clock
            Assert.Empty(received.Messages);

            var bytes = new byte[] { 0xf0, 0x42, 0x50, 0x01, 0x00, 0xf7 };
            port.HandleSysEx(bytes);
            Assert.Equal(bytes, Assert.IsType<SysExMessage>(Assert.Single(received.Messages)).Data);
        }

        [Fact]
        public void ShortMessageEncodersPackStatusChannelAndSevenBitData()
        {
            Assert.Equal(0x00643C91u, ShortMessage.EncodeNoteOn((Channel)1, (Pitch)60, 100));
            Assert.Equal(0x00003C81u, ShortMessage.EncodeNoteOff((Channel)1, (Pitch)60, 0));
            Assert.Equal(0x007F07B0u, ShortMessage.EncodeControlChange((Channel)0, (MidiCode)7, 127));
            Assert.Equal(0x004001EFu, ShortMessage.EncodePitchBend((Channel)15, 8193));
            Assert.Equal(0x00005AD3u, ShortMessage.EncodeChannelPressure((Channel)3, 90));
            Assert.Equal(0x00000CC4u, ShortMessage.EncodeProgramChange((Channel)4, (Instrument)12));

            // What the output side sends, the input side reads back unchanged (motor fader value).
            var port = new MidiInputPort(0);
            PitchBendMessage bend = null;
            port.PitchBendReceived += m => bend = m;
            port.HandleShortMessage((int)ShortMessage.EncodePitchBend((Channel)9, 12345));
            Assert.Equal((Channel)9, bend.Channel);
            Assert.Equal(12345, bend.Value);
        }

        [Fact]
        public void MidiCodeNamesKnownCodesCallOtherValidOnesUnknownAndRejectInvalidOnes()
        {
            Assert.Equal("NOTE_ON", MidiCode.NOTE_ON.GetName());
            Assert.Equal("UNKNOWN", ((MidiCode)0x108).GetName());    // a user-defined code without a name
            Assert.Throws<ArgumentException>(() => MidiCode.ModulationWheel.GetName());    // below every status byte
        }

        [Fact]
        public void ResolverPicksTheNearestMaximumAndTheSecondaryOnATie()
        {
            var resolver = new MappingResolver
            {
                Primary = Mapping("BtnToggle1", Midi("dev", TiposMensajesMIDIEnum.ControlChange, 1, 20, 64)),
                Secondary = Mapping("BtnToggle1", Midi("dev", TiposMensajesMIDIEnum.ControlChange, 1, 20, 127)),
            };
            var incoming = Midi("dev", TiposMensajesMIDIEnum.ControlChange, 1, 20);
            int offset;

            Assert.Same(resolver.Secondary, resolver.Resolve(incoming, 100, out offset));
            Assert.Equal(28, offset);
            Assert.Same(resolver.Primary, resolver.Resolve(incoming, 70, out offset));
            Assert.Equal(7, offset);

            resolver.Secondary.Control = Midi("dev", TiposMensajesMIDIEnum.ControlChange, 1, 20, 100);
            Assert.Same(resolver.Secondary, resolver.Resolve(incoming, 82, out offset));
            Assert.Equal(19, offset);
        }

        [Fact]
        public void ResolverFallsBackToTheDescriptionWhenTheControlsDiffer()
        {
            var resolver = new MappingResolver
            {
                Primary = Mapping("BtnToggle1", Midi("dev", TiposMensajesMIDIEnum.NoteOnOff, 2, 60)),
                Secondary = Mapping("BtnToggle1", Midi("dev", TiposMensajesMIDIEnum.NoteOff, 2, 60)),
            };
            int offset;

            Assert.Same(resolver.Primary, resolver.Resolve(Midi("dev", TiposMensajesMIDIEnum.NoteOnOff, 2, 60), 127, out offset));
            Assert.Equal(0, offset);
            Assert.Same(resolver.Secondary, resolver.Resolve(Midi("dev", TiposMensajesMIDIEnum.NoteOff, 2, 60), 0, out offset));
            Assert.Equal(0, offset);

            // A keyboard control at its minimum (key released) yields no mapping at all.
            Assert.Null(resolver.Resolve(new ControlTeclado(), ControlTeclado.ValorTeclaSoltada, out offset));
        }

        [Theory]
        [InlineData(1, true)]    // Success
        [InlineData(3, true)]    // Offline
        [InlineData(2, false)]   // Revoked
        public void StatusIsValidOnlyWhileTheLicenceHolds(int status, bool valid)
        {
            Assert.Equal(valid, new ConnectivityMonitor.StatusChangedEventArgs((Option41)status).IsValid);
        }
    }
}
