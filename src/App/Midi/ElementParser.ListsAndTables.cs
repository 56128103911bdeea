using System.Collections;
using System.Windows;
using System.Xml;

namespace App.Midi
{
    public static partial class ElementParser
    {
        #region Fragment target

        private static System.Xml.XmlElement ResolveTargetElement(System.Xml.XmlElement document)
        {
            // With nothing pending, the document is returned unchanged.
            if (fragmentParent != null)
            {
                // A pending element whose name already matches is used as the target itself,
                // without copying.
                if (fragmentParent.LocalName == StringTable.GetString(7168))
                {
                    document = fragmentParent;
                }
                else
                {
                    // Otherwise a new element with that name is created in the document's
                    // namespace, and the pending element's children are moved into it one at a
                    // time. Each pass removes the first child before appending it, so the loop
                    // ends once the pending element is empty.
                    document = document.OwnerDocument.CreateElement(null, StringTable.GetString(7168), namespaceUri);
                    // move every child of the source into the new element
                    while (fragmentParent.FirstChild != null)
                    {
                        var child = fragmentParent.FirstChild;

                        fragmentParent.RemoveChild(child);

                        // place as child of the new element
                        document.AppendChild(child);
                    }
                }
            }


            return document;
        }
        #endregion

        #region Image

        private static void AddImage(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // collect properties of the source element
            System.Collections.Hashtable localProperties;
            // The returned properties are unused here; only the element's own properties are
            // applied to the new element.
            ParseElement(source, properties, out localProperties, parser, path);

            var element = target.OwnerDocument.CreateElement(null, StringTable.GetString(13033), namespaceUri);
            ApplyAttributes(element, localProperties, ConstantTable.GetInt32(4472) != 0);

            // A value is written only when neither of the two attributes is already present, so
            // existing settings from the source properties are kept.
            if (!element.HasAttribute(StringTable.GetString(13044)))
            {
                if (!element.HasAttribute(StringTable.GetString(13063)))
                {
                    // The value depends on whether the target's name is among the text-container
                    // names; the container name below uses the same test.
                    element.SetAttribute(StringTable.GetString(13080), textContainerNames.Contains(target.LocalName) ? StringTable.GetString(13095) : StringTable.GetString(7511));
                }
            }

            var container = target.OwnerDocument.CreateElement(null, textContainerNames.Contains(target.LocalName) ? StringTable.GetString(7253) : StringTable.GetString(7177), namespaceUri);
            container.AppendChild(element);
            target.AppendChild(container); // put the container element in the target element
        }
        #endregion

        #region Lists

        private static void AddList(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // The list's kind attribute is chosen from this name: one special name gets its own
            // value, every other name gets the default.
            var sourceName = source.LocalName.ToLower();
            // get properties, drill down
            System.Collections.Hashtable localProperties;
            var currentProperties = ParseElement(source, properties, out localProperties, parser, path);

            var list = target.OwnerDocument.CreateElement(null, StringTable.GetString(7398), namespaceUri);

            if (sourceName == StringTable.GetString(9909))
            {
                list.SetAttribute(StringTable.GetString(7488), StringTable.GetString(13122));
            }
            else
            {
                list.SetAttribute(StringTable.GetString(7488), StringTable.GetString(7520));
            }

            // apply properties of parent element to child Element
            ApplyAttributes(list, localProperties, ConstantTable.GetInt32(4476) != 0);

            // recurse process children
            for (var child = source.FirstChild;  child != null; child = child.NextSibling)
            {
                // Only element children are merged; text, comments and other node types are
                // skipped.
                if (child is XmlElement)
                {
                    var childName = child.LocalName.ToLower();

                    if (childName == StringTable.GetString(9538))
                    {
                        // The child is pushed onto path before merging and popped afterwards, so
                        // nested calls see their ancestors.
                        path.Add((System.Xml.XmlElement)child);
                        AddListItem(list, (System.Xml.XmlElement)child, currentProperties, parser, path);
                        // Drops one entry from path after the recursive merge, so path is the same
                        // for each child as it was for the first.
                        path.RemoveAt(path.Count - ConstantTable.GetInt32(4480));
                    }
                }
            }

            // put the element on the target
            if (list.HasChildNodes) // if it has content
            {
                target.AppendChild(list);
            }
        }

        // adds a run of list items that has no list parent
        private static System.Xml.XmlElement AddOrphanListItems(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            System.Xml.XmlElement lastItem = null;
            var lastChild = target.LastChild;
            XmlElement list;
            // Consecutive matching sources share one list: if the target already ends with a
            // list element, it is reused rather than opening a new one.
            if (lastChild != null && (lastChild.LocalName == StringTable.GetString(7398)))
            {
                list = (XmlElement)lastChild;
            }
            else
            {
                list = target.OwnerDocument.CreateElement(null, StringTable.GetString(7398), namespaceUri);
                target.AppendChild(list); // append to the target
            }

            XmlNode node = source; // start with Source argument
            var childName = node == null ? null : node.LocalName.ToLower();
            // Adds the source and each following sibling with the matching name to the same list,
            // stopping at the first sibling that does not match or at the end.
            while (node != null && (childName == StringTable.GetString(9538)))
            {
                {
                    AddListItem(list, (System.Xml.XmlElement)node, properties, parser, path);
                    lastItem = (XmlElement)node;
                }
                node = node.NextSibling;
                childName = node == null ? null : node.LocalName.ToLower();

                // stop on encountering a non-matching element
            }
            // Returns the last list item added, or null if the source itself did not match, so the
            // caller can continue after it.
            return lastItem;
        }

        // builds an element from the source's children and places it in the target
        private static void AddListItem(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // get properties of the source element
            System.Collections.Hashtable localProperties;
            var currentProperties = ParseElement(source, properties, out localProperties, parser, path);

            // make the element
            var element = target.OwnerDocument.CreateElement(null, StringTable.GetString(7407), namespaceUri);
            {
                var node = source.FirstChild;
                while (node != null)
                {
                    // ProcessNode may consume several nodes and returns the last one it handled;
                    // stepping to its next sibling resumes after them, and null ends the loop.
                    node = ProcessNode(element, node, currentProperties, parser, path);
                    node = node != null ? node.NextSibling : null;
                }
            }
            // The element is appended even when no node produced content.
            target.AppendChild(element); // put the element in the target
        }

        #endregion

        #region Table

        // builds a table: one row group per matching child
        private static void AddTable(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // get properties, drill down
            System.Collections.Hashtable localProperties;
            var currentProperties = ParseElement(source, properties, out localProperties, parser, path);

            // When the source refers to another element, that element's children are processed in
            // place of the source's own.
            var referenced = FindCellContent(source);
            if (referenced != null)
            {
                path.Add(referenced);
                var node = referenced.FirstChild;
                while (node != null)
                {
                    node = ProcessNode(target, node, currentProperties, parser, path);
                    node = node != null ? node.NextSibling : null;
                }
                // Drops one entry from path, undoing the push of the referenced element above, so
                // path again ends where it did on entry. The early return skips the table and row
                // group building below, so a referenced source yields only the referenced element's
                // children, placed directly on the target.
                path.RemoveAt(path.Count - ConstantTable.GetInt32(4484));
                return;
            }

            var table = target.OwnerDocument.CreateElement(null, StringTable.GetString(7301), namespaceUri);

            // The column starts are found once and shared by every row group made from this source.
            var columnStarts = FindColumnStarts(source, parser);
            AddColumns(source, table, columnStarts, currentProperties, parser, path);

            // make a row group for each matching child
            var child = source.FirstChild;
            while (child != null)
            {
                var childName = child.LocalName.ToLower();

                if ((childName == StringTable.GetString(9546))
                    || (childName == StringTable.GetString(9568))
                    || (childName == StringTable.GetString(9557))
                )
                {
                    var rowGroup = table.OwnerDocument.CreateElement(null, StringTable.GetString(7335), namespaceUri);
                    path.Add((System.Xml.XmlElement)child);

                    // drill down and add properties over the parent element
                    System.Collections.Hashtable childLocalProperties;


                    // Child properties are layered on top of those inherited from the source, so
                    // the child's values win.
                    var childProperties = ParseElement((System.Xml.XmlElement)child, currentProperties, out childLocalProperties, parser, path);

                    // put any immediate child elements in the row group
                    AddRows(rowGroup, child.FirstChild, childProperties, columnStarts, parser, path);

                    if (rowGroup.HasChildNodes)
                    {
                        // insert completely-made row group inside the table
                        table.AppendChild(rowGroup);
                    }
                    // Drops one entry from path to balance the push of this child; it runs even
                    // when the row group stayed empty, so sibling children see the same path as
                    // the first.
                    path.RemoveAt(path.Count - ConstantTable.GetInt32(4488));
                    child = child.NextSibling;
                }
                else if (childName == StringTable.GetString(9579))
                {
                    // make a new row group and continue processing from this node
                    var rowGroup = table.OwnerDocument.CreateElement(null, StringTable.GetString(7335), namespaceUri);
                    // AddRows returns the node it stopped on, and the loop carries on from there
                    // rather than from the next sibling, so the nodes AddRows consumed are not
                    // visited twice. As in the branch above, the row group is appended only once
                    // filled.
                    child = AddRows(rowGroup, child, currentProperties, columnStarts, parser, path);
                    if (rowGroup.HasChildNodes)
                    {
                        // insert completely-made row group inside the table
                        table.AppendChild(rowGroup);
                    }
                }
                else
                {
                    // other kinds of elements - do nothing with them
                    child = child.NextSibling;
                }
            }

            // if collected row groups into table
            if (table.HasChildNodes)
            {
                target.AppendChild(table);
            }
        }
        #endregion
    }
}
