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

    public enum ErrorCode : int
    {
        Ready = 1,
        Busy = 6,
        Idle = 7,
        Paused = 10,
        Stopped = 11,
        Failed = 38,
        Pending = 64,
        Queued = 91,
        Running = 92,
        Retrying = 93,
        Expired = 94,
        Cancelled = 95,
        Rejected = 98,
        Accepted = 99,
        Closed = 100,
        Opened = 101,
        Locked = 121,
        Unlocked = 123,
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
    }

    public enum Toggle : int
    {
        Off = 0,
        On = 1,
    }
}
