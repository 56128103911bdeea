/*
 * Builds the property table for one XML element. Inherited entries are copied first. Then a small
 * set of attributes is chosen from the element's lowercased local name and handed to
 * TemplateParser.ReadElementSettings. Finally those attributes are laid over the copy, so for a
 * shared key the element's value replaces the inherited one.
 */
namespace App.Midi
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml;

	public static partial class ElementParser
	{
		#region Methods

		/// <summary>
		/// Only reads from inherited and writes a new table, so the caller's inherited table keeps
		/// its entries and the values are shared rather than cloned.
		/// </summary>
		private static Hashtable ParseElement(XmlElement element, Hashtable inherited, out Hashtable attributes, EntryParser entryParser, List<XmlElement> elements)
		{
			string elementName;
			Hashtable result = new Hashtable();
			// loop through collection
			IDictionaryEnumerator entries = inherited.GetEnumerator();
			// Copying happens before the overlay below, so if inherited has K=a and attributes has
			// K=b, result ends with K=b.
			while (entries.MoveNext())
			{
				result[entries.Key] = entries.Value;
			}
			// Comparison is exact against lowercased names, and ToLower follows the current
			// culture.
			elementName = element.LocalName.ToLower();
			attributes = new Hashtable();
			// The first matching branch wins, and a name that matches none leaves attributes empty
			// before ReadElementSettings runs.
			if ((elementName == StringTable.Get(9689))
				|| (elementName == StringTable.Get(4990))
				|| (elementName == StringTable.Get(5291)))
			{
				attributes[StringTable.Get(112)] = StringTable.Get(4990);
			}
			else if ((elementName == StringTable.Get(9636))
				|| (elementName == StringTable.Get(5039))
				|| (elementName == StringTable.Get(9767))
				|| (elementName == StringTable.Get(9682)))
			{
				attributes[StringTable.Get(133)] = StringTable.Get(5039);
			}
			else if ((elementName == StringTable.Get(9787))
				|| (elementName == StringTable.Get(5474)))
			{
				attributes[StringTable.Get(13152)] = StringTable.Get(1576);
			}
			else if (elementName == StringTable.Get(61))
			{
				// The key is set only for a non-null value, so otherwise any inherited entry for
				// it stays in result.
				string value = GetAttributeValue(element, StringTable.Get(258));
				if (value != null)
				{
					attributes[StringTable.Get(258)] = value;
				}
			}
			else if (elementName == StringTable.Get(9736))
			{
				attributes[StringTable.Get(70)] = StringTable.Get(13985);
				attributes[StringTable.Get(93)] = StringTable.Get(14008);
				attributes[StringTable.Get(383)] = StringTable.Get(14015);
			}
			else if (elementName == StringTable.Get(9914))
			{
				attributes[StringTable.Get(70)] = StringTable.Get(13985);
				attributes[StringTable.Get(93)] = StringTable.Get(14008);
				attributes[StringTable.Get(383)] = StringTable.Get(14015);
			}
			else if (elementName == StringTable.Get(9797))
			{
				attributes[StringTable.Get(566)] = StringTable.Get(14024);
			}
			else if (elementName == StringTable.Get(9879))
			{
				attributes[StringTable.Get(93)] = StringTable.Get(14029);
			}
			else if (elementName == StringTable.Get(9884))
			{
				attributes[StringTable.Get(93)] = StringTable.Get(14038);
			}
			else if (elementName == StringTable.Get(9889))
			{
				attributes[StringTable.Get(93)] = StringTable.Get(14047);
			}
			else if (elementName == StringTable.Get(9894))
			{
				attributes[StringTable.Get(93)] = StringTable.Get(14056);
			}
			else if (elementName == StringTable.Get(9899))
			{
				attributes[StringTable.Get(93)] = StringTable.Get(14065);
			}
			else if (elementName == StringTable.Get(9904))
			{
				attributes[StringTable.Get(93)] = StringTable.Get(14074);
			}
			else if (elementName == StringTable.Get(9954))
			{
				attributes[StringTable.Get(1420)] = StringTable.Get(5304);
			}
			else if (elementName == StringTable.Get(9909))
			{
				attributes[StringTable.Get(1420)] = StringTable.Get(5339);
			}
			else if (elementName == StringTable.Get(10022))
			{
				// These are stored without the null check used above, so each key is always
				// written and overrides any inherited entry of that key.
				attributes[StringTable.Get(13393)] = GetAttributeValue(element, StringTable.Get(13393));
				attributes[StringTable.Get(456)] = GetAttributeValue(element, StringTable.Get(456));
				attributes[StringTable.Get(467)] = GetAttributeValue(element, StringTable.Get(467));
			}
			// Runs after the defaults and before the merge, so anything it adds to attributes
			// reaches result.
			TemplateParser.ReadElementSettings(element, elementName, entryParser, attributes, elements);
			// loop through collection
			entries = attributes.GetEnumerator();
			while (entries.MoveNext())
			{
				result[entries.Key] = entries.Value;
			}
			// The caller gets the merged table here and the element's own entries through
			// attributes.
			return result;
		}

		#endregion
	}
}
