using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Base of the controls that show one action mapping: it holds the mapping, the last value
    /// received for it and the colour that tells its state.
    /// </summary>
    public class ControlBase : UserControl
    {
        public static readonly DependencyProperty ValorProperty = DependencyProperty.Register("Valor", typeof(int?), typeof(ControlBase));

        private Mapeado mapping;

        /// <summary>
        /// The action and the control mapped to it.
        /// </summary>
        public Mapeado Mapping
        {
            get { return mapping; }
            set { mapping = value; }
        }

        /// <summary>
        /// The last value received for the mapped control; null when there is none.
        /// </summary>
        public virtual int? Valor
        {
            get { return (int?)GetValue(ValorProperty); }
            set { SetValue(ValorProperty, value); }
        }

        /// <summary>
        /// Binds the control to a mapping and shows it: tinted when a control is mapped, plain
        /// otherwise.
        /// </summary>
        public void Setup(Mapeado mapeado)
        {
            this.Mapping = mapeado;
            this.ApplyColor(mapeado.Control != null ? Colors.LightGreen : Colors.Transparent);
        }

        /// <summary>
        /// Shows the mapping state with the given colour. Subclasses also refresh the views of the
        /// mapping here.
        /// </summary>
        public virtual void ApplyColor(Color color)
        {
            this.Background = new SolidColorBrush(color);
        }

        /// <summary>
        /// Clears the received value; resetAll also removes the mapped control from the mapping.
        /// </summary>
        public virtual void ResetState(bool resetAll = false)
        {
            this.Valor = null;
            if (resetAll && this.Mapping != null)
            {
                this.Mapping.Control = null;
                this.ApplyColor(Colors.Transparent);
            }
        }
    }
}
