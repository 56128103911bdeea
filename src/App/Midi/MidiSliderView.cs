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
            ComponentInitializer.Call(this);
        }

        /// <summary>
        /// The setter stores the value first and then mirrors it on the slider; a null value shows
        /// the table default at 25776.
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
                SliderValueSetter.Invoke(this.ValueSlider, value ?? ConstantTable.GetInt32(25776));
            }
        }

        /// <summary>
        /// The slider range follows the mapped control's minimum and maximum, with table defaults
        /// standing in for either when it is null.
        /// </summary>
        public override void ApplyColor(Color color)
        {
            base.ApplyColor(color);
            HostMappingSetter.Invoke(ContentHost, Mapping);
            ControlMIDI ctrlMIDI;
            if ((ctrlMIDI = SingletonHolder76.Invoke(Mapping) as ControlMIDI) != null)
            {
                // The minimum is set before the maximum.
                SliderMinimumSetter.Invoke(this.ValueSlider, ctrlMIDI.ValorMin ?? ConstantTable.GetInt32(25780));
                Delve.Invoke(this.ValueSlider, ctrlMIDI.ValorMax ?? ConstantTable.GetInt32(25784));
            }
        }

        /// <summary>
        /// Restores the slider's minimum, maximum and value to fixed defaults after the base reset,
        /// in that order.
        /// </summary>
        public override void ResetState(bool resetAll = false)
        {
            base.ResetState(resetAll);
            SliderMinimumSetter.Invoke(this.ValueSlider, ConstantTable.GetDouble(25788));
            Delve.Invoke(this.ValueSlider, ConstantTable.GetDouble(25796));
            SliderValueSetter.Invoke(this.ValueSlider, ConstantTable.GetDouble(25804));
        }
    }
}
