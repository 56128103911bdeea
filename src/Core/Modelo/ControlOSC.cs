using System.Xml.Serialization;

namespace Core.Modelo
{
    /// <summary>
    /// Control recibido o enviado por OSC: una dirección OSC y el rango de sus valores.
    /// </summary>
    public class ControlOSC : Control
    {
        private object _ControlPropietario;
        private string _Direccion;
        private int? _ValorMinimo;
        private int? _ValorMaximo;

        #region Propiedades
        /// <summary>
        /// Se asigna al crear los controles del servidor; no se guarda en el fichero.
        /// </summary>
        [XmlIgnore]
        public object ControlPropietario
        {
            get { return this._ControlPropietario; }
            set { this._ControlPropietario = value; }
        }

        /// <summary>
        /// Dirección OSC del control.
        /// </summary>
        public string Direccion
        {
            get { return this._Direccion; }
            set { this._Direccion = value; }
        }

        public int? ValorMinimo
        {
            get { return this._ValorMinimo; }
            set { this._ValorMinimo = value; }
        }

        public int? ValorMaximo
        {
            get { return this._ValorMaximo; }
            set { this._ValorMaximo = value; }
        }
        #endregion Propiedades

        #region Métodos
        /// <summary>
        /// Añade la dirección al texto base, así dos controles del mismo servidor se distinguen.
        /// </summary>
        public override string Describe()
        {
            return base.Describe() + " " + this.Direccion;
        }

        public override bool MatchesMinValue(int valor)
        {
            return this.ValorMinimo == valor;
        }

        public override bool MatchesMaxValue(int valor)
        {
            return this.ValorMaximo == valor;
        }
        #endregion Métodos
    }
}
