/*
 * Loads a byte table once from an embedded assembly resource, then serves strings from it; each
 * entry is a length prefix followed by UTF-16 text, and callers pass the entry's byte offset.
 */
namespace App.Midi
{
    using App.Midi;

internal class StringTable
{
    internal static readonly byte[] data;
    static StringTable()
    {
        if (data == null)
        {
            // The resource name is stored as Base64 and converted to UTF-8 text before the lookup.
            string resourceName = "T3NpTUlESVQxJA==";
            byte[] nameBytes = System.Convert.FromBase64String(resourceName);
            resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

            System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
            data = TableResourceReader.ReadBytes(97, stream);
        }
    }
    internal static string Get(int offset)
    {
        int length = 0;
        // A leading 0 bit means a one-byte prefix, 10 means two bytes with 14 length bits, and 11
        // means four bytes with 30 bits; for example, 0x81 0x04 gives length 260, with the text
        // starting at offset+2.
        if ((data[offset] & 0x80) == 0)
        {
            length = data[offset];
            offset += 1;
        }
        else if ((data[offset] & 0x40) == 0)
        {
            length =
            ((data[offset] & ~0x80) << 8);
            length |= data[offset + 1];
            offset += 2;
        }
        else
        {
            length =
            ((data[offset] & ~0xC0) << 24);
            length |= (data[offset + 1] << 16);
            length |= (data[offset + 2] << 8);
            length |= (data[offset + 3]);
            offset += 4;
        }
        if (length < 1)
        {
            return string.Empty;
        }

        string text;
        // Length counts bytes, not characters.
        text = System.Text.Encoding.Unicode.GetString(data, offset,
       length);

        return string.Intern(text);
    }

    internal static string GetString(int offset)
    {
        return Get(offset);
    }
}
}
