/*
 * Displays a mapped control's MIDI value on ValueSlider. Setting Valor saves it through the base
 * property and copies it to the slider, replacing null with a ConstantTable value. ApplyColor
 * passes the mapping to ContentHost and bounds the slider by the ControlMIDI range, replacing each
 * null bound on its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using App.Midi;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// Lógica de interacción para MidiSliderView.xaml
    /// </summary>
    public partial class MidiSliderView : ControlBase
    {
        public MidiSliderView()
        {
            this.InitializeComponent();
        }

        public override int? Valor
        {
            get
            {
                return base.Valor;
            }
            set
            {
                base.Valor = value;
                this.ValueSlider.Value = value ?? ConstantTable.GetInt32(25776);
            }
        }

        public override void ApplyColor(Color color)
        {
            base.ApplyColor(color);
            ContentHost.Mapeado = Mapping;
            ControlMIDI ctrlMIDI;
            if ((ctrlMIDI = Mapping.Control as ControlMIDI) != null)
            {
                this.ValueSlider.Minimum = ctrlMIDI.ValorMin ?? ConstantTable.GetInt32(25780);
                this.ValueSlider.Maximum = ctrlMIDI.ValorMax ?? ConstantTable.GetInt32(25784);
            }
        }

        /// <summary>
        /// Lets the base reset first, then puts the slider's minimum, maximum and value back to
        /// ConstantTable defaults, discarding any range ApplyColor set.
        /// </summary>
        public override void ResetState(bool resetAll = false)
        {
            base.ResetState(resetAll);
            this.ValueSlider.Minimum = ConstantTable.GetDouble(25788);
            this.ValueSlider.Maximum = ConstantTable.GetDouble(25796);
            this.ValueSlider.Value = ConstantTable.GetDouble(25804);
        }
    }
}
