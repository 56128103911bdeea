/// CSharp/UtilitiesCS/MIDIEventsAndControlCodes.cs

using System;
using System.Collections.Generic;


namespace App.Midi
{
    //
    // This helper extension allows HEX constant comparison to MIDI Values
    //
    public static class MidiCodeExtensions
    {


        /// <summary>
        /// Keyed by the numeric value of each code. A valid code missing from this table gets
        /// "UNKNOWN" from GetName.
        /// </summary>
        private static Dictionary<Int32, String> _lookup = new Dictionary<Int32, string>()
        {
            { (Int32)MidiCode.NOTE_OFF,"NOTE_OFF"},
            { (Int32)MidiCode.NOTE_ON,"NOTE_ON"},
            { (Int32)MidiCode.AFTER_TOUCH,"AFTER_TOUCH"},
            { (Int32)MidiCode.CONTROL_CHANGE,"CONTROL_CHANGE"},
            { (Int32)MidiCode.PROGRAM_CHANGE,"PROGRAM_CHANGE"},
            { (Int32)MidiCode.CHANNEL_PRESSURE,"CHANNEL_PRESSURE"},
            { (Int32)MidiCode.PITCH_BEND,"PITCH_BEND"},            
            { (Int32)MidiCode.MIDI_OUT,"MIDI_OUT"},
            { (Int32)MidiCode.ZENBEVIA_BEAT,"ZENBEVIA_BEAT"},
            { (Int32)MidiCode.ZENBEVIA_NOTE,"ZENBEVIA_NOTE"},
            { (Int32)MidiCode.ZENBEVIA_ARCHIVE,"ZENBEVIA_ARCHIVE"},
            { (Int32)MidiCode.ZENBEVIA_PERIODIC,"ZENBEVIA_PERIODIC"},
            { (Int32)MidiCode.ZENBEVIA_DEBUG,"ZENBEVIA_DEBUG"},
            { (Int32)MidiCode.ZENBEVIA_PAUSE,"ZENBEVIA_PAUSE"},
            { (Int32)MidiCode.ZENBEVIA_EVENT,"ZENBEVIA_EVENT"},           
        };


        /// <summary>
        /// Accepts a code that lies in either of two ranges: from MIN_MESSAGE_VALUES to
        /// MAX_MESSAGE_VALUES inclusive, or at or above USER_DEFINED.
        /// </summary>
        public static Boolean IsValidCode(this MidiCode value)
        {
            // Because && binds tighter than ||, this reads as (in standard range) ||
            // (user-defined); a value above MAX_MESSAGE_VALUES but below USER_DEFINED fails both
            // tests and is rejected.
            return (value >= MessageValues.MIN_MESSAGE_VALUES) && (value <= MessageValues.MAX_MESSAGE_VALUES) || (int)value >= MessageValues.USER_DEFINED;

        }

        /// <summary>
        /// Returns quietly for a valid code, so callers can use it as a guard before working with
        /// the value.
        /// </summary>
        public static void ValidateCode(this MidiCode value)
        {
            if (!value.IsValidCode())
            {
                throw new ArgumentException("value not a valid MIDI Message");
            }
        }

        /// <summary>
        /// Returns the table name for a known code, "UNKNOWN" for a valid code without an entry,
        /// and throws for an invalid code.
        /// </summary>
        public static string GetName(this MidiCode value)
        {
            // Runs before the lookup, so an out-of-range code raises ArgumentException instead of
            // coming back as "UNKNOWN".
            value.ValidateCode();

            // Checking the key first keeps the indexer from throwing KeyNotFoundException for a
            // valid code that has no entry.
            if (_lookup.ContainsKey((Int32)value))
            {
                return _lookup[(Int32)value];
            }

            return "UNKNOWN";

        }


    } // MidiCodeExtensions





    //
    // base class of a named MIDI port
    //
    public class NamedItem
    {
        //
        // Constructor
        //
        protected NamedItem(String name)
        {
            // The name is stored as given with no null check, so Name can return null.
            _name = name;
        }

        //
        // the port name
        //                 
        public string Name
        {
            get
            {
                return _name;
            }
        }

        //
        // member variable
        //
        private string _name;
        
    } // NamedItem




    //
    // Exception handling class.
    //
    public class MessageException : ApplicationException
    {

        /// <summary>
        /// The text goes to the ApplicationException base and is read back through its Message
        /// property.
        /// </summary>
        public MessageException(string message) : base(message)
        {
        }

    } // MessageException

} // namespace - App.Midi
