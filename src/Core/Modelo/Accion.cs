using System;
using System.Xml.Serialization;
using App.Midi;

namespace Core.Modelo
{
    /// <summary>
    /// Entrada del catálogo de acciones. Un Mapeado apunta a una acción; en el fichero de
    /// configuración sólo cuenta su nombre, porque al cargar se sustituye por la acción del
    /// catálogo que tiene ese mismo nombre.
    /// </summary>
    public class Accion
    {
        private string _NombreGUI_CBBox_Actual;
        private App.Midi.TipoAccion _Tipo;
        private TipoComandos _ComandosRecibidos;

        #region Propiedades
        /// <summary>
        /// Nombre de la acción; es la clave del catálogo de acciones.
        /// </summary>
        public string NombreGUI_CBBox_Actual
        {
            get { return this._NombreGUI_CBBox_Actual; }
            set { this._NombreGUI_CBBox_Actual = value; }
        }

        public App.Midi.TipoAccion Tipo
        {
            get { return this._Tipo; }
            set { this._Tipo = value; }
        }

        /// <summary>
        /// Tipo de comandos MIDI que recibe la acción.
        /// </summary>
        public TipoComandos ComandosRecibidos
        {
            get { return this._ComandosRecibidos; }
            set { this._ComandosRecibidos = value; }
        }

        /// <summary>
        /// Dispositivo al que pertenece la acción, si tiene uno. No se guarda en el fichero.
        /// </summary>
        [XmlIgnore]
        public DispositivoEntrada DispositivoEntrada { get; set; }

        /// <summary>
        /// Mensaje del control que ha disparado la acción. No se guarda en el fichero.
        /// </summary>
        [XmlIgnore]
        public InputDevice.ControlChangedEventArgs ControlMIDIDesencadenante { get; set; }
        #endregion Propiedades

        #region Métodos
        public bool EsActivo()
        {
            return this.ComandosRecibidos == TipoComandos.ComandoNota;
        }

        public bool IgnoraCanal()
        {
            return this.ComandosRecibidos == TipoComandos.ComandoAbsolutoPitchWheel;
        }

        public bool SoportaCambioControl()
        {
            return this.ComandosRecibidos != TipoComandos.ComandoAbsolutoPitchWheel;
        }

        public bool SoportaNotaOff()
        {
            return this.ComandosRecibidos == TipoComandos.ComandoNota;
        }

        /// <summary>
        /// Dice si el control puede disparar esta acción según su tipo de mensaje.
        /// </summary>
        public bool Accepts(Control control)
        {
            ControlMIDI controlMIDI = control as ControlMIDI;
            if (controlMIDI != null)
            {
                if (controlMIDI.TipoMensajeMIDI == TiposMensajesMIDIEnum.ControlChange)
                {
                    return this.SoportaCambioControl();
                }
                if (controlMIDI.TipoMensajeMIDI == TiposMensajesMIDIEnum.NoteOff)
                {
                    return this.SoportaNotaOff();
                }
            }
            return true;
        }

        /// <summary>
        /// Número con el que termina el nombre ("Play 12" da 12), o null si no termina en número.
        /// </summary>
        public int? ObtenerIndice()
        {
            if (this.NombreGUI_CBBox_Actual == null)
            {
                return null;
            }
            string[] partes = this.NombreGUI_CBBox_Actual.Split(' ');
            int indice;
            if (int.TryParse(partes[partes.Length - 1], out indice))
            {
                return indice;
            }
            return null;
        }

        public override string ToString()
        {
            return this.NombreGUI_CBBox_Actual;
        }

        /// <summary>
        /// Comprueba si el texto sigue el formato dado y devuelve el número que ocupa su hueco.
        /// El formato lleva "{0}" donde va el número; sin "{0}", el número va detrás del formato.
        /// Por ejemplo "Play 12" con "Play {0}" da 12.
        /// </summary>
        public static bool IntentarObtenerNumero(string texto, string formato, out int numero)
        {
            numero = 0;
            if (texto == null || formato == null)
            {
                return false;
            }
            int hueco = formato.IndexOf("{0}", StringComparison.Ordinal);
            string prefijo = hueco < 0 ? formato : formato.Substring(0, hueco);
            string sufijo = hueco < 0 ? "" : formato.Substring(hueco + 3);
            if (texto.Length < prefijo.Length + sufijo.Length
                || !texto.StartsWith(prefijo, StringComparison.Ordinal)
                || !texto.EndsWith(sufijo, StringComparison.Ordinal))
            {
                return false;
            }
            string medio = texto.Substring(prefijo.Length, texto.Length - prefijo.Length - sufijo.Length);
            return int.TryParse(medio, out numero);
        }

        /// <summary>
        /// Lo mismo que IntentarObtenerNumero sobre el nombre de la acción.
        /// </summary>
        public static bool TryMatchKey(Accion accion, string formato, out int numero)
        {
            return IntentarObtenerNumero(accion.NombreGUI_CBBox_Actual, formato, out numero);
        }

        /// <summary>
        /// Lo mismo que TryMatchKey, con el alias (cuyo texto es el formato) en lugar del formato.
        /// </summary>
        public static bool Comprueba(Accion accion, object alias, out int numero)
        {
            return TryMatchKey(accion, alias.ToString(), out numero);
        }
        #endregion Métodos
    }
}
