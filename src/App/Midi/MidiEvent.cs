namespace App.Midi
{
    /// <summary>
    /// A pitch bend: the 14-bit value, 0 to 16383, that motor faders send and receive.
    /// </summary>
    public class MidiEvent
    {
        private Stage channel;
        private int value;

        public MidiEvent(Stage channel, int value)
        {
            this.channel = channel;
            this.value = value;
        }

        public Stage Channel
        {
            get { return this.channel; }
        }

        public int Value
        {
            get { return this.value; }
        }
    }
}
