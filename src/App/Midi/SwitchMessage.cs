namespace App.Midi
{
    /// <summary>
    /// A note on or note off. State is the velocity; a note off, or a note on with velocity 0,
    /// has State 0.
    /// </summary>
    public class SwitchMessage : MidiMessage
    {
        private int state;

        public SwitchMessage(Stage channel, int note, int state)
            : base(channel, note)
        {
            this.state = state;
        }

        public int State
        {
            get { return this.state; }
        }
    }
}
