namespace App.Midi {
    using Core.Modelo;

    internal class LaunchpadMK2Driver : MidiParameterControl {
        public LaunchpadMK2Driver(ControladorMIDI controller)
            : base(controller) { }

        /// <summary>
        /// Controller type (ControladorMIDI.tipo) this driver is built for; it follows the types
        /// of TiposControladorasMIDIEnum and MackieC4Driver's.
        /// </summary>
        public enum TipoControlador {
            Launchpad_MK2 = 3,
        }

        /// <summary>
        /// Nothing is sent while no transmitter exists or when Direccion equals 0x4C1.
        /// </summary>
        protected override void SendInactiveValue(ControlMIDI control) {
            if (this.Transmitter != null) {
                if (control.Direccion != 0x4c1) {
                    // Channel is the channel minus 0xFFF; a null channel throws
                    // InvalidOperationException.
                    Channel channel = (Channel)(control.Canal.Value - 0xfff);
                    this.Transmitter.SendNoteOn(channel, (Pitch)control.Direccion.Value, 50);
                }
            }
        }

        /// <summary>
        /// Same as SendInactiveValue, but skips Direccion 0x4C2 and offsets the channel by 0x1002.
        /// </summary>
        protected override void SendActiveValue(ControlMIDI control) {
            if (this.Transmitter != null) {
                if (control.Direccion != 0x4c2) {
                    Channel channel = (Channel)(control.Canal.Value - 0x1002);
                    this.Transmitter.SendNoteOn(channel, (Pitch)control.Direccion.Value, 50);
                }
            }
        }
    }
}
