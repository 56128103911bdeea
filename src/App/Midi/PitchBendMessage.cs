namespace App.Midi
{
    /// <summary>
    /// A pitch bend: the 14-bit value, 0 to 16383, that motor faders send and receive.
    /// </summary>
    public class PitchBendMessage
    {
        private Channel channel;
        private int value;

        public PitchBendMessage(Channel channel, int value)
        {
            this.channel = channel;
            this.value = value;
        }

        public Channel Channel
        {
            get { return this.channel; }
        }

        public int Value
        {
            get { return this.value; }
        }
    }
}
