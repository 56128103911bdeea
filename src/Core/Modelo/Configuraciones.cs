using System.Collections.Generic;
using System.Xml.Serialization;

namespace Core.Modelo
{
    /// <summary>
    /// Wrapper para serializar listas de configuraciones;
    /// </summary>
    [XmlRoot("ArrayOfConfiguracion")]
    public class Configuraciones
    {
        /// <summary>
        /// Items starts as an empty list, so a collection with no configurations serializes with
        /// zero Configuracion elements.
        /// </summary>
        public Configuraciones()
        {
            this.Items = new List<Configuracion>();
        }

        public static string VERSION = "1.2.2";

        /// <summary>
        /// Es la versión de esta colección de configuraciones, no la versión del programa.
        /// </summary>
        [XmlAttribute]
        public string Version { get; set; }

        /// <summary>
        /// Each item is written as a repeated Configuracion element directly under the root, with
        /// no wrapping list element.
        /// </summary>
        [XmlElement("Configuracion")]
        public List<Configuracion> Items { get; set; }
    }
}
