namespace App.Midi
{
    /// <summary>
    /// A program change; Number is the program.
    /// </summary>
    public class ProgramChangeMessage : MidiMessage
    {
        public ProgramChangeMessage(Channel channel, int program)
            : base(channel, program)
        {
        }
    }
}
