/*
 * Reads pattern/value rules from the text and comments inside an XML element, stores them as
 * lowercase entries, and later answers which value applies to an XML element. ParseElement skips
 * configuration elements and descends through connect elements. For any other element it strips
 * double-dash comments from the gathered text and splits the text into pairs for AddEntries.
 * FindValue walks the stored entries newest first, asking Matches whether a pattern fits the last
 * element of the supplied list.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace App.Midi
{
    internal class EntryParser
    {
        /// <summary>
        /// One stored rule: a trimmed, lowercase pattern piece and the lowercase value it maps to.
        /// </summary>
        private class Entry
        {
            public string Key;
            public string Value;

            public Entry(string key, string value)
            {
                Key = key;
                Value = value;
            }
        }

        /// <summary>
        /// Stays null until the first accepted entry; FindValue treats null as having no rules.
        /// </summary>
        private List<Entry> _entryList;

        public EntryParser(XmlElement element)
        {
            if (element != null)
            {
                ParseElement(element);
            }
        }

        public void ParseElement(XmlElement element)
        {
            // Names are lowercased before being compared with the tag constants, so a
            // configuration element yields no entries.
            if (element.Name.ToLower() == DBConstants.Tag_Configuration)
            {
                return;
            }
            if (element.Name.ToLower() == DBConstants.Tag_Connect)
            {
                XmlNode node = element.FirstChild;
                while (node != null)
                {
                    if (node is XmlElement)
                    {
                        ParseElement((XmlElement)node);
                    }
                    node = node.NextSibling;
                }
                return;
            }

            int pos = 0;
            StringBuilder sb = new StringBuilder();
            {
                XmlNode node = element.FirstChild;
                while (node != null)
                {
                    if (node is XmlText || node is XmlComment)
                    {
                        sb.Append(RemoveComment(node.Value));
                    }
                    node = node.NextSibling;
                }
            }
            // Each pass reads one record of the form pattern+value=, so 'note+60=' gives pattern
            // 'note' and value '60'.
            while (pos < sb.Length)
            {
                int start = pos;
                while (pos < sb.Length && sb[pos] != '+')
                {
                    // A quoted run is skipped so a '+' inside it does not split, and the pattern
                    // restarts after the closing quote: '"x+y" chord+1=' yields pattern ' chord '.
                    if (sb[pos] == '"')
                    {
                        pos++;
                        while (pos < sb.Length && sb[pos] != '"')
                        {
                            pos++;
                        }
                        start = pos + 1;
                    }
                    pos++;
                }
                if (pos < sb.Length)
                {
                    int split = pos;
                    while (pos < sb.Length && sb[pos] != '=')
                    {
                        pos++;
                    }
                    // A '+' directly followed by '=' gives an empty value and is dropped; a final
                    // record without '=' takes the rest of the text as its value.
                    if (pos - split > 1)
                    {
                        AddEntries(sb.ToString(start, split - start), sb.ToString(split + 1, pos - split - 1));
                    }
                    if (pos < sb.Length)
                    {
                        pos++;
                    }
                }
            }
        }

        /// <summary>
        /// Cuts each '--' up to its line end, keeping the newline, and recurses on the remainder:
        /// 'a--x\nb--y' becomes 'a\nb'.
        /// </summary>
        private string RemoveComment(string line)
        {
            int pos = line.IndexOf("--");
            if (pos < 0)
            {
                return line;
            }
            int endlinePos = line.IndexOf("\n", pos + 2);
            if (endlinePos < 0)
            {
                return line.Substring(0, pos);
            }
            return string.Concat(line.Substring(0, pos), "\n", RemoveComment(line.Substring(endlinePos + 1)));
        }

        public void AddEntries(string pattern, string value)
        {
            pattern = pattern.Trim().ToLower();
            value = value.Trim().ToLower();
            if (pattern.Length == 0 || value.Length == 0)
            {
                return;
            }
            if (_entryList == null)
            {
                _entryList = new List<Entry>();
            }
            // Only the even-numbered pieces between '*' become keys, each with the same value:
            // 'a*b*c' stores 'a' and 'c'.
            string[] keys = pattern.Split(new char[] { '*' });
            for (int i = 0; i < keys.Length; i += 2)
            {
                string key = keys[i].Trim();
                if (key.Length > 0)
                {
                    _entryList.Add(new Entry(key, value));
                }
            }

        }
        public string FindValue(string inputName, List<XmlElement> elements)
        {
            if (_entryList != null)
            {
                // Scanning from the end lets the most recently added matching entry win; elements
                // must be non-empty once any entry exists.
                for (int index = _entryList.Count - 1; index >= 0; index--)
                {
                    string pattern = _entryList[index].Key;
                    char[] delims = { '*' };
                    string[] patternParts = pattern.Split(delims);
                    int lastPartIndex = patternParts.Length - 1;

                    string lastPart = patternParts[lastPartIndex].Trim();
                    if (Matches(lastPart, elements[elements.Count - 1]))
                    {
                        return _entryList[index].Value;
                    }
                }
            }
            return null;
        }

        private bool Matches(string pattern, XmlElement element)
        {
            // An empty pattern matches any element.
            if (pattern.Length == 0)
            {
                return true;
            }
            int idMarkIndex = pattern.IndexOf('|');
            int omniMarkIndex = pattern.IndexOf('&');
            string id = null;
            string omni = null;
            string tagName = null;
            // '|' is checked before '&', so in 'a|b&c' the id is 'b&c'; a leading mark leaves
            // tagName null.
            if (idMarkIndex >= 0)
            {
                if (idMarkIndex > 0)
                {
                    tagName = pattern.Substring(0, idMarkIndex);
                }
                id = pattern.Substring(idMarkIndex + 1);
            }
            else if (omniMarkIndex >= 0)
            {
                if (omniMarkIndex > 0)
                {
                    tagName = pattern.Substring(0, omniMarkIndex);
                }
                omni = pattern.Substring(omniMarkIndex + 1);
            }
            else
            {
                tagName = pattern;
            }
            // The parts are alternatives: 'note|5' matches an element named note or one whose
            // Tag_Id attribute is 5. A missing attribute compares as an empty string.
            if (tagName != null)
            {
                if (tagName == element.Name.ToLower())
                {
                    return true;
                }
            }
            if (omni != null)
            {
                if (element.GetAttribute(DBConstants.Tag_Omni).ToLower() == omni)
                {
                    return true;
                }
            }
            if (id != null)
            {
                if (element.GetAttribute(DBConstants.Tag_Id).ToLower() == id)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
