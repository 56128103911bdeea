using System;
using System.ServiceProcess;
using System.Windows;
using System.Windows.Controls;

namespace App.Midi
{
    /// <summary>
    /// Field order is the memory layout, since structs default to sequential layout; reordering or
    /// inserting fields changes what native code reads.
    /// </summary>
    internal struct Header
    {
        public int Width;

        public int Height;

        public uint Flags;

        public uint Mask;

        public uint Stamp;

        /// <summary>
        /// Pointer-sized, so the record's total size differs between 32-bit and 64-bit processes.
        /// </summary>
        public IntPtr Handle;
    }

    public enum MidiCode : int
    {
        /// <summary>
        /// Controller numbers of control change messages.
        /// </summary>
        ModulationWheel = 1,
        DataEntryMSB = 6,
        Volume = 7,
        Pan = 10,
        Expression = 11,
        DataEntryLSB = 38,
        SustainPedal = 64,
        ReverbLevel = 91,
        TremoloLevel = 92,
        ChorusLevel = 93,
        DetuneLevel = 94,
        PhaserLevel = 95,
        NonRegisteredParameterLSB = 98,
        NonRegisteredParameterMSB = 99,
        RegisteredParameterLSB = 100,
        RegisteredParameterMSB = 101,
        ResetAllControllers = 121,
        AllNotesOff = 123,
        /// <summary>
        /// Channel message status bytes (upper nibble, channel 0).
        /// </summary>
        NOTE_OFF = 0x80,
        NOTE_ON = 0x90,
        AFTER_TOUCH = 0xA0,
        CONTROL_CHANGE = 0xB0,
        PROGRAM_CHANGE = 0xC0,
        CHANNEL_PRESSURE = 0xD0,
        PITCH_BEND = 0xE0,
        /// <summary>
        /// User-defined codes, above every status byte (see MessageValues.USER_DEFINED).
        /// </summary>
        MIDI_OUT = 0x100,
        ZENBEVIA_BEAT = 0x101,
        ZENBEVIA_NOTE = 0x102,
        ZENBEVIA_ARCHIVE = 0x103,
        ZENBEVIA_PERIODIC = 0x104,
        ZENBEVIA_DEBUG = 0x105,
        ZENBEVIA_PAUSE = 0x106,
        ZENBEVIA_EVENT = 0x107,
    }

    public enum Mode : int
    {
        /// <summary>
        /// Zero is the default of an unset field, so unset means None.
        /// </summary>
        None = 0,
        First = 1,
        Second = 2,
        Third = 3,
        /// <summary>
        /// Kinds of input device (DispositivoEntrada.TipoDispositivo).
        /// </summary>
        ControladorMIDI = 4,
        Teclado = 5,
        ControladorOSC = 6,
        Promiscuo = 7,
        /// <summary>
        /// Mode of a keyboard shortcut action (AccionShortcut.Modos).
        /// </summary>
        Shortcut = 8,
    }

    public enum AssignmentState : int
    {
        Off = 0,
        On = 1,
        /// <summary>
        /// Assignment states of a host tracked by DeviceMapper.
        /// </summary>
        Idle = 2,
        Pending = 3,
        Assigned = 4,
    }
}
