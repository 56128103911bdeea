using System.Collections;
using System.Windows;
using System.Xml;

namespace App.Midi
{
    public static partial class ElementParser
    {
        #region _document_as_destination

        private static System.Xml.XmlElement ResolveTargetElement(System.Xml.XmlElement document)
        {
            // With nothing pending, the document is returned unchanged.
            if (pendingComment != null)
            {
                // A pending element whose name already matches is used as the target itself,
                // without copying.
                if (pendingComment.LocalName == StringTable.GetString(7168))
                {
                    document = pendingComment;
                }
                else
                {
                    // Otherwise a new element with that name is created in the document's
                    // namespace, and the pending element's children are moved into it one at a
                    // time. Each pass removes the first child before appending it, so the loop
                    // ends once the pending element is empty.
                    document = document.OwnerDocument.CreateElement(null, StringTable.GetString(7168), namespaceUri);
                    // move every child of the source into the new element
                    while (pendingComment.FirstChild != null)
                    {
                        var child = pendingComment.FirstChild;

                        var removed = pendingComment.RemoveChild(child);

                        // place as child of the new element
                        var appended = document.AppendChild(child);
                    }
                }
            }


            return document;
        }
        #endregion

        #region _M_element_in_Layer_Track_destination

        private static void MergeChildElement(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // collect properties of the source element
            System.Collections.Hashtable _property_list;
            // The returned properties are unused here; only the property list is applied to the
            // new element.
            var parsedProperties = ParseElement(source, properties, out _property_list, parser, path);

            var element = target.OwnerDocument.CreateElement(null, StringTable.GetString(13033), namespaceUri);
            ApplyAttributes(element, _property_list, ConstantTable.GetInt32(4472) != 0);

            // A value is written only when neither of the two attributes is already present, so
            // existing settings from the source properties are kept.
            if (!element.HasAttribute(StringTable.GetString(13044)))
            {
                if (!element.HasAttribute(StringTable.GetString(13063)))
                {
                    // The value depends on whether the target's name is among the preserved names;
                    // the container name below uses the same test.
                    element.SetAttribute(StringTable.GetString(13080), preservedNames.Contains(target.LocalName) ? StringTable.GetString(13095) : StringTable.GetString(7511));
                }
            }

            var container = target.OwnerDocument.CreateElement(null, preservedNames.Contains(target.LocalName) ? StringTable.GetString(7253) : StringTable.GetString(7177), namespaceUri);
            container.AppendChild(element);
            var appended = target.AppendChild(container); // put the container element in the target element
        }
        #endregion

        #region _C_element_in_Layer_Track_destination

        private static void MergeChildren(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // The clip kind attribute is chosen from this name: one special name gets its own
            // value, every other name gets the default.
            var sourceName = source.LocalName.ToLower();
            // get properties, drill down
            System.Collections.Hashtable _property_list;
            var inheritedProperties = ParseElement(source, properties, out _property_list, parser, path);

            var clip = target.OwnerDocument.CreateElement(null, StringTable.GetString(7398), namespaceUri);

            if (sourceName == StringTable.GetString(9909))
            {
                clip.SetAttribute(StringTable.GetString(7488), StringTable.GetString(13122));
            }
            else
            {
                clip.SetAttribute(StringTable.GetString(7488), StringTable.GetString(7520));
            }

            // apply properties of parent element to child Element
            ApplyAttributes(clip, _property_list, ConstantTable.GetInt32(4476) != 0);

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
                        MergeNodeSequence(clip, (System.Xml.XmlElement)child, inheritedProperties, parser, path);
                        // Drops one entry from path after the recursive merge, so path is the same
                        // for each child as it was for the first.
                        path.RemoveAt(path.Count - ConstantTable.GetInt32(4480));
                    }
                }
            }

            // put the element on the target
            if (clip.HasChildNodes) // if it has content
            {
                var appended = target.AppendChild(clip);
            }
        }

        // create parent Track
        private static System.Xml.XmlElement MergeMatchingSiblings(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            System.Xml.XmlElement _track_element = null;
            var lastChild = target.LastChild;
            XmlElement _consolidated_Track_element;
            // Consecutive matching sources share one track: if the target already ends with a
            // track element, it is reused rather than opening a new one.
            if (lastChild != null && (lastChild.LocalName == StringTable.GetString(7398)))
            {
                _consolidated_Track_element = (XmlElement)lastChild;
            }
            else
            {
                _consolidated_Track_element = target.OwnerDocument.CreateElement(null, StringTable.GetString(7398), namespaceUri);
                var appended = target.AppendChild(_consolidated_Track_element); // place on Document
            }

            XmlNode _child_of_Source = source; // start with Source argument
            var childName = _child_of_Source == null ? null : _child_of_Source.LocalName.ToLower();
            // Merges the source and each following sibling with the matching name into the same
            // track, stopping at the first sibling that does not match or at the end.
            while (_child_of_Source != null && (childName == StringTable.GetString(9538)))
            {
                {
                    MergeNodeSequence(_consolidated_Track_element, (System.Xml.XmlElement)_child_of_Source, properties, parser, path);
                    _track_element = (XmlElement)_child_of_Source;
                }
                _child_of_Source = _child_of_Source.NextSibling;
                childName = _child_of_Source == null ? null : _child_of_Source.LocalName.ToLower();

                // stop on encountering a non-matching element
            }
            // Returns the last element merged, or null if the source itself did not match, so the
            // caller can continue after it.
            return _track_element;
        }

        // builds an element from the source's children and places it in the target
        private static void MergeNodeSequence(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // get properties of the source element
            System.Collections.Hashtable _property_list;
            var inheritedProperties = ParseElement(source, properties, out _property_list, parser, path);

            // make the element
            var element = target.OwnerDocument.CreateElement(null, StringTable.GetString(7407), namespaceUri);
            {
                var node = source.FirstChild;
                while (node != null)
                {
                    // ProcessNode may consume several nodes and returns the last one it handled;
                    // stepping to its next sibling resumes after them, and null ends the loop.
                    node = ProcessNode(element, node, inheritedProperties, parser, path);
                    node = node != null ? node.NextSibling : null;
                }
            }
            // The element is appended even when no node produced content.
            var appended = target.AppendChild(element); // put the element in the target
        }

        #endregion

        #region _F_element_in_Layer_Track_destination

        // make Clip in _document - completely separate Clip for each matching child
        private static void MergeElement2(System.Xml.XmlElement target, System.Xml.XmlElement source, System.Collections.Hashtable properties, EntryParser parser, System.Collections.Generic.List<System.Xml.XmlElement> path)
        {
            // get properties, drill down
            System.Collections.Hashtable _property_list;
            var inheritedProperties = ParseElement(source, properties, out _property_list, parser, path);

            // When the source refers to another element, that element's children are processed in
            // place of the source's own.
            var referenced = FindCellContent(source);
            if (referenced != null)
            {
                path.Add(referenced);
                var node = referenced.FirstChild;
                while (node != null)
                {
                    node = ProcessNode(target, node, inheritedProperties, parser, path);
                    node = node != null ? node.NextSibling : null;
                }
                // Drops one entry from path, undoing the push of the referenced element above, so
                // path again ends where it did on entry. The early return skips the container and
                // clip building below, so a referenced source yields only the referenced element's
                // children, placed directly on the target.
                path.RemoveAt(path.Count - ConstantTable.GetInt32(4484));
                return;
            }

            var container = target.OwnerDocument.CreateElement(null, StringTable.GetString(7301), namespaceUri);

            // The sequence is chosen once and shared by every clip made from this source.
            var sequence = SelectBestSequence(source, parser);
            AddColumns(source, container, sequence, inheritedProperties, parser, path);

            // make a Clip for each matching child
            var child = source.FirstChild;
            while (child != null)
            {
                var childName = child.LocalName.ToLower();

                if ((childName == StringTable.GetString(9546))
                    || (childName == StringTable.GetString(9568))
                    || (childName == StringTable.GetString(9557))
                )
                {
                    var clip = container.OwnerDocument.CreateElement(null, StringTable.GetString(7335), namespaceUri);
                    path.Add((System.Xml.XmlElement)child);

                    // drill down and add properties over the parent element
                    System.Collections.Hashtable _property_list_L;


                    // Child properties are layered on top of those inherited from the source, so
                    // the child's values win.
                    var childProperties = ParseElement((System.Xml.XmlElement)child, inheritedProperties, out _property_list_L, parser, path);

                    // put any immediate child elements on Clip
                    var lastProcessed = AddRowGroups(clip, child.FirstChild, childProperties, sequence, parser, path);

                    if (clip.HasChildNodes)
                    {
                        // insert completely-made clip inside the container
                        var appended = container.AppendChild(clip);
                    }
                    // Drops one entry from path to balance the push of this child; it runs even
                    // when the clip stayed empty, so sibling children see the same path as the
                    // first.
                    path.RemoveAt(path.Count - ConstantTable.GetInt32(4488));
                    child = child.NextSibling;
                }
                else if (childName == StringTable.GetString(9579))
                {
                    // make a new clip and continue processing from this node
                    var clip = container.OwnerDocument.CreateElement(null, StringTable.GetString(7335), namespaceUri);
                    // AddRowGroups returns the node it stopped on, and the loop carries on from there
                    // rather than from the next sibling, so the nodes AddRowGroups consumed are not
                    // visited twice. As in the branch above, the clip is appended only once filled.
                    child = AddRowGroups(clip, child, inheritedProperties, sequence, parser, path);
                    if (clip.HasChildNodes)
                    {
                        // insert completely-made clip inside the container
                        var appended = container.AppendChild(clip);
                    }
                }
                else
                {
                    // other kinds of elements - do nothing with them
                    child = child.NextSibling;
                }
            }

            // if collected clips into container
            if (container.HasChildNodes)
            {
                var appended = target.AppendChild(container);
            }
        }
        #endregion
    }
}
