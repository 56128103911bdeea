/*
 * Builds target table markup from a source XML table, creating every new element in the target's
 * owner document. Columns come either from a list of column start positions or from the source's
 * column and column-group children. AddRows walks row-like siblings and hands each run of cells to
 * AddCells, which returns the node it stopped at so AddRows can resume there. When column starts
 * are given, one row-span list made by AddRows is shared by all its AddCells calls, so cells skip
 * columns still held by earlier rows. Each source row or cell is pushed on elementStack before its
 * properties are parsed and popped afterwards.
 */
namespace App.Midi {
    using System.Collections;
    using System.Collections.Generic;
    using System.Xml;

    public static partial class ElementParser {
        /// <summary>
        /// Looks through group-like children, then row-like children, then cell-like elements (or
        /// row-like children directly under the element) and returns the single match. The checks
        /// at each level return null once content is already set, so a second candidate anywhere
        /// gives null. For example, if the first group holds one cell and a second group follows,
        /// the result is null even when that second group is empty.
        /// </summary>
        static XmlElement FindCellContent(XmlElement element) {
            XmlElement content = null;
            for (XmlNode child = element.FirstChild ; child != null ; child = child.NextSibling) {
                string childName = child.LocalName.ToLower();
                if (childName == StringTable.Get(9546) || childName == StringTable.Get(9568) || childName == StringTable.Get(9557)) {
                    if (content != null)
                        return null;
                    for (XmlNode inner = child.FirstChild ; inner != null ; inner = inner.NextSibling) {
                        if (inner.LocalName.ToLower() == StringTable.Get(9579)) {
                            if (content != null)
                                return null;
                            for (XmlNode body = inner.FirstChild ; body != null ; body = body.NextSibling) {
                                string bodyName = body.LocalName.ToLower();
                                if (bodyName == StringTable.Get(9584) || bodyName == StringTable.Get(9589)) {
                                    if (content != null) return null;
                                    content = (XmlElement) body;
                                }
                            }
                        }
                    }
                }
                else if (childName == StringTable.Get(9579)) {
                    if (content != null)
                        return null;
                    for (XmlNode body = child.FirstChild ; body != null ; body = body.NextSibling) {
                        string bodyName = body.LocalName.ToLower();
                        if (bodyName == StringTable.Get(9584) || bodyName == StringTable.Get(9589)) {
                            if (content != null)
                                return null;
                            content = (XmlElement) body;
                        }
                    }
                }
            }
            // Null here means no matching element was found at any level.
            return content;
        }
        /// <summary>
        /// With columnStarts, columns are generated from differences between start positions and
        /// the source is not read. Without it, column groups and columns at the start of the source
        /// are copied. Non-element nodes are skipped, and the scan stops at the first other
        /// element, so columns after other content are ignored.
        /// </summary>
        static void AddColumns(XmlElement sourceTable, XmlElement targetTable, ArrayList columnStarts, Hashtable properties, EntryParser parser, List<XmlElement> elementStack) {
            if (columnStarts != null) {
                for (int index = ConstantTable.GetInt(4492) ; index < columnStarts.Count - ConstantTable.GetInt(4504) ; index += ConstantTable.GetInt(4500)) {
                    XmlElement column = targetTable.OwnerDocument.CreateElement(null, StringTable.Get(7312), namespaceUri);
                    string attributeName = StringTable.Get(6594);
                    // Entries are unboxed as double, so columnStarts must hold boxed doubles or
                    // the cast throws InvalidCastException; a width is positive only if the later
                    // start exceeds the earlier one.
                    double width = (double) columnStarts[index + ConstantTable.GetInt(4496)] - (double) columnStarts[index];
                    column.SetAttribute(attributeName, width.ToString());
                    targetTable.AppendChild(column);
                }
                return;
            }
            for (XmlNode child = sourceTable.FirstChild ; child != null ; child = child.NextSibling) {
                if (child.LocalName.ToLower() == StringTable.Get(9511)) {
                    AddColumnGroup(targetTable, (XmlElement) child, properties, parser, elementStack);
                }
                else if (child.LocalName.ToLower() == StringTable.Get(9999)) {
                    AddColumn(targetTable, (XmlElement) child, properties, parser, elementStack);
                }
                else if (child is XmlElement)
                    break;
            }
        }
        /// <summary>
        /// The group's properties are parsed once and that result is passed to each column child,
        /// so the columns inherit them; non-column children are ignored.
        /// </summary>
        static void AddColumnGroup(XmlElement targetTable, XmlElement columnGroup, Hashtable properties, EntryParser parser, List<XmlElement> elementStack) {
            Hashtable localProperties;
            Hashtable currentProperties = ParseElement(columnGroup, properties, out localProperties, parser, elementStack);
            for (XmlNode child = columnGroup.FirstChild ; child != null ; child = child.NextSibling) {
                if (child is XmlElement) {
                    if (child.LocalName.ToLower() == StringTable.Get(9999)) {
                        AddColumn(targetTable, (XmlElement) child, currentProperties, parser, elementStack);
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the columnStarts branch of AddColumns, the column created here gets no width
        /// attribute.
        /// </summary>
        static void AddColumn(XmlElement targetTable, XmlElement sourceColumn, Hashtable properties, EntryParser parser, List<XmlElement> elementStack) {
            Hashtable localProperties;
            Hashtable currentProperties = ParseElement(sourceColumn, properties, out localProperties, parser, elementStack);
            XmlElement column = targetTable.OwnerDocument.CreateElement(null, StringTable.Get(7312), namespaceUri);
            targetTable.AppendChild(column);
        }
        /// <summary>
        /// Walks siblings from firstChild until the end or a group-boundary name, skipping nodes it
        /// does not recognise, and returns the stopping node so the caller can continue from it.
        /// </summary>
        static XmlNode AddRows(XmlElement rowGroup, XmlNode firstChild, Hashtable properties, ArrayList columnStarts, EntryParser parser, List<XmlElement> elementStack) {
            XmlNode node = firstChild;
            // rowSpans exists only when columnStarts is given, with one entry per column start.
            // One list is shared by every row this call adds, so a span that starts in one row
            // still blocks columns in the next.
            ArrayList rowSpans = null;
            if (columnStarts != null) {
                rowSpans = new ArrayList();
                PadWithZeros(rowSpans, columnStarts.Count);
            }
            while (node != null && node.LocalName.ToLower() != StringTable.Get(9546)) {
                if (node.LocalName.ToLower() == StringTable.Get(9579)) {
                    XmlElement row = rowGroup.OwnerDocument.CreateElement(null, StringTable.Get(7362), namespaceUri);
                    // The node is pushed before ParseElement and AddCells so that both see it on
                    // the element stack. The RemoveAt below must stay paired with this Add.
                    elementStack.Add((XmlElement) node);
                    Hashtable localProperties;
                    Hashtable currentProperties = ParseElement((XmlElement) node, properties, out localProperties, parser, elementStack);
                    AddCells(row, node.FirstChild, currentProperties, columnStarts, rowSpans, parser, elementStack);
                    // Rows that end up with no cells are left out of the target.
                    if (row.HasChildNodes) {
                        rowGroup.AppendChild(row);
                    }
                    elementStack.RemoveAt(elementStack.Count - ConstantTable.GetInt(4508));
                    node = node.NextSibling;
                }
                else if (node.LocalName.ToLower() == StringTable.Get(9584)) {
                    XmlElement row = rowGroup.OwnerDocument.CreateElement(null, StringTable.Get(7362), namespaceUri);
                    // Cells outside any row are wrapped in a new row.
                    // AddCells returns the node where it stopped, so the loop moves on from there
                    // rather than from NextSibling.
                    node = AddCells(row, node, properties, columnStarts, rowSpans, parser, elementStack);
                    if (row.HasChildNodes) {
                        rowGroup.AppendChild(row);
                    }
                }
                else
                    node = node.NextSibling;
            }
            return node;
        }
        /// <summary>
        /// Fills row with cells from firstNode onward. When columnStarts is given, each cell is
        /// placed at the next column whose rowSpans entry is used up. Its column span is derived
        /// from its width and the start positions, and rowSpans is set for the spanned columns so
        /// that later rows step over them.
        /// </summary>
        static XmlNode AddCells(XmlElement row, XmlNode firstNode, Hashtable properties, ArrayList columnStarts, ArrayList rowSpans, EntryParser parser, List<XmlElement> elementStack) {
            XmlNode node = firstNode;
            double cellWidth = ConstantTable.GetDouble(4512);
            int columnIndex = ConstantTable.GetInt(4520);
            int columnSpan = ConstantTable.GetInt(4524);
            // Stops at any group-boundary name and returns that node unchanged, so AddRows can
            // handle it instead of dropping it.
            while (node != null && node.LocalName.ToLower() != StringTable.Get(9579) && node.LocalName.ToLower() != StringTable.Get(9546) && node.LocalName.ToLower() != StringTable.Get(9568) && node.LocalName.ToLower() != StringTable.Get(9557)) {
                if (node.LocalName.ToLower() == StringTable.Get(9584) || node.LocalName.ToLower() == StringTable.Get(9589)) {
                    XmlElement cell = row.OwnerDocument.CreateElement(null, StringTable.Get(7379), namespaceUri);
                    elementStack.Add((XmlElement) node);
                    Hashtable localProperties;
                    Hashtable currentProperties = ParseElement((XmlElement) node, properties, out localProperties, parser, elementStack);
                    CopyLayoutAttributes((XmlElement) node, cell);
                    if (columnStarts != null) {
                        // Each column skipped here has its remaining span count reduced, so every
                        // row consumes one step of a span that covers it.
                        while (columnIndex < rowSpans.Count && (int) rowSpans[columnIndex] > ConstantTable.GetInt(4536)) {
                            rowSpans[columnIndex] = (int) rowSpans[columnIndex] - ConstantTable.GetInt(4528);
                            columnIndex += ConstantTable.GetInt(4532);
                        }
                        double columnStart = (double) columnStarts[columnIndex];
                        cellWidth = ReadWidthAttribute((XmlElement) node);
                        // The span counts how many columns from columnIndex the cell's width
                        // covers. Every covered column then gets the cell's row span less a
                        // constant step.
                        columnSpan = CountSpannedColumns(columnIndex, cellWidth, columnStarts);
                        int rowSpan = ReadRowSpan((XmlElement) node);
                        cell.SetAttribute(StringTable.Get(6605), columnSpan.ToString());
                        for (int spannedIndex = columnIndex ; spannedIndex < columnIndex + columnSpan ; spannedIndex += ConstantTable.GetInt(4544)) {
                            rowSpans[spannedIndex] = rowSpan - ConstantTable.GetInt(4540);
                        }
                        // Moves past the spanned columns so the next cell starts after them.
                        columnIndex += columnSpan;
                    }
                    // Cell content is converted with the cell's parsed properties while the cell's
                    // source node is still on the element stack.
                    WalkNodes(cell, node.FirstChild, currentProperties, parser, elementStack);
                    // Cells with no content are left out of the target.
                    if (cell.HasChildNodes) {
                        row.AppendChild(cell);
                    }
                    // Pops the cell's source node on both the kept and the dropped path, so the
                    // stack stays balanced with the Add before ParseElement.
                    elementStack.RemoveAt(elementStack.Count - ConstantTable.GetInt(4548));
                    node = node.NextSibling;
                }
                else
                    node = node.NextSibling;
            }
            // The returned node is the boundary name that stopped the loop, or null when the
            // siblings ran out.
            return node;
        }
    }
}
