using System.Collections.Generic;
using Core.Modelo;

namespace App.Midi
{
    /// <summary>
    /// A driver that sends feedback to the motor faders of its controller: each fader's channel is
    /// given the control whose value it shows.
    /// </summary>
    public interface IMotorFaderFeedback
    {
        void SetFeedbackMappings(Dictionary<Channel, ControlMIDI> mappings);
    }
}
