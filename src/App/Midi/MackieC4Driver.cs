namespace App.Midi
{
    using System.Collections.Generic;

    internal class MackieC4Driver : MidiParameterControl
    {
        private byte[] header;

        /// <summary>
        /// The header opens the SysEx message with the Mackie C4's identification: manufacturer
        /// 00 00 66, model 17.
        /// </summary>
        public MackieC4Driver(Core.Modelo.ControladorMIDI controller)
            : base(controller)
        {
            this.header = new byte[] { 0xf0, 0x00, 0x00, 0x66, 0x17 };
        }

        /// <summary>
        /// Controller type (ControladorMIDI.tipo) this driver is built for; it follows the types
        /// of TiposControladorasMIDIEnum.
        /// </summary>
        public enum TipoControlador
        {
            MACKIE_C4 = 2,
        }

        /// <summary>
        /// Sends the base initialization first, then this device's start-up bytes.
        /// </summary>
        protected override void BuildInitialization()
        {
            base.BuildInitialization();
            this.SendInitialization(0x4c);
        }

        /// <summary>
        /// Message layout is header, 0, 0x60, 0x60 + offset, 0xC4, 1; offset 0x4C gives 0xAC as the
        /// fifth-from-last byte.
        /// </summary>
        private void SendInitialization(byte offset)
        {
            List<byte> bytes = new List<byte>();
            bytes.AddRange(this.header);
            bytes.AddRange(new byte[] { 0, 0x60 });
            bytes.Add((byte)(0x60 + offset));
            bytes.AddRange(new byte[] { 0xc4, 1 });
            this.Transmitter.SendSysEx(bytes.ToArray());
        }
    }
}
