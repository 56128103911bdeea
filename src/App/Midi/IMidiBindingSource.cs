using Core.Modelo;
using System.Collections.Generic;

namespace App.Midi
{
    public interface IMidiBindingSource
    {
        /// <summary>
        /// Looks up the binding registered for a stage.
        /// </summary>
        ControlMIDI ResolveControl(Stage stage);
        Dictionary<Stage, bool> ControlStates { get; }

        void RegisterControl(ControlMIDI control);

        /// <summary>
        /// Reports whether the control has a binding at the given level.
        /// </summary>
        bool HasBinding(ControlMIDI control, int level);

        string Label { get; }
    }
}
