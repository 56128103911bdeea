/*
 * Subclass of ControladorMIDI that XmlSerializer reads and writes under the type name
 * ControladorMIDIT1.
 */
using System.Xml.Serialization;
using Core.Modelo;

namespace App.Midi
{
    [XmlType("ControladorMIDIT1")]
    public class MidiControllerT1 : ControladorMIDI
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances.
        /// </summary>
        public MidiControllerT1()
        {
        }
    }
}
