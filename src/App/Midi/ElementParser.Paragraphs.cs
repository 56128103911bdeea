/*
 * Builds output XML from a source XML tree, walking the source children recursively and copying
 * them into new container elements created in namespaceUri. MergeElement decides whether a source
 * element needs the block-aware walk or a plain copy. The copy methods call ParseElement to derive
 * child styles and attributes, and CopyNode then dispatches each child by node type. Every method
 * passes one ancestors list down the recursion, and CopyNode pushes and pops elements on it.
 * HandleComment records marker comments in the shared static fragmentParent, so the order in which
 * comments are met decides its value.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Controls;
using System.Windows.Documents;


namespace App.Midi
{
public static partial class ElementParser
{
    /// <summary>
    /// Only the direct children of source are scanned, and the scan stops at the first block-named
    /// element found.
    /// </summary>
    private static void MergeElement(XmlElement parent, XmlElement source,
            Hashtable styles, EntryParser parser,
            List<XmlElement> ancestors)
    {
        // A block child anywhere among the direct children switches to the sequence-aware path;
        // otherwise every child is copied as-is into one container.
        bool hasBlockChild = false;
        { var child = source.FirstChild; while (child != null) {
            if (child is XmlElement)
                if (SpecialNameChecks.IsBlockName(((XmlElement)child).LocalName.ToLower())) {
                    hasBlockChild = true;
                    break;
                }

        child = child.NextSibling; } }

        // Without block children, content never needs splitting and the simple copy applies.
        if (!hasBlockChild) { CopyChildrenInto(parent, source, styles, parser, ancestors); return; }

        Hashtable attributes;
        Hashtable childStyles = ParseElement(source, styles, out attributes, parser, ancestors);
        // The wrapper keeps the output flat: it survives only if ApplyAttributes gave it at least
        // one attribute, and otherwise children are written straight into parent.
        XmlElement target = parent.OwnerDocument.CreateElement(null, StringTable.Get(7286), namespaceUri);
        ApplyAttributes(target, attributes,
            false);
        if (!target.HasAttributes)
            target = parent;

        {
        XmlNode child = source.FirstChild;
        while (child != null) {
            // ProcessNode returns the node it handled last, and the loop resumes at that node's
            // next sibling, so nodes it consumed are not visited twice; a null return ends the
            // walk.
            child = ProcessNode(target, child, childStyles, parser, ancestors);
            child = child != null ? child.NextSibling : null;
        }
        }

        // The wrapper is attached only after its children are built, and only when it was not
        // replaced by parent.
        if (target != parent) {
            parent.AppendChild(target);
        }
    }

    /// <summary>
    /// Unlike CopyNodeSequence, this appends its container even when no child produced output.
    /// </summary>
    private static void CopyChildrenInto(XmlElement parent, XmlElement source, Hashtable styles, EntryParser parser,
            List<XmlElement> ancestors) {
        Hashtable attributes;
        var childStyles = ParseElement(source, styles, out attributes, parser, ancestors);
        XmlElement target = parent.OwnerDocument.CreateElement(null, StringTable.Get(7234), namespaceUri);
        ApplyAttributes(target, attributes, false);

        {
        XmlNode child = source.FirstChild;
        while(child!=null) {
            CopyNode(target, child, childStyles, parser, ancestors);
        child = child.NextSibling; } }

        parent.AppendChild(target);
    }

    // returns last processed XmlNode
    private static XmlNode CopyNodeSequence(XmlElement parent, XmlNode node, Hashtable styles, EntryParser parser,
            List<XmlElement> ancestors) {
        // Gathers a run of consecutive non-block siblings, starting at node, into one new
        // container.
        XmlElement container = parent.OwnerDocument.CreateElement(null, StringTable.Get(7234), namespaceUri);

        XmlNode lastNode = null;  // last processed XmlNode

        while (node != null) {
            if (node is XmlComment) {
                // The null parent means a first-marker comment here resets fragmentParent to null,
                // and a second-marker comment cannot set it.
                HandleComment((XmlComment)node,
                        null);
            }

            else if (node is XmlText) {
                // Whitespace-only text is filtered by its trimmed length, but the untrimmed value
                // is what gets passed on.
                if (node.Value.Trim().Length > ConstantTable.Get(4380))
                    AppendTrimmedText(container,
                            node.Value);
            }

            else if (node is XmlElement) {
                {
                // A block element ends the run; it is not recorded as lastNode, so the caller
                // resumes at it.
                if (SpecialNameChecks.IsBlockName(((XmlElement)node).LocalName.ToLower())){
                    break;
                }
                }
                CopyNode(container,
                        (XmlElement)node,
                        styles, parser,
                        ancestors);
            }

            lastNode = node;
            node = node.NextSibling;
        }

        // A run that held only comments or short text leaves no empty container behind.
        if (container.FirstChild != null) {
            parent.AppendChild(container);
        }

        // Null when the very first node was a block element or the input was null.
        return lastNode;
    }

    private static void CopyNode(XmlElement parent, XmlNode node, Hashtable styles, EntryParser parser,
            List<XmlElement> ancestors) {
        // Comments and text are attached to parent directly, with no wrapper element.
        if (node is XmlComment) {
            HandleComment((XmlComment)node,
                    parent);
            return;

        }
        if (node is XmlText) {
            AppendTrimmedText(parent,
                    node.Value);
            return;
        }


        if (node is XmlElement) {
            XmlElement element = (XmlElement)node;

            // Elements in this namespace are dropped together with all of their children.
            if (Equals(element.NamespaceURI, StringTable.Get(8234)))
                return;

            string name = element.LocalName.ToLower();

            // The element stays on ancestors for the whole nested copy, so deeper ParseElement
            // calls can see the chain. It is removed by index afterward, at an offset of
            // ConstantTable.Get(4384) from the end.
            ancestors.Add(element);
            if (name == StringTable.Get(9594))
            {
                CopyElementContent(parent,
                    element,
                    styles, parser,
                    ancestors);
            } else if (name == StringTable.Get(10022)) {
                AddImage(parent, element, styles, parser, ancestors);
            } else if ((name == StringTable.Get(9994)) ||
                       (name == StringTable.Get(10017))) {
                // The lowered name is passed on, so AddLineBreak can tell the two accepted names
                // apart.
                AddLineBreak(parent, name);
            } else {
                // Unrecognized names that are neither inline nor block are skipped entirely,
                // children included.
                if (SpecialNameChecks.IsInlineName(name) ||
                    SpecialNameChecks.IsBlockName(name))
                {
                    CopyElementContent(parent,
                        element,
                        styles, parser,
                        ancestors);
                }
            }

            ancestors.RemoveAt(ancestors.Count - ConstantTable.Get(4384));
        }
    }

    /// <summary>
    /// Picks between two output element names before any children are copied, then copies every
    /// child recursively through CopyNode.
    /// </summary>
    private static void CopyElementContent(XmlElement parent, XmlElement source, Hashtable styles, EntryParser parser,
            List<XmlElement> ancestors) {
        // Any inline, block or specially named child forces the container type; otherwise the
        // plain type is used.
        var hasChildElements = false;
        {
        XmlNode child = source.FirstChild;
        while (child != null) {
            if (child is XmlElement) {
                string name = ((XmlElement)child).LocalName.ToLower();
                if (SpecialNameChecks.IsInlineName(name) ||
                    SpecialNameChecks.IsBlockName(name) ||
                    (name == StringTable.Get(10022)) ||
                    (name == StringTable.Get(9994)) ||
                    (name == StringTable.Get(10017))
                    )
                {
                    hasChildElements = true;
                    break;
                }
            }

            child = child.NextSibling;
        }
        }

        string elementName;
        if (hasChildElements)
            elementName = StringTable.Get(7168);
        else
            elementName = StringTable.Get(7161);


        {
        Hashtable attributes;
        // The styles returned here are the ones handed down to children, while the out attributes
        // apply only to the new element.
        Hashtable childStyles = ParseElement(source, styles, out attributes, parser, ancestors);

        XmlElement target = parent.OwnerDocument.CreateElement(null, elementName, namespaceUri);
        ApplyAttributes(target, attributes, false);

        {
        XmlNode child = source.FirstChild;
        while(child!=null) {
            CopyNode(target, child, childStyles, parser, ancestors);
        child = child.NextSibling; } }

        parent.AppendChild(target);
        }
    }

    /// <summary>
    /// Control characters are deleted in place; each removal takes ConstantTable.Get(4408)
    /// characters at the found position.
    /// </summary>
    private static void AppendTrimmedText(XmlElement element, string text) {
        int offset = ConstantTable.Get(4400);
        while (offset < text.Length) {
            if (char.IsControl(text[offset])) {
                int position = offset;
                // The offset moves back before the increment at the loop's end, because the
                // removal shifts later characters into the removed position.
                offset = position - ConstantTable.Get(4404);
                text = text.Remove(position, ConstantTable.Get(4408));
            }
            offset += ConstantTable.Get(4412);
        }

        // A fixed character substitution runs after control removal, and the text node is added
        // only if the remaining length exceeds the configured minimum.
        text = text.Replace((char)ConstantTable.Get(4416), (char)ConstantTable.Get(4420));

        if (text.Length > ConstantTable.Get(4424)) {
            element.AppendChild(element.OwnerDocument.CreateTextNode(text));
        }
    }

    private static void MergeSplitValues(XmlElement parent, XmlElement source, Hashtable styles, EntryParser parser,
                            List<XmlElement> ancestors) {
        // Without this attribute the element is copied like any other content element, with no
        // split.
        string value = GetAttributeValue(source, StringTable.Get(12911));
        if (value == null) {
            CopyElementContent(parent, source, styles, parser, ancestors);
            return;
        }

        Hashtable attributes;
        Hashtable childStyles = ParseElement(source, styles, out attributes, parser, ancestors);

        XmlElement target = parent.OwnerDocument.CreateElement(null, StringTable.Get(12920), namespaceUri);
        ApplyAttributes(target, attributes, false);

        char[] separators = new char[ConstantTable.Get(4432)];
        separators[ConstantTable.Get(4436)] = (char)ConstantTable.Get(4440);
        // The separator array is filled at a single configured index before the attribute value is
        // split on it.
        string[] parts = value.Split(separators);

        // The first part is stored trimmed, and only if it is not blank.
        if (parts.Length != 0 && parts[ConstantTable.Get(4444)].Trim().Length > ConstantTable.Get(4448)) {
            target.SetAttribute(StringTable.Get(12939), parts[ConstantTable.Get(4452)].Trim());
        }
        // The second attribute is set only when the split produces exactly the configured part
        // count, so values with more or fewer parts skip it.
        if (parts.Length == ConstantTable.Get(4456)) {
            if (parts[ConstantTable.Get(4460)].Trim().Length > ConstantTable.Get(4464)) {
                target.SetAttribute(StringTable.Get(12962), parts[ConstantTable.Get(4468)].Trim());
            }
        }


        {
        XmlNode child = source.FirstChild;
        while(child!=null) {
            CopyNode(target, child, childStyles, parser, ancestors);
        child = child.NextSibling; } }

        parent.AppendChild(target);

    }

 /// <summary>
 /// fragmentParent is static and persists across calls. The first marker sets it unconditionally,
 /// even to null, while the second marker sets it only when it is still unset and parent is
 /// non-null.
 /// </summary>
 private static void HandleComment(XmlComment comment,
                        XmlElement parent) {
        if(comment.Value == StringTable.Get(12983))
        {
            fragmentParent = parent;
            return;
        }
        if((comment.Value == StringTable.Get(13010)) &&
            fragmentParent == null && parent != null)
        {
            fragmentParent = parent;
        }
    }

}
}
