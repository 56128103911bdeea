using System.Collections.Generic;
using System.Linq;
using NAudio.Midi;

namespace App.Midi
{
    /// <summary>
    /// One installed MIDI port as the device lists show it: its name and its port object, an
    /// MidiInputPort for an input, a MidiOutputPort for an output. Each list is built once, so
    /// every caller shares the same port objects and the same entries.
    /// </summary>
    public class MidiDeviceEntry
    {
        private static List<MidiDeviceEntry> inputDevices;
        private static List<MidiDeviceEntry> outputDevices;

        private string name;
        private object device;

        public MidiDeviceEntry(string name, object device)
        {
            this.name = name;
            this.device = device;
        }

        public string Name
        {
            get { return this.name; }
        }

        public object Device
        {
            get { return this.device; }
        }

        public static List<MidiDeviceEntry> InputDevices
        {
            get
            {
                if (inputDevices == null)
                {
                    List<MidiDeviceEntry> entries = new List<MidiDeviceEntry>();
                    for (int i = 0; i < MidiIn.NumberOfDevices; i++)
                        entries.Add(new MidiDeviceEntry(MidiIn.DeviceInfo(i).ProductName, new MidiInputPort(i)));
                    inputDevices = entries;
                }
                return inputDevices;
            }
        }

        public static List<MidiDeviceEntry> OutputDevices
        {
            get
            {
                if (outputDevices == null)
                    outputDevices = MidiOutputPort.Instances.Select(handle => new MidiDeviceEntry(handle.Name, handle)).ToList();
                return outputDevices;
            }
        }

    }
}
