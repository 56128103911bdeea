/*
 * Looks up values in delimited key/value text and parses length strings that carry unit suffixes,
 * converting each unit to one common scale. One unit is measured against a reference length, which
 * is parsed by the same routine. It also writes layout attributes onto an XML element and copies
 * one attribute from a source element under a new name. All separators, suffixes, offsets and
 * factors come from ConstantTable or StringTable.
 */
using System.Xml;

namespace App.Midi
{
    public static partial class ElementParser
    {
        /// <summary>
        /// Splits text into pairs on one separator character, then splits each pair on a second
        /// one. A pair counts only when it gives exactly two parts, so a pair holding the inner
        /// separator twice is skipped. Keys match after trimming and lowercasing, and the first
        /// match wins. Null text or no match gives null.
        /// </summary>
        private static string FindKeyedValue(string text, string key)
        {
            if (text != null)
            {
                key = key.ToLower();
                string[] pairs = text.Split(new char[] { (char)ConstantTable.GetInt32(5400) });
                for (int i = 0; i < pairs.Length; i++)
                {
                    string[] parts = pairs[i].Split(new char[] { (char)ConstantTable.GetInt32(5416) });
                    if (parts.Length == 2)
                    {
                        if (parts[0].Trim().ToLower() == key)
                        {
                            return parts[1].Trim();
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Each unit branch strips its suffix before parsing; on a parse failure value falls back
        /// to a constant, so the return value comes only from double.IsNaN.
        /// </summary>
        private static bool TryParseLength(string text, out double value)
        {
            // This default stays only when text is null, because every branch below assigns value
            // again.
            value = ConstantTable.GetDouble(5436);
            if (text != null)
            {
                text = text.Trim().ToLower();
                if (text.EndsWith(StringTable.Get(5281)))
                {
                    text = text.Substring(ConstantTable.GetInt32(5444), text.Length - ConstantTable.GetInt32(5448));
                    if (double.TryParse(text, out value))
                    {
                        // The parsed number is rescaled by the ratio of two table factors.
                        value = value * ConstantTable.GetDouble(5452) / ConstantTable.GetDouble(5460);
                    }
                    else
                    {
                        value = ConstantTable.GetDouble(5468);
                    }
                }
                else if (text.EndsWith(StringTable.Get(1382)))
                {
                    text = text.Substring(ConstantTable.GetInt32(5476), text.Length - ConstantTable.GetInt32(5480));
                    if (!double.TryParse(text, out value))
                    {
                        value = ConstantTable.GetDouble(5484);
                    }
                }
                else if (text.EndsWith(StringTable.Get(5301)))
                {
                    text = text.Substring(ConstantTable.GetInt32(5492), text.Length - ConstantTable.GetInt32(5496));
                    if (!double.TryParse(text, out value))
                    {
                        value = ConstantTable.GetDouble(5500);
                    }
                    double reference = ConstantTable.GetDouble(5508);
                    // The reference string goes through this same method, so it can carry a unit
                    // suffix of its own. Its bool result is not used.
                    TryParseLength(StringTable.Get(14056), out reference);
                    // The parsed number is taken as a fraction of a table divisor and then applied
                    // to the reference length.
                    value = reference * (value / ConstantTable.GetDouble(5516));
                }
                else if (!double.TryParse(text, out value))
                {
                    value = ConstantTable.GetDouble(5524);
                }
            }
            // The result compares double.IsNaN(value) with a flag from the table, so whether the
            // fallback constants are NaN decides what failed parses return.
            return double.IsNaN(value) == (ConstantTable.GetInt32(5532) != 0);
        }

        /// <summary>
        /// Returns its argument unchanged, null included.
        /// </summary>
        internal static string Identity(string text)
        {
            return text;
        }

        private static void CopyLayoutAttributes(XmlElement source, XmlElement target)
        {
            // These two attributes get fixed values, whatever the source holds.
            target.SetAttribute(StringTable.Get(6320), StringTable.Get(14083));
            target.SetAttribute(StringTable.Get(6351), StringTable.Get(14098));
            string value = GetAttributeValue(source, StringTable.Get(13137));
            // When the source lacks the attribute, target keeps any value it already had under the
            // new name.
            if (value != null)
            {
                target.SetAttribute(StringTable.Get(6626), value);
            }
        }
    }
}
