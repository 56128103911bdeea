using System.Collections;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Xml;

namespace App.Midi
{
    public static partial class ElementParser
    {
        /// <summary>
        /// Namespace of every element the converter creates: the WPF XAML presentation namespace.
        /// </summary>
        private static readonly string namespaceUri = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        /// <summary>
        /// Element marked by a start comment; ResolveTargetElement takes it as the target.
        /// </summary>
        private static XmlElement fragmentParent;

        /// <summary>
        /// Names of the created elements that hold text: the container CopyChildrenInto and
        /// CopyNodeSequence fill, the one CopyElementContent makes for mixed content and the one
        /// MergeSplitValues makes. An image placed in one of them gets the inline container.
        /// </summary>
        private static readonly List<string> textContainerNames = new List<string> { StringTable.Get(7234), StringTable.Get(7168), StringTable.Get(12920) };

        /// <summary>
        /// Returns the value of the attribute whose name matches regardless of case, or null when
        /// the element has none.
        /// </summary>
        internal static string GetAttributeValue(XmlElement element, string attributeName)
        {
            attributeName = attributeName.ToLower();
            foreach (XmlAttribute attribute in element.Attributes)
            {
                if (attribute.Name.ToLower() == attributeName)
                {
                    return attribute.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Writes the element's own settings through the converter's writers: the colour (key 329)
        /// as the foreground of any element, and on block elements only the margin, padding and
        /// border width (keys 480, 589, 746) as one thickness each. Other settings are not written.
        /// </summary>
        static void ApplyAttributes(XmlElement element, Hashtable attributes, bool isBlock)
        {
            if (attributes[StringTable.Get(329)] != null)
            {
                WritePropertyAttribute(element, TextElement.ForegroundProperty, (string) attributes[StringTable.Get(329)]);
            }
            if (isBlock)
            {
                ApplyThickness(element, attributes, StringTable.Get(480), Block.MarginProperty.Name);
                ApplyThickness(element, attributes, StringTable.Get(589), Block.PaddingProperty.Name);
                ApplyThickness(element, attributes, StringTable.Get(746), Block.BorderThicknessProperty.Name);
            }
        }

        /// <summary>
        /// Writes one thickness from the four sides ReadValueSeries stores under the key (1585 top,
        /// 1609 right, 1594 bottom, 1622 left) when any side is set; an unset side reads as
        /// TryParseLength's default.
        /// </summary>
        static void ApplyThickness(XmlElement element, Hashtable attributes, string key, string name)
        {
            string top = (string) attributes[string.Concat(key, StringTable.Get(1585))];
            string right = (string) attributes[string.Concat(key, StringTable.Get(1609))];
            string bottom = (string) attributes[string.Concat(key, StringTable.Get(1594))];
            string left = (string) attributes[string.Concat(key, StringTable.Get(1622))];
            if (top != null || right != null || bottom != null || left != null)
            {
                WriteThicknessAttribute(element, name, left, right, top, bottom);
            }
        }

        /// <summary>
        /// Dispatches one child node by kind and returns the node the caller should continue from;
        /// text and some element branches may return a different node than was passed in.
        /// </summary>
        static XmlNode ProcessNode(XmlElement parent, XmlNode node, Hashtable properties, EntryParser parser, List<XmlElement> context)
        {
            if (node is XmlComment)
            {
                HandleComment((XmlComment) node, null);
            }
            else if (node is XmlText)
            {
                node = CopyNodeSequence(parent, (XmlText) node, properties, parser, context);
            }
            else if (node is XmlElement)
            {
                XmlElement e = (XmlElement) node;
                string tagName = e.LocalName;
                // An element whose value matches this table entry is returned at once, before it
                // is pushed onto the context list or counted.
                if (Equals(e.NamespaceURI, StringTable.Get(8234)))
                {
                    return e;
                }
                // Pushes the element onto the context list; the writer call at the end of the
                // element branch adjusts the index again, so every path after this point must
                // reach it.
                context.Add(e);
                string lowerTag = tagName.ToLower();
                if (TagMatches(lowerTag, 8225, 9818, 9858, 9870, 9914, 9797, 9827, 5625, 9842))
                {
                    MergeElement(parent, e, properties, parser, context);
                }
                else if (TagMatches(lowerTag, 9543, 9879, 9884, 9889, 9894, 9899, 9904, 12830, 9932, 9528, 9865, 9533, 9949))
                {
                    CopyChildrenInto(parent, e, properties, parser, context);
                }
                else if (TagMatches(lowerTag, 9909, 9954, 9851, 4649))
                {
                    AddList(parent, e, properties, parser, context);
                }
                else if (TagMatches(lowerTag, 9538))
                {
                    node = AddOrphanListItems(parent, e, properties, parser, context);
                }
                else if (TagMatches(lowerTag, 10022))
                {
                    AddImage(parent, e, properties, parser, context);
                }
                else if (!TagMatches(lowerTag, 9921, 47, 10055, 10122, 10254, 10228))
                {
                    node = CopyNodeSequence(parent, e, properties, parser, context);
                }
                context.RemoveAt(context.Count - ConstantTable.Get(4360));
            }
            return node;
        }

        /// <summary>
        /// Returns true if the tag equals any of the listed table entries; an empty key list always
        /// gives false.
        /// </summary>
        static bool TagMatches(string tag, params int[] keys)
        {
            foreach (int key in keys)
            {
                if (tag == StringTable.Get(key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Always appends one line-break element; when the element name equals the table entry, a
        /// text node and a second break follow it.
        /// </summary>
        static void AddLineBreak(XmlElement parent, string elementName)
        {
            XmlElement e = parent.OwnerDocument.CreateElement(null, StringTable.Get(12847), namespaceUri);
            parent.AppendChild(e);
            if (elementName == StringTable.Get(10017))
            {
                XmlText m = parent.OwnerDocument.CreateTextNode(StringTable.Get(12866));
                parent.AppendChild(m);
                e = parent.OwnerDocument.CreateElement(null, StringTable.Get(12847), namespaceUri);
                parent.AppendChild(e);
            }
        }
    }
}
