using System.Xml.Serialization;

namespace SolvoTra.ModeloV1
{
    /// <summary>
    /// Control de una controladora de la versión 1: el mensaje MIDI que envía y su nombre.
    /// </summary>
    [XmlInclude(typeof(ControlShortcut))]
    public class Control
    {
        private string nombre;
        private ParTipoMensajeDireccion messageAddress;
        private bool isAlternate;
        private int? nota;
        private int? controlador;
        private TiposMensajesMIDI? tipoMensaje;
        private int valorMinimo;
        private int valorMaximo;
        private int? indice;

        public string Nombre { get => nombre; set => nombre = value; }
        /// <summary>
        /// Tipo de mensaje y dirección; dos controles de una controladora no comparten este par.
        /// </summary>
        public ParTipoMensajeDireccion MessageAddress { get => messageAddress; set => messageAddress = value; }
        public bool IsAlternate { get => isAlternate; set => isAlternate = value; }
        public int? Nota { get => nota; set => nota = value; }
        public int? Controlador { get => controlador; set => controlador = value; }
        public TiposMensajesMIDI? TipoMensaje { get => tipoMensaje; set => tipoMensaje = value; }
        public int ValorMinimo { get => valorMinimo; set => valorMinimo = value; }
        public int ValorMaximo { get => valorMaximo; set => valorMaximo = value; }
        /// <summary>
        /// Número que completa el nombre de la acción asignada (por ejemplo el de "Play {0}").
        /// </summary>
        public int? Indice { get => indice; set => indice = value; }
    }
}
