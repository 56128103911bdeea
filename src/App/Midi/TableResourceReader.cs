namespace App.Midi
{
    using System.IO;

/// <summary>
/// Loads the hidden tables' resources: returns a resource's bytes as they are stored, decoding nothing.
/// </summary>
internal static class TableResourceReader
{
    internal static byte[] ReadBytes(int key, Stream stream)
    {
        using (MemoryStream copy = new MemoryStream())
        {
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
}
