using Core.Modelo;
using System.Collections.Generic;

namespace App.Midi
{
    public interface IMidiBindingSource
    {
        /// <summary>
        /// Looks up the binding registered for a channel.
        /// </summary>
        ControlMIDI BuildControl(Channel channel);
        Dictionary<Channel, bool> ControlStates { get; }

        void RegisterControl(ControlMIDI control);

        /// <summary>
        /// Reports whether the control has a binding at the given value.
        /// </summary>
        bool TrySendFaderValue(ControlMIDI control, int value);

        string Label { get; }
    }
}
