/*
 * Base class for input devices such as MIDI controllers, keyboards and OSC servers: each has an
 * id, name, color, an active flag that starts true, and a list of mappings, and it reports its
 * kind through TipoDispositivo by checking its own runtime type.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using App.Midi;

namespace Core.Modelo
{
    /// <summary>
    /// Entrada de controles. Normalmente será un controlador MIDI o un teclado.
    /// </summary>
    public class DispositivoEntrada
    {

        private string _Id;
        private string _Nombre;
        private string _Color;
        private List<Mapeado> _Mapeados;

        #region Propiedades
        /// <summary>
        /// Identificador.
        /// </summary>
        public string Id { get => _Id; set => _Id = value; }
        public string Nombre { get => _Nombre; set => _Nombre = value; }
        public string Color { get => _Color; set => _Color = value; }
        public List<Mapeado> Mapeados { get => _Mapeados; set => _Mapeados = value; }
        public bool IsActive { get; set; } = true;
        [XmlIgnore]
        public Mode TipoDispositivo
        {
            // Checks ControladorMIDI, then Teclado, then ServidorOSC; since "is" also matches
            // subclasses, a subclass of ControladorMIDI reports Mode.ControladorMIDI, and a plain
            // DispositivoEntrada throws NotSupportedException.
            get
            {
                if (this is ControladorMIDI)
                {
                    return Mode.ControladorMIDI;
                }
                else if (this is Teclado)
                {
                    return Mode.Teclado;
                }
                else if (this is ServidorOSC)
                {
                    return Mode.ControladorOSC;
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
        }

        #endregion Propiedades

        #region Métodos
        public DispositivoEntrada()
        {
            // Each new instance gets a fresh GUID string as its Id, which stays distinct unless it
            // is replaced through the setter.
            this.Id = Guid.NewGuid().ToString();
            this.Mapeados = new List<Mapeado>();
        }


        #endregion Métodos
    }
}
