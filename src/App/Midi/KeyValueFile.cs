using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace App.Midi
{
    /// <summary>
    /// Reads a text file of key/value entries, one per line, split the way QueryParams splits its
    /// entries.
    /// </summary>
    internal static class KeyValueFile
    {
        internal static Dictionary<string, string> Read(string path)
        {
            QueryParams entries = new QueryParams(File.ReadAllLines(path));
            return entries.Keys.ToDictionary(key => key, key => entries[key]);
        }
    }
}
