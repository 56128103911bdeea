using System.Collections.Generic;
using System.Windows.Input;
using App.Midi;

namespace Core.Modelo
{
    /// <summary>
    /// Acción que pulsa una combinación de teclado: la tecla y sus modificadores.
    /// </summary>
    public class AccionShortcut : Accion
    {
        private Key _Key;
        private bool _Ctrl;
        private bool _Alt;
        private bool _Shift;
        private string _Name;
        private List<Mode> _Modos;

        #region Propiedades
        public Key Key
        {
            get { return this._Key; }
            set { this._Key = value; }
        }

        public bool Ctrl
        {
            get { return this._Ctrl; }
            set { this._Ctrl = value; }
        }

        public bool Alt
        {
            get { return this._Alt; }
            set { this._Alt = value; }
        }

        public bool Shift
        {
            get { return this._Shift; }
            set { this._Shift = value; }
        }

        /// <summary>
        /// Texto de la combinación tal como se muestra, por ejemplo "Ctrl + A".
        /// </summary>
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        public List<Mode> Modos
        {
            get { return this._Modos; }
            set { this._Modos = value; }
        }

        /// <summary>
        /// Las teclas modificadoras marcadas, juntas.
        /// </summary>
        public ModifierKeys Modificadores
        {
            get
            {
                ModifierKeys modificadores = ModifierKeys.None;
                if (this.Ctrl)
                {
                    modificadores |= ModifierKeys.Control;
                }
                if (this.Alt)
                {
                    modificadores |= ModifierKeys.Alt;
                }
                if (this.Shift)
                {
                    modificadores |= ModifierKeys.Shift;
                }
                return modificadores;
            }
        }
        #endregion Propiedades
    }
}
