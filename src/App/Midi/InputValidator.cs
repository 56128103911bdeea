namespace App.Midi
{
    /// <summary>
    /// Checks the texts typed for an OSC destination: the OSC address (path) and the UDP port.
    /// </summary>
    internal static class InputValidator
    {
        /// <summary>
        /// Characters OSC 1.0 does not allow in an address; they have a meaning in address
        /// patterns.
        /// </summary>
        private static readonly char[] reservedCharacters = new char[] { ' ', '#', '*', ',', '?', '[', ']', '{', '}' };

        /// <summary>
        /// An OSC address starts with '/' and holds none of the reserved characters, e.g.
        /// "/mixer/fader1".
        /// </summary>
        internal static bool IsValidAddress(string text)
        {
            return !string.IsNullOrEmpty(text)
                && text[0] == '/'
                && text.IndexOfAny(reservedCharacters) < 0;
        }

        /// <summary>
        /// A port is a whole number from 1 to 65535, so Convert.ToUInt16 and int.Parse accept
        /// every text that passes.
        /// </summary>
        internal static bool IsValidPort(string text)
        {
            ushort port;
            return ushort.TryParse(text, out port) && port > 0;
        }
    }
}
