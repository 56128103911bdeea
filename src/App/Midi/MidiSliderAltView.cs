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
            SingletonHolder21.Call(this);
        }

        /// <summary>
        /// The setter stores the value and mirrors it on the slider; a null value shows the table
        /// default at 25832.
        /// </summary>
        public override int? Valor
        {
            get
            {
                return StaticHolder71.Call(this);
            }
            set
            {
                StaticHolder27.Call(this, value);
                SliderValueSetter.Invoke(this.ValueSlider, value ?? ConstantTable.GetInt32(25832));
            }
        }

        /// <summary>
        /// The host panel receives the mapping, and the slider range follows the mapped control,
        /// falling back to table defaults when either end is null.
        /// </summary>
        public override void ApplyColor(Color color)
        {
            base.ApplyColor(color);
            HostMappingSetter.Invoke(ContentHost, Mapping);
            ControlMIDI ctrlMIDI;
            if ((ctrlMIDI = SingletonHolder76.Invoke(Mapping) as ControlMIDI) != null)
            {
                // The minimum is applied before the maximum.
                SliderMinimumSetter.Invoke(this.ValueSlider, ctrlMIDI.ValorMin ?? ConstantTable.GetInt32(25836));
                Delve.Invoke(this.ValueSlider, ctrlMIDI.ValorMax ?? ConstantTable.GetInt32(25840));
            }
        }

        /// <summary>
        /// Restores the slider's minimum, maximum and value to fixed defaults after the base reset,
        /// in that order.
        /// </summary>
        public override void ResetState(bool resetAll = false)
        {
            base.ResetState(resetAll);
            SliderMinimumSetter.Invoke(this.ValueSlider, ConstantTable.GetDouble(25844));
            Delve.Invoke(this.ValueSlider, ConstantTable.GetDouble(25852));
            SliderValueSetter.Invoke(this.ValueSlider, ConstantTable.GetDouble(25860));
        }
    }
}
