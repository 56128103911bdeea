/*
 * Works out column start positions for a table-like XML element. FindColumnStarts walks the
 * element's children and passes group elements to MeasureRowGroup and row elements to MeasureRow.
 * MeasureRow reads each cell's width and row span, records cell starts in columnStarts, and keeps
 * the rows each column stays covered for in activeRowSpans; the two lists are parallel and shared
 * by every row. When a check fails, the columnsFit flag is reset from ConstantTable, which can end
 * the walk and make FindColumnStarts return null.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;


namespace App.Midi
{
	public static partial class ElementParser
	{
		/// <summary>
		/// Continues from the next sibling of whatever node ProcessNode returns, so ProcessNode can
		/// consume several siblings at once, or end the walk by returning null.
		/// </summary>
		private static void WalkNodes(XmlElement parent, XmlNode node, Hashtable properties, EntryParser parser, List<XmlElement> elementStack)
		{
			while (node != null)
			{
				node = ProcessNode(parent, node, properties, parser, elementStack);
				node = (node != null) ? node.NextSibling : null;
			}
		}

		
		/// <summary>
		/// Returns null for an element with no children. Otherwise it appends the widest measured
		/// end as the final entry after the last column start.
		/// </summary>
		private static ArrayList FindColumnStarts(XmlElement doc, EntryParser parser)
		{
			if (!doc.HasChildNodes)
			{
				return null;
			}
			bool columnsFit = ConstantTable.GetInt(4552) != 0;
			ArrayList columnStarts = new ArrayList();
			ArrayList activeRowSpans = new ArrayList();
			XmlNode firstChild = doc.FirstChild;
			double tableWidth = ConstantTable.GetDouble(4556);
			while (firstChild != null && columnsFit)
			{
				string name = firstChild.LocalName.ToLower();
				// Only children whose lowercased local name matches a StringTable entry are
				// measured; text and other nodes are skipped.
				if (name == StringTable.Get(9546))
				{
					double rowWidth = MeasureRowGroup((XmlElement)firstChild, columnStarts, activeRowSpans, tableWidth, parser);
					// A wider row raises tableWidth, for example from 100 to 120. Because of the
					// else, the failure comparison runs only when the row is not wider.
					if (rowWidth > tableWidth)
					{
						tableWidth = rowWidth;
					}
					else if (rowWidth == ConstantTable.GetDouble(4564))
					{
						columnsFit = ConstantTable.GetInt(4572) != 0;
					}
				}
				else if (name == StringTable.Get(9579))
				{
					double rowWidth = MeasureRow((XmlElement)firstChild, columnStarts, activeRowSpans, tableWidth, parser);
					if (rowWidth > tableWidth)
					{
						tableWidth = rowWidth;
					}
					else if (rowWidth == ConstantTable.GetDouble(4576))
					{
						columnsFit = ConstantTable.GetInt(4584) != 0;
					}
				}
				else if (name == StringTable.Get(9584))
				{
					columnsFit = ConstantTable.GetInt(4588) != 0;
				}
				firstChild = firstChild.NextSibling;
			}
			if (columnsFit)
			{
				columnStarts.Add(tableWidth);
				TouchElements(columnStarts);
			}
			else
			{
				columnStarts = null;
			}
			return columnStarts;
		}

		/// <summary>
		/// Measures all rows of one group against the shared column lists and returns the widest
		/// row end, or a failure value once columnsFit is false.
		/// </summary>
		private static double MeasureRowGroup(XmlElement rowGroup, ArrayList columnStarts, ArrayList activeRowSpans, double tableWidth, EntryParser parser)
		{
			double rowGroupWidth = ConstantTable.GetDouble(4592);
			bool columnsFit = ConstantTable.GetInt(4600) != 0;
			if (!rowGroup.HasChildNodes)
			{
				return rowGroupWidth;
			}
			// Clears the span counts before and after the group, so spans started in one group
			// don't carry into the next group or into top-level rows.
			ZeroFill(activeRowSpans);
			XmlNode firstChild = rowGroup.FirstChild;
			while (firstChild != null && columnsFit)
			{
				string name = firstChild.LocalName.ToLower();
				if (name == StringTable.Get(9579))
				{
					double rowWidth = MeasureRow((XmlElement)firstChild, columnStarts, activeRowSpans, rowGroupWidth, parser);
					if (rowWidth > rowGroupWidth)
					{
						rowGroupWidth = rowWidth;
					}
				}
				else if (name == StringTable.Get(9584))
				{
					columnsFit = ConstantTable.GetInt(4604) != 0;
				}
				firstChild = firstChild.NextSibling;
			}
			ZeroFill(activeRowSpans);
			if (!columnsFit)
			{
				return ConstantTable.GetDouble(4608);
			}
			return rowGroupWidth;
		}

		/// <summary>
		/// Measures one row: returns the end position of its last cell, or a failure value if a
		/// cell has no usable width or collides with a spanned column. Both lists are updated in
		/// place.
		/// </summary>
		private static double MeasureRow(XmlElement row, ArrayList columnStarts, ArrayList activeRowSpans, double max_value, EntryParser parser)
		{
			if (!row.HasChildNodes)
			{
				return ConstantTable.GetDouble(4616);
			}
			double width;
			bool columnsFit = ConstantTable.GetInt(4624) != 0;
			double position = ConstantTable.GetDouble(4628);
			XmlNode child = row.FirstChild;
			int index = ConstantTable.GetInt(4636);
			double result = ConstantTable.GetDouble(4640);
			// Skips leading columns still covered from an earlier row, lowering each one's
			// remaining count and moving position to the start of the next column.
			if (index < activeRowSpans.Count && (double)columnStarts[index] == position)
			{
				while (index < activeRowSpans.Count && (int)activeRowSpans[index] > ConstantTable.GetInt(4656))
				{
					activeRowSpans[index] = (int)activeRowSpans[index] - ConstantTable.GetInt(4648);
					index += ConstantTable.GetInt(4652);
					if (index < columnStarts.Count)
					{
						position = (double)columnStarts[index];
					}
				}
			}
			while (child != null && columnsFit)
			{
				TouchElements(columnStarts);
				string name = child.LocalName.ToLower();
				if (name == StringTable.Get(9584))
				{
					// A cell past the known columns adds a new column at position. A cell that
					// starts before an existing boundary moves that boundary left and resets its
					// span count.
					if (index < columnStarts.Count)
					{
						if (position < (double)columnStarts[index])
						{
							columnStarts[index] = position;
							activeRowSpans[index] = ConstantTable.GetInt(4660);
						}
					}
					else
					{
						columnStarts.Add(position);
						activeRowSpans.Add(ConstantTable.GetInt(4664));
					}
					width = ReadWidthAttribute((XmlElement)child);
					if (width != ConstantTable.GetDouble(4668))
					{
						int span = ReadRowSpan((XmlElement)child);
						// The cell covers columns from index up to end. Each covered column is
						// then marked with the cell's span less the ConstantTable amount, so the
						// following rows skip it.
						int end = FindSpanEnd(index, width, columnStarts, activeRowSpans);
						if (end != ConstantTable.GetInt(4676))
						{
							for (int i = index; i < end; i += ConstantTable.GetInt(4684))
							{
								activeRowSpans[i] = span - ConstantTable.GetInt(4680);
							}
							index = end;
							// For example, position 30 plus width 20 gives 50. If the column at
							// the new index also starts at 50, the spanned-column skip runs again
							// there.
							position += width;
							if (index < activeRowSpans.Count && (double)columnStarts[index] == position)
							{
								while (index < activeRowSpans.Count && (int)activeRowSpans[index] > ConstantTable.GetInt(4696))
								{
									activeRowSpans[index] = (int)activeRowSpans[index] - ConstantTable.GetInt(4688);
									index += ConstantTable.GetInt(4692);
									if (index < columnStarts.Count)
									{
										position = (double)columnStarts[index];
									}
								}
							}
						}
						else
						{
							columnsFit = ConstantTable.GetInt(4700) != 0;
						}
					}
					else
					{
						columnsFit = ConstantTable.GetInt(4704) != 0;
					}
				}
				child = child.NextSibling;
			}
			if (columnsFit)
			{
				result = position;
			}
			else
			{
				result = ConstantTable.GetDouble(4708);
			}
			return result;
		}

		/// <summary>
		/// Both a missing attribute and text that int.TryParse (current culture) rejects give fixed
		/// ConstantTable values.
		/// </summary>
		private static int ReadRowSpan(XmlElement element)
		{
			string text = GetAttributeValue(element, StringTable.Get(13137));
			int value = default(int);
			if (text != null)
			{
				if (!int.TryParse(text, out value))
				{
					value = ConstantTable.GetInt(4716);
				}
			}
			else
			{
				value = ConstantTable.GetInt(4720);
			}
			return value;
		}

		/// <summary>
		/// Advances from the column after pos while column starts lie before start + width. It
		/// stops at the first column at or beyond that end, or at positions.Count.
		/// </summary>
		private static int FindSpanEnd(int pos, double width, ArrayList positions, ArrayList spans)
		{
			double start = (double)positions[pos];
			int index = pos + ConstantTable.GetInt(4724);
			while (index != ConstantTable.GetInt(4740) && index < positions.Count && (double)positions[index] < start + width)
			{
				// A column still covered by a row span replaces index with a ConstantTable value.
				// MeasureRow compares the result with its own ConstantTable entry to detect a
				// collision.
				if ((int)spans[index] > ConstantTable.GetInt(4728))
				{
					index = ConstantTable.GetInt(4732);
				}
				else
				{
					index += ConstantTable.GetInt(4736);
				}
			}
			return index;
		}

		private static void ZeroFill(ArrayList rowSpans)
		{
			for (
				int i = ConstantTable.GetInt(4744);
				i < rowSpans.Count;
				i += ConstantTable.GetInt(4752)
			)
			{
				rowSpans[i] = ConstantTable.GetInt(4748);
			}
		}

		/// <summary>
		/// Appends count copies of a ConstantTable value to grow the span list.
		/// </summary>
		private static void PadWithZeros(ArrayList rowSpans, int count)
		{
			for (int i = ConstantTable.GetInt(4756); i < count; i += ConstantTable.GetInt(4764))
			{
				rowSpans.Add(ConstantTable.GetInt(4760));
			}
		}

		/// <summary>
		/// Gives start + width, for example 30 + 20 = 50, or a ConstantTable value when the width
		/// equals the unusable-width value.
		/// </summary>
		private static double ComputeEndPosition(XmlElement element, double start)
		{
			double result = ConstantTable.GetDouble(4768);
			double width = ReadWidthAttribute(element);
			if (width == ConstantTable.GetDouble(4776))
			{
				result = ConstantTable.GetDouble(4784);
			}
			else
			{
				result = start + width;
			}
			return result;
		}

		/// <summary>
		/// Reads a named attribute first. If it is absent, the same key is looked up inside the
		/// value of a second attribute through FindKeyedValue.
		/// </summary>
		private static double ReadWidthAttribute(XmlElement element)
		{
			string text = null;
			double width = ConstantTable.GetDouble(4792);
			text = GetAttributeValue(element, StringTable.Get(456));
			if (text == null)
			{
				text = FindKeyedValue(GetAttributeValue(element, StringTable.Get(47)), StringTable.Get(456));
			}
			// A failed parse and a width equal to a specific ConstantTable value both fall back to
			// the same default.
			if (!TryParseLength(text, out width) || width == ConstantTable.GetDouble(4800))
			{
				width = ConstantTable.GetDouble(4808);
			}
			return width;
		}

		/// <summary>
		/// Sums gaps between neighbouring column starts from columnIndex until the total reaches
		/// width or the last gap is used; returns how many gaps were taken.
		/// </summary>
		private static int CountSpannedColumns(int columnIndex, double width, ArrayList columnStarts)
		{
			double spannedWidth;
			int index = columnIndex;
			spannedWidth = ConstantTable.GetDouble(4816);
			double columnWidth = ConstantTable.GetDouble(4824);
			// The total is checked before each gap is added, so the last gap taken can take the
			// total past width.
			while (spannedWidth < width && index < columnStarts.Count - ConstantTable.GetInt(4840))
			{
				columnWidth = (double)columnStarts[index + ConstantTable.GetInt(4832)] - (double)columnStarts[index];
				spannedWidth += columnWidth;
				index += ConstantTable.GetInt(4836);
			}
			return index - columnIndex;
		}

		/// <summary>
		/// Casts each entry to double and discards it. A boxed value of any other type would throw
		/// InvalidCastException here.
		/// </summary>
		private static void TouchElements(ArrayList columnStarts)
		{
			for (int i = ConstantTable.GetInt(4844); i < columnStarts.Count; i += ConstantTable.GetInt(4848))
			{
				double value = (double)columnStarts[i];
			}
		}
	}
}
