namespace App.Midi
{
    using System;
    using App.Midi;

/// <summary>
/// Reads numbers and texts from a byte table loaded once from an embedded resource, the way
/// StringTable loads its table. Each getter reads the value of its type at the given offset.
/// </summary>
internal static class ConstantTable
{
    internal static readonly byte[] data;
    static ConstantTable()
    {
        if (data == null)
        {
            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ConstantTable");
            data = TableResourceReader.ReadBytes(0, stream);
        }
    }

    internal static int Get(int offset)
    {
        return BitConverter.ToInt32(data, offset);
    }

    internal static int GetInt(int offset)
    {
        return Get(offset);
    }

    internal static int GetInt32(int offset)
    {
        return Get(offset);
    }

    internal static int GetValue(int offset)
    {
        return Get(offset);
    }

    internal static int GetNumber(int offset)
    {
        return Get(offset);
    }

    internal static double GetDouble(int offset)
    {
        return BitConverter.ToDouble(data, offset);
    }

    internal static float GetSingle(int offset)
    {
        return BitConverter.ToSingle(data, offset);
    }

    internal static float GetFloat(int offset)
    {
        return GetSingle(offset);
    }

    internal static char GetChar(int offset)
    {
        return BitConverter.ToChar(data, offset);
    }

    // A text is stored as its byte count (Int32) followed by its UTF-16 bytes.
    internal static string GetString(int offset)
    {
        return System.Text.Encoding.Unicode.GetString(data, offset + 4, Get(offset));
    }
}
}
