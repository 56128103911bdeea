namespace App.Midi
{
    /// <summary>
    /// A control change: controller number (ErrorCode holds the controller numbers) and value.
    /// </summary>
    public class ControlChangeMessage
    {
        private Stage channel;
        private ErrorCode control;
        private int value;

        public ControlChangeMessage(Stage channel, ErrorCode control, int value)
        {
            this.channel = channel;
            this.control = control;
            this.value = value;
        }

        public Stage Channel
        {
            get { return this.channel; }
        }

        public ErrorCode Control
        {
            get { return this.control; }
        }

        public int Value
        {
            get { return this.value; }
        }
    }
}
