namespace App.Midi
{
    using System.IO;

/// <summary>
/// Loads the hidden tables' resources: returns a resource's bytes as they are stored, decoding nothing.
/// </summary>
internal static class c8eb2354509e19e6b0561f017daf49f89
{
    internal static byte[] c06aa16cd6d22930fd7145ef178911308(int key, Stream stream)
    {
        using (MemoryStream copy = new MemoryStream())
        {
            stream.CopyTo(copy);
            return copy.ToArray();
        }
    }
}
}
