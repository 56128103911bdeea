namespace App.Midi {
    using Core.Modelo;

    /// <summary>
    /// Driver for controllers marked as iRig (ControladorMIDI.esControladorIRig); it receives and
    /// sends like the plain MIDI controller driver.
    /// </summary>
    internal class MIDIiRig_MK2 : MidiParameterControl {
        public MIDIiRig_MK2(ControladorMIDI controller)
            : base(controller) { }
    }
}
