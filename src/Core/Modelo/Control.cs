/*
 * Abstract base for input controls: each holds the id of its device (empty string by default),
 * subclasses decide whether a value equals the control's minimum or maximum, and Describe and
 * Clone use the runtime object.
 */
using System;

namespace Core.Modelo
{
    public abstract class Control : ICloneable
    {

        private string _IdDispositivo;
        #region Propiedades
        /// <summary>
        /// Referencia al dispositivo en el que está el control.
        /// </summary>
        public string IdDispositivo
        {
            get { return this._IdDispositivo; }
            set { this._IdDispositivo = value; }
        }
        #endregion Propiedades

        #region Metodos
        public Control() {
            this._IdDispositivo = "";
        }

        public abstract bool MatchesMaxValue(int valor);

        public abstract bool MatchesMinValue(int valor);

        public virtual string Describe()
        {
            // Uses the runtime type, so a ControlMIDI with IdDispositivo "X" gives "ControlMIDI
            // X"; subclasses append their details to this.
            return this.GetType().Name + " " + this.IdDispositivo;
        }

        /// <summary>
        /// Hace un clon del control.
        /// </summary>
        public object Clone()
        {
            return Utiles.Clonar(this);
        }
        #endregion Metodos
    }
}
