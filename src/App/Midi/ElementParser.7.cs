namespace App.Midi
{
	using System.Collections;
	using System.Collections.Generic;
	using System.Xml;

	public static partial class ElementParser
	{
		#region Methods

		/// <summary>
		/// Builds one element's settings: the inherited ones first, then the element's own. Both
		/// out-param and return are new tables, so the inherited table is only read, never changed.
		/// </summary>
		private static Hashtable ParseElement(XmlElement element, Hashtable inherited, out Hashtable attributes, EntryParser entryParser, List<XmlElement> elements)
		{
			string @as;
			Hashtable e = HashtableFactory.Call();
			// loop through collection
			IDictionaryEnumerator m = Dune.Invoke(inherited);
			while (EnumeratorAdvancer.Invoke(m))
			{
				// Copies each inherited key and value into the result before anything of this
				// element is added.
				SingletonHolder135.Invoke(e, Dell.Invoke(m), SingletonHolder011.Invoke(m));
			}
			@as = SingletonHolder099.Invoke(element).ToLower();
			ValueHolder08.Invoke(element);
			// Assigned on every path, including names that match no branch, where it stays empty
			// unless the processor fills it.
			attributes = HashtableFactory.Call();
			if (StringCompare.Call(@as, StringTable.Get(9689))
				|| StringCompare.Call(@as, StringTable.Get(4990))
				|| StringCompare.Call(@as, StringTable.Get(5291)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(112), StringTable.Get(4990));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9636))
				|| StringCompare.Call(@as, StringTable.Get(5039))
				|| StringCompare.Call(@as, StringTable.Get(9767))
				|| StringCompare.Call(@as, StringTable.Get(9682)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(133), StringTable.Get(5039));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9787))
				|| StringCompare.Call(@as, StringTable.Get(5474)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(13152), StringTable.Get(1576));
			}
			else if (StringCompare.Call(@as, StringTable.Get(61)))
			{
				string value = GetAttributeValue(element, StringTable.Get(258));
				// Only stored when the element carries the attribute; a missing attribute leaves
				// no key rather than a null entry.
				if (value != null)
				{
					SingletonHolder135.Invoke(attributes, StringTable.Get(258), value);
				}
			}
			else if (StringCompare.Call(@as, StringTable.Get(9736)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(70), StringTable.Get(13985));
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14008));
				SingletonHolder135.Invoke(attributes, StringTable.Get(383), StringTable.Get(14015));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9914)))
			{
				// Same three settings as the previous branch; the two names are treated alike.
				SingletonHolder135.Invoke(attributes, StringTable.Get(70), StringTable.Get(13985));
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14008));
				SingletonHolder135.Invoke(attributes, StringTable.Get(383), StringTable.Get(14015));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9797)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(566), StringTable.Get(14024));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9879)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14029));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9884)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14038));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9889)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14047));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9894)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14056));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9899)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14065));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9904)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(93), StringTable.Get(14074));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9954)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(1420), StringTable.Get(5304));
			}
			else if (StringCompare.Call(@as, StringTable.Get(9909)))
			{
				SingletonHolder135.Invoke(attributes, StringTable.Get(1420), StringTable.Get(5339));
			}
			else if (StringCompare.Call(@as, StringTable.Get(10022)))
			{
				// Unlike the branch above, these three are stored whatever the lookup returns, so
				// a missing attribute may still give a key.
				SingletonHolder135.Invoke(attributes, StringTable.Get(13393), GetAttributeValue(element, StringTable.Get(13393)));
				SingletonHolder135.Invoke(attributes, StringTable.Get(456), GetAttributeValue(element, StringTable.Get(456)));
				SingletonHolder135.Invoke(attributes, StringTable.Get(467), GetAttributeValue(element, StringTable.Get(467)));
			}
			// Runs after the name-specific defaults are set, so the processor sees them in the
			// attributes table and can add to or change them before the merge.
			TemplateParser.ReadElementSettings(element, @as, entryParser, attributes, elements);
			// loop through collection
			m = Dune.Invoke(attributes);
			while (EnumeratorAdvancer.Invoke(m))
			{
				// Own attributes are merged after the inherited ones, so where both hold the same
				// key the element's value is the one returned.
				SingletonHolder135.Invoke(e, Dell.Invoke(m), SingletonHolder011.Invoke(m));
			}
			return e;
		}

		#endregion
	}
}
