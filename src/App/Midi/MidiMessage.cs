namespace App.Midi
{
    /// <summary>
    /// A channel message that addresses a numbered item: a note for NoteOnOffMessage, a program for
    /// ProgramChangeMessage.
    /// </summary>
    public class MidiMessage
    {
        private Channel channel;
        private int number;

        public MidiMessage(Channel channel, int number)
        {
            this.channel = channel;
            this.number = number;
        }

        public Channel Channel
        {
            get { return this.channel; }
        }

        public int Number
        {
            get { return this.number; }
        }
    }
}
