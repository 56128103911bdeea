namespace App.Midi
{
    /// <summary>
    /// A note on or note off. A note off, or a note on with velocity 0, has Velocity 0.
    /// </summary>
    public class NoteOnOffMessage : MidiMessage
    {
        private int velocity;

        public NoteOnOffMessage(Channel channel, int note, int velocity)
            : base(channel, note)
        {
            this.velocity = velocity;
        }

        public int Velocity
        {
            get { return this.velocity; }
        }
    }
}
