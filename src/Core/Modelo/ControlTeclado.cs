using System.Collections.Generic;
using System.Windows.Input;

namespace Core.Modelo
{
    /// <summary>
    /// Determina el código de tecla/Control mediante Key sin modificar (ControlKey) y las teclas de modifiación por separado (_Shift, _Control, _Alt).
    /// Sólo se tienen en cuenta Shift+ControlKey+Alt X, no Shift+Ctrl sin más, a secas. Vamos, si usas esta clase, hay que tener en cuenta que se ignoran las pulsaciones (KeyDown) de teclas de modificación.
    /// Retorna el control con los modificadores en un orden fijo, no en el orden en el que se han pulsado.
    /// </summary>
    public class ControlTeclado : Control
    {
        /// <summary>
        /// These key-code limits are static and shared by all keyboard controls: the values the
        /// keyboard hook sends on a release and on a press, set when the hook is made.
        /// </summary>
        public static int ValorTeclaSoltada;
        public static int ValorTeclaPulsada;

        private Key _Tecla;
        private bool _Control;
        private bool _Alt;
        private bool _Shift;

        #region Propiedades
        public Key Tecla
        {
            get { return this._Tecla; }
            set { this._Tecla = value; }
        }

        public bool Control
        {
            get { return this._Control; }
            set { this._Control = value; }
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
        #endregion Propiedades

        #region Métodos
        public ControlTeclado()
        {
            // Every keyboard control reports the fixed device id "Teclado" unless someone changes
            // it.
            this.IdDispositivo = "Teclado";
        }

        /// <summary>
        /// Modifiers always print as Control, Shift, Alt, then the key, whatever order they were
        /// pressed in. For example, Shift+Ctrl+A gives "... Control Shift A".
        /// </summary>
        public override string Describe()
        {
            List<string> teclas = new List<string>();
            if (this.Control)
            {
                teclas.Add("Control");
            }

            if (this.Shift)
            {
                teclas.Add("Shift");
            }

            if (this.Alt)
            {
                teclas.Add("Alt");
            }

            teclas.Add(this.Tecla.ToString());
            return base.Describe() + " " + string.Join(" ", teclas);
        }

        public override bool MatchesMinValue(int valor)
        {
            // Compares against the shared static ValorTeclaSoltada, not a per-control value.
            return valor == ControlTeclado.ValorTeclaSoltada;
        }

        public override bool MatchesMaxValue(int valor)
        {
            return ControlTeclado.ValorTeclaPulsada == valor;
        }

        /// <summary>
        /// Two controls are equal only when the key and all three modifiers match. IdDispositivo is
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            ControlTeclado otro = obj as ControlTeclado;
            if (otro != null)
            {
                if (this.Control == otro.Control)
                {
                    if (this.Alt == otro.Alt)
                    {
                        if (this.Shift == otro.Shift)
                        {
                            return this._Tecla == otro._Tecla;
                        }
                    }
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            // The modifier weights 2, 5 and 9 give all eight combinations distinct sums, from 0 to
            // 16. The sum is multiplied by 7 and the key code is added, so Shift+Alt with key code
            // 44 gives 11*7+44=121.
            int hash = 0;
            if (this.Shift) { hash += 2; }
            if (this.Control) { hash += 5; }
            if (this.Alt) { hash += 9; }
            // Different modifier and key pairs can still give the same hash. That is allowed,
            // because Equals makes the final decision.
            hash *= 7;
            hash += (int)this._Tecla;
            return hash;
        }
        #endregion
    }
}
