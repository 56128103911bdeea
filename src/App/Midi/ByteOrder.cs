namespace App.Midi
{
    /// <summary>
    /// Byte order of values on the wire: network order, most significant byte first.
    /// </summary>
    public static class ByteOrder
    {
        public static bool IsLittleEndian
        {
            get { return false; }
        }
    }
}
