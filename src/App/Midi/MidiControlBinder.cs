namespace App.Midi {
    using Core.Modelo;

    internal class MidiControlBinder : MidiParameterControl {
        public MidiControlBinder(ControladorMIDI controller)
            : base(controller) { }

        /// <summary>
        /// Controller type (ControladorMIDI.tipo) this driver is built for; it follows the types
        /// of TiposControladorasMIDIEnum and MackieC4Driver's.
        /// </summary>
        public enum TipoControlador {
            Launchpad_MK2 = 3,
        }

        /// <summary>
        /// Nothing is sent while no transmitter exists or when Valor equals 0x4C1.
        /// </summary>
        protected override void SendInactiveValue(ControlMIDI control) {
            if (this.Transmitter != null) {
                int? nullable = control.Direccion;
                if (nullable != 0x4c1) {
                    nullable = control.Canal;
                    // Channel is the channel minus 0xFFF; a null channel throws
                    // InvalidOperationException.
                    Channel channel = (Channel)(nullable.Value - 0xfff);
                    nullable = control.Direccion;
                    this.Transmitter.SendNoteOn(channel, (Pitch)nullable.Value, 50);
                }
            }
        }

        /// <summary>
        /// Same as the relative case, but skips Valor 0x4C2 and offsets the channel by 0x1002.
        /// </summary>
        protected override void SendActiveValue(ControlMIDI control) {
            if (this.Transmitter != null) {
                int? nullable = control.Direccion;
                if (nullable != 0x4c2) {
                    nullable = control.Canal;
                    Channel channel = (Channel)(nullable.Value - 0x1002);
                    nullable = control.Direccion;
                    this.Transmitter.SendNoteOn(channel, (Pitch)nullable.Value, 50);
                }
            }
        }
    }
}
