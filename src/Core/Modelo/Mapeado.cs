using System.Windows.Controls.Primitives;
using System.Xml.Serialization;

namespace Core.Modelo
{
    /// <summary>
    /// Links one action to one control. The parameterless constructor leaves both null, which Load
    /// treats as a mapping with nothing to relink.
    /// </summary>
    public class Mapeado
    {
        private Accion accion;
        private Control control;

        public Mapeado()
        {
        }

        public Mapeado(Accion accion, Control control)
        {
            this.Accion = accion;
            this.Control = control;
        }

        public Accion Accion
        {
            get { return accion; }
            set { accion = value; }
        }

        public Control Control
        {
            get { return control; }
            set { control = value; }
        }

        /// <summary>
        /// Un mapeado de una acción de conmutación se resuelve junto con su pareja (encender y
        /// apagar) por dispositivo y canal, como el editor empareja los dos huecos de su panel.
        /// </summary>
        public bool CambiaClase()
        {
            return accion != null && App.Midi.DefaultActions.IsToggleAction(accion);
        }

        /// <summary>
        /// Canal del control MIDI, o null si el control no es MIDI.
        /// </summary>
        public int? obtenCanalMidiEntrada()
        {
            ControlMIDI controlMIDI = control as ControlMIDI;
            return controlMIDI != null ? controlMIDI.Canal : null;
        }

        /// <summary>
        /// El hueco del panel de conmutación (ControlPanel) dice si el mapeado enciende o apaga: el
        /// valor mínimo del control guarda el valor de su hueco (VALOR_CAMBIO el principal,
        /// VALOR_TALKBACK el secundario), y el aprendizaje MIDI lo fija al valor recibido. Cuenta
        /// el más cercano de los dos.
        /// </summary>
        public App.Midi.TecnicaControl ObtenTecnicaControl()
        {
            int valor = ((ControlMIDI)control).ValorMin.GetValueOrDefault();
            return System.Math.Abs(valor - App.Midi.CONSTANTE.CONTROLES.VALOR_CAMBIO) <= System.Math.Abs(valor - App.Midi.CONSTANTE.CONTROLES.VALOR_TALKBACK) ? App.Midi.TecnicaControl.EncenderControl : App.Midi.TecnicaControl.ApagarControl;
        }
    }
}
