/*
 * Shows a mapped MIDI value on ValueSlider. The Valor setter stores the value in the base property
 * and mirrors it into the slider, using a ConstantTable value when it is null. ApplyColor also
 * hands the mapping to ContentHost and sizes the slider from the ControlMIDI's ValorMin/ValorMax,
 * with each missing bound falling back separately.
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
    /// Lógica de interacción para MidiSliderAltView.xaml
    /// </summary>
    public partial class MidiSliderAltView : ControlBase
    {
        public MidiSliderAltView()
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
                this.ValueSlider.Value = value ?? ConstantTable.GetInt32(25832);
            }
        }

        public override void ApplyColor(Color color)
        {
            base.ApplyColor(color);
            ContentHost.Mapeado = Mapping;
            ControlMIDI ctrlMIDI;
            // Only ControlMIDI mappings reshape the slider; any other control keeps the previous
            // bounds, and the slider coerces its Value into the new range.
            if ((ctrlMIDI = Mapping.Control as ControlMIDI) != null)
            {
                this.ValueSlider.Minimum = ctrlMIDI.ValorMin ?? ConstantTable.GetInt32(25836);
                this.ValueSlider.Maximum = ctrlMIDI.ValorMax ?? ConstantTable.GetInt32(25840);
            }
        }

        public override void ResetState(bool resetAll = false)
        {
            base.ResetState(resetAll);
            this.ValueSlider.Minimum = ConstantTable.GetDouble(25844);
            this.ValueSlider.Maximum = ConstantTable.GetDouble(25852);
            this.ValueSlider.Value = ConstantTable.GetDouble(25860);
        }
    }
}
