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
    }
}
