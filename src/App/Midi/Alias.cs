namespace App.Midi
{
    /// <summary>
    /// Names of the board's messages and the OSC addresses they are sent to. The message names
    /// are the prefixes of the actions' Mensaje (for example "pitchbend" in "pitchbend3"); the
    /// address formats take the number that follows the prefix.
    /// </summary>
    internal static class Alias
    {
        internal const string ct_prefijo_osc = "/";

        internal static class cpTablero
        {
            internal const string pitchbend = "pitchbend";
            internal const string control = "control";
            internal const string noteOn = "noteOn";
            internal const string noteOff = "noteOff";
            internal const string aftertouchcontrol = "aftertouchcontrol";
            internal const string aftertouchnote = "aftertouchnote";
            internal const string NoteOn_ON = "NoteOn_ON";
            internal const string NoteOn_OFF = "NoteOn_OFF";
            internal const string NoteOff_ON = "NoteOff_ON";
            internal const string NoteOff_OFF = "NoteOff_OFF";
            internal const string Aftertouch_Nota_ON = "Aftertouch_Nota_ON";
            internal const string cambioDeSet = "cambioDeSet";
            internal const string Boton_ON = "Boton_ON";
            internal const string BotonNotaON = "BotonNotaON";
        }

        internal static class cpMidiHost
        {
            internal const string pitchbend = ct_prefijo_osc + "pitchbend/{0}";
            internal const string control = ct_prefijo_osc + "control/{0}";
            internal const string noteOn = ct_prefijo_osc + "noteOn/{0}";
            internal const string noteOff = ct_prefijo_osc + "noteOff/{0}";
            internal const string aftertouchcontrol = ct_prefijo_osc + "aftertouchcontrol/{0}";
            internal const string aftertouchnote = ct_prefijo_osc + "aftertouchnote/{0}";
        }

        internal static class cpOsJob
        {
            internal const string pad = "pad";
        }
    }
}
