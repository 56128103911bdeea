using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Core.Modelo;

namespace App.Midi
{
    internal static class AllocMemory
    {
        internal static nint Invoke(int size)
        {
            return Marshal.AllocHGlobal(size);
        }
    }

    internal static class ChannelReader
    {
        internal static int? Invoke(ControlMIDI control)
        {
            return control.Canal;
        }
    }

    internal static class ControlNumberReader
    {
        internal static int? Invoke(ControlMIDI control)
        {
            return control.Shift;
        }
    }

    internal static class ControllerFlagReader
    {
        internal static bool Invoke(ControladorMIDI controller)
        {
            return controller.KorgModoNativo;
        }
    }

    internal static class ControllerIdReader
    {
        internal static string Invoke(ControladorMIDI controller)
        {
            return controller.NombreDispositivo;
        }
    }

    internal static class ControllerModelReader
    {
        internal static ModelosControladoresMIDIEnum Invoke(ControladorMIDI controller)
        {
            return controller.Modelo;
        }
    }

    internal static class ControllerTextReader
    {
        internal static string Invoke(ControladorMIDI controller)
        {
            return controller.Nombre;
        }
    }

    internal static class CopyToPointer
    {
        internal static void Invoke(Native.ByteBuffer structure, nint pointer, bool deleteOld)
        {
            Marshal.StructureToPtr(structure, pointer, deleteOld);
        }
    }

    internal static class Exceptions
    {
        internal static Exception Invoke(string message)
        {
            return new InvalidOperationException(message);
        }
    }

    internal static class Insignia
    {
        internal static void Invoke(nint pointer)
        {
            Marshal.FreeHGlobal(pointer);
        }
    }

    internal static class MaxValueReader
    {
        internal static int? Invoke(ControlMIDI control)
        {
            return control.ValorMax;
        }
    }

    internal static class MinValueReader
    {
        internal static int? Invoke(ControlMIDI control)
        {
            return control.ValorMin;
        }
    }

    internal static class Nook2
    {
        internal static ReadOnlyCollection<NativeHandle> Invoke(NativeHandle[] items)
        {
            return new ReadOnlyCollection<NativeHandle>(items);
        }
    }

    internal static class NumberSetter
    {
        internal static void Invoke(ControlMIDI control, int number)
        {
            control.Direccion = number;
        }
    }

    internal static class StaticHolder09
    {
        internal static nuint Invoke(uint value)
        {
            return (nuint)value;
        }
    }

    internal static class ToNativeSize
    {
        internal static nuint Invoke(ulong value)
        {
            return (nuint)value;
        }
    }

    internal static class TypeSize
    {
        internal static int Invoke(Type type)
        {
            return Marshal.SizeOf(type);
        }
    }

    internal static class ValueHolder107
    {
        internal static int? Invoke(ControlMIDI control)
        {
            return control.Direccion;
        }
    }

    internal static class ValueHolder1102
    {
        internal static object Invoke()
        {
            return new object();
        }
    }

    internal static class ValueHolder1210
    {
        internal static void Invoke(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }

    internal static class ValueHolder552
    {
        internal static StringBuilder Invoke(int capacity)
        {
            return new StringBuilder(capacity);
        }
    }

    internal static class ValueHolder742
    {
        internal static string Invoke(MidiDeviceEntry entry)
        {
            return entry.Name;
        }
    }

    internal static class WriteByteAt
    {
        internal static void Invoke(nint pointer, int offset, byte value)
        {
            Marshal.WriteByte(pointer, offset, value);
        }
    }
}
