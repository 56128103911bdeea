namespace App.Midi
{
    /// <summary>
    /// A control change: controller number (MidiCode holds the controller numbers) and value.
    /// </summary>
    public class ControlChangeMessage
    {
        private Channel channel;
        private MidiCode control;
        private int value;

        public ControlChangeMessage(Channel channel, MidiCode control, int value)
        {
            this.channel = channel;
            this.control = control;
            this.value = value;
        }

        public Channel Channel
        {
            get { return this.channel; }
        }

        public MidiCode Control
        {
            get { return this.control; }
        }

        public int Value
        {
            get { return this.value; }
        }
    }
}
