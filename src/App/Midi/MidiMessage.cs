namespace App.Midi
{
    /// <summary>
    /// A channel message that addresses a numbered item: a note for SwitchMessage, a program for
    /// ProgramChangeMessage.
    /// </summary>
    public class MidiMessage
    {
        private Stage channel;
        private int number;

        public MidiMessage(Stage channel, int number)
        {
            this.channel = channel;
            this.number = number;
        }

        public Stage Channel
        {
            get { return this.channel; }
        }

        public int Number
        {
            get { return this.number; }
        }
    }
}
