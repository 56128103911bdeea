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
            App.Midi.StaticHolder84.Call(this, accion);
            App.Midi.MappingControlSetter.Call(this, control);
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
        /// apagar) por dispositivo y canal.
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
        /// El tipo de mensaje del control MIDI dice si el mapeado enciende o apaga.
        /// </summary>
        public App.Midi.TecnicaControl ObtenTecnicaControl()
        {
            return ((ControlMIDI)control).TipoMensajeMIDI == TiposMensajesMIDIEnum.NoteOff ? App.Midi.TecnicaControl.ApagarControl : App.Midi.TecnicaControl.EncenderControl;
        }
    }
}
