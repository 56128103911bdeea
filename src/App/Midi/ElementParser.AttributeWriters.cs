using System;
using System.ComponentModel;
using System.Windows;
using System.Xml;

namespace App.Midi
{
    public static partial class ElementParser
    {
        #region Class: Thickness
        /// <summary>
        /// Writes a thickness attribute in its shortest form.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="name">The name.</param>
        /// <param name="left">The left value.</param>
        /// <param name="right">The right value.</param>
        /// <param name="top">The top value.</param>
        /// <param name="bottom">The bottom value.</param>
        private static void WriteThicknessAttribute(XmlElement current, string name, string left, string right, string top, string bottom)
        {
            // The attribute takes the shortest form that round-trips: one value when all four
            // sides match, "left,top" when left equals right and top equals bottom, otherwise all
            // four in left, top, right, bottom order.
            string elementValue;
            double leftValue;
            // The parse result is ignored, so a side that fails to parse is written as whatever
            // TryParseLength leaves in its out value.
            TryParseLength(left, out leftValue);
            double rightValue;
            TryParseLength(right, out rightValue);
            double topValue;
            TryParseLength(top, out topValue);
            double bottomValue;
            TryParseLength(bottom, out bottomValue);

            // Rounding comes before the equality checks so that sides differing only past the kept
            // digits collapse into the shorter form.
            leftValue = Math.Round(leftValue, ConstantTable.GetInt32(5148));
            rightValue = Math.Round(rightValue, ConstantTable.GetInt32(5156));
            topValue = Math.Round(topValue, ConstantTable.GetInt32(5164));
            bottomValue = Math.Round(bottomValue, ConstantTable.GetInt32(5172));

            if (leftValue == rightValue && topValue == bottomValue)
            {
                if (leftValue == topValue)
                {
                    elementValue = leftValue.ToString();
                }
                else
                {
                    elementValue = string.Concat(leftValue, StringTable.GetString(13982), topValue);
                }
            }
            else
            {
                // The order here is left, top, right, bottom, not the parameter order.
                elementValue = string.Concat(new object[] { leftValue, StringTable.GetString(13982), topValue, StringTable.GetString(13982), rightValue, StringTable.GetString(13982), bottomValue });
            }
            current.SetAttribute(name, elementValue);
        }
        #endregion

        #region Class: DependencyProperty

        /// <summary>
        /// Writes the dependency property value when it converts to the property type.
        /// </summary>
        /// <param name="current">The current.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        private static void WritePropertyAttribute(XmlElement current, DependencyProperty property, string value)
        {
            var converter = TypeDescriptor.GetConverter(property.PropertyType);
            try
            {
                // A value whose conversion throws or yields null is skipped silently, leaving the
                // attribute unwritten.
                if (converter.ConvertFromString(value) != null)
                {
                    current.SetAttribute(property.Name, value);
                }
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
