/*
 * Parses an array of text entries into a dictionary of key and value strings, sorted by key. The
 * constructor first joins the entries with dots. If the joined text contains a slash, ParseSlashed
 * re-splits it, keeping dots that sit between paired slashes as part of the text, and passes the
 * resulting parts to ParseEntries. Otherwise the original array goes straight to ParseEntries.
 * Lookups trim the key before use, and Keys and Values return copies in sorted key order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace App.Midi
{
    public class QueryParams
    {
        /// <summary>
        /// Because the entries are sorted by key, Keys and Values line up index for index. Add
        /// throws ArgumentException when a key appears twice.
        /// </summary>
        private SortedDictionary<string, string> entries;

        private static readonly char EntrySeparator = '.'; 
        private static readonly char SlashSeparator = '/'; 
        private static readonly string KeyValueSeparator = StringTable.Get(87797); 


        public QueryParams(string[] values)
        {
            entries = new SortedDictionary<string, string>();
            string joined = Join(values);
            if (joined.IndexOf(SlashSeparator) != -1)
            {
                ParseSlashed(joined);
                return;
            }
            ParseEntries(values);
        }



        public string this[string key]
        {
            // Throws KeyNotFoundException when the trimmed key is absent, so call ContainsKey
            // first.
            get { return entries[key.Trim()]; }
        }

        /// <summary>
        /// Gets the Count.
        /// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get { return entries.Count; }
        }


        public string[] Keys
        {
            get
            {
                string[] keys = new string[entries.Keys.Count];
                entries.Keys.CopyTo(keys, 0);
                return keys;
            }
        }

        public string[] Values
        {
            get
            {
                string[] values = new string[entries.Values.Count];
                entries.Values.CopyTo(values, 0);
                return values;
            }
        }

        /// <summary>
        /// For example, {"a","b"} gives "a.b": a dot follows each part and the last dot is then
        /// removed. An empty array gives an empty string.
        /// </summary>
        public static string Join(string[] values)
        {
            StringBuilder builder = new StringBuilder();
            if (values.Length != 0)
            {
                foreach (string part in values)
                {
                    builder.Append(part);
                    builder.Append(EntrySeparator);
                }

                builder.Remove(builder.Length - 1, 1);
            }
            return builder.ToString();
        }

        public bool ContainsKey(string key)
        {
            return entries.ContainsKey(key.Trim());
        }

        //Takes an Array with Entries. Each Entry gets translated into KeyValuePair. Value is everything after 
        //the first separator. Key is everything before it.
        private void ParseEntries(string[] values)
        {            
            string key = string.Empty;
            string value = string.Empty;
            int index = 0;
                        
            foreach (string entry in values)
            {
                // Only the first separator splits the entry, so any later separators stay in the
                // value. An entry without a separator keeps its untrimmed text as the key and gets
                // an empty value.
                index = entry.IndexOf(KeyValueSeparator);
                if (index == -1)
                {
                    key = entry;
                    value = string.Empty; 
                }
                else
                {
                    key = entry.Substring(0, index).Trim().Trim();
                    value = entry.Substring(index + KeyValueSeparator.Length).Trim().Trim();
                }
                entries.Add(key, value);
            }


        }

        /// <summary>
        /// Example with "/a.b/.c": the first slash opens, "a.b" is collected with its dot, and the
        /// closing slash adds it. The outer dot finds current empty and adds nothing, and "c" is
        /// added at the end, giving the parts "a.b" and "c".
        /// </summary>
        private void ParseSlashed(string text)
        {
            List<string> parts = new List<string>();
            string current = string.Empty;
            bool insideSlashes = false;

            // For entrys like /unchangeableText/changeableText/
            foreach (char character in text)
            {
                if (character == SlashSeparator)
                {
                    if(insideSlashes)
                    {
                        if (String.Empty != current)
                        {
                            parts.Add(current);
                            current = string.Empty;
                        }
                        insideSlashes = false;                        
                    }
                    else
                    {
                        // An opening slash does not flush current, so text just before it merges
                        // with the slashed text. For example, "x/y/" yields the single part "xy".
                        insideSlashes = true;
                    }
                }
                else if (character == EntrySeparator && !insideSlashes)
                {
                    if (String.Empty != current)
                    {
                        parts.Add(current);
                        current = string.Empty;
                    }
                }
                else
                {
                    current = current + character;
                }
            }

            if (String.Empty != current)
            {
                parts.Add(current);
            }

            ParseEntries(parts.ToArray());
        }
    }
}
