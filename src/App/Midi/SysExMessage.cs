namespace App.Midi
{
    /// <summary>
    /// A system exclusive message; Data holds every byte from 0xF0 to 0xF7.
    /// </summary>
    public class SysExMessage
    {
        private byte[] data;

        public SysExMessage(byte[] data)
        {
            this.data = data;
        }

        public byte[] Data
        {
            get { return this.data; }
        }
    }
}
