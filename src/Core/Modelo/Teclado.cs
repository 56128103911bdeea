namespace Core.Modelo
{
    /// <summary>
    /// El teclado del ordenador como dispositivo de entrada.
    /// </summary>
    public class Teclado : DispositivoEntrada
    {
        /// <summary>
        /// Notas extremas de un teclado de piano: B0 (nota MIDI 23) y C8 (nota MIDI 108).
        /// </summary>
        public static readonly ControlMIDI NOTA_B0 = new ControlMIDI { TipoMensajeMIDI = TiposMensajesMIDIEnum.NoteOnOff, Direccion = 23, Shift = 0 };
        public static readonly ControlMIDI NOTA_C8 = new ControlMIDI { TipoMensajeMIDI = TiposMensajesMIDIEnum.NoteOnOff, Direccion = 108, Shift = 0 };

        public Teclado()
        {
            // Same id that every ControlTeclado carries, so its controls find this device.
            this.Id = "Teclado";
            this.Nombre = "Teclado";
        }

        /// <summary>
        /// Texto de la tecla de un atajo, por ejemplo "F1".
        /// </summary>
        public static string TextoTecla(AccionShortcut accionShortcut)
        {
            return accionShortcut.Key.ToString();
        }
    }
}
