using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace App.Midi
{
    internal class EntryParser
    {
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
            // A configuration element holds no entries of its own.
            if (element.Name.ToLower() == DBConstants.Tag_Configuration)
            {
                return;
            }
            // A connect element only groups others, so its child elements are parsed in order and
            // later children add newer entries.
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
                    // Text and comment nodes of one element are joined into a single buffer before
                    // parsing.
                    if (node is XmlText || node is XmlComment)
                    {
                        sb.Append(RemoveComment(node.Value));
                    }
                    node = node.NextSibling;
                }
            }
            // Each record runs from the current position up to a '+'. The text after the '+' up to
            // the next '=' is the value, and the '=' is consumed so the next record starts after
            // it. Text with no '+' left is ignored.
            while (pos < sb.Length)
            {
                int start = pos;
                while (pos < sb.Length && sb[pos] != '+')
                {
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
                    // Skips records whose value would be empty, such as "+=" with nothing between.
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
        /// Cuts each "--" comment up to the end of its line but keeps the newline, then repeats on
        /// the rest, so later lines still get their comments removed.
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

        public void AddEntries(string linePattern, string linePrograms)
        {
            // Key and value are lowercased so stored patterns compare in lower case.
            linePattern = linePattern.Trim().ToLower();
            linePrograms = linePrograms.Trim().ToLower();
            // A blank pattern or value adds nothing.
            if (linePattern.Length == 0 || linePrograms.Length == 0)
            {
                return;
            }
            if (_entryList == null)
            {
                _entryList = new List<Entry>();
            }
            // Only the even-numbered pieces of a '*'-separated pattern become keys. For "a*b*c"
            // the keys "a" and "c" each get the value, and "b" is dropped.
            string[] names = linePattern.Split(new char[] { '*' });
            for (int ix = 0; ix < names.Length; ix += 2)
            {
                string nameValue = names[ix].Trim();
                if (nameValue.Length > 0)
                {
                    _entryList.Add(new Entry(nameValue, linePrograms));
                }
            }

        }
        public string FindValue(string inputName, List<XmlElement> elements)
        {
            if (_entryList != null)
            {
                // Walks from the end so the most recently added entry wins when several patterns
                // match the same element.
                for (int inputIndex = _entryList.Count - 1; inputIndex >= 0; inputIndex--)
                {
                    string patternList = _entryList[inputIndex].Key;
                    char[] delims = { '*' };
                    string[] splitPatternList = patternList.Split(delims);
                    int patternListIndex = splitPatternList.Length - 1;

                    string strippedInputName = splitPatternList[patternListIndex].Trim();
                    // Only the innermost element, the last in the list, is tested, so the list
                    // must not be empty.
                    if (Matches(strippedInputName, elements[elements.Count - 1]))
                    {
                        return _entryList[inputIndex].Value;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An empty pattern matches any element. With '|', the part before it is a tag name and the
        /// part after is compared with the Tag_Id attribute. With '&amp;', the part after is
        /// compared with the Tag_Omni attribute. '|' takes precedence when both appear.
        /// </summary>
        private bool Matches(string patternList, XmlElement element)
        {
            if (patternList.Length == 0)
            {
                return true;
            }
            int uIndex = patternList.IndexOf('|');
            int starOp = patternList.IndexOf('&');
            string unionList = null;
            string starOpList = null;
            string trialList = null;
            if (uIndex >= 0)
            {
                if (uIndex > 0)
                {
                    trialList = patternList.Substring(0, uIndex);
                }
                unionList = patternList.Substring(uIndex + 1);
            }
            else if (starOp >= 0)
            {
                if (starOp > 0)
                {
                    trialList = patternList.Substring(0, starOp);
                }
                starOpList = patternList.Substring(starOp + 1);
            }
            else
            {
                trialList = patternList;
            }
            if (trialList != null)
            {
                if (trialList == element.Name.ToLower())
                {
                    return true;
                }
            }
            if (starOpList != null)
            {
                if (element.GetAttribute(DBConstants.Tag_Omni).ToLower() == starOpList)
                {
                    return true;
                }
            }
            if (unionList != null)
            {
                if (element.GetAttribute(DBConstants.Tag_Id).ToLower() == unionList)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
