using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace App.Midi
{
    /// <summary>
    /// Provide various helper methods for assembling data.
    /// </summary>
    public static class DataHelper
    {
        /// <summary>
        /// Return the receiver as a Base64 string.
        /// </summary>
        public static String ToBase64String(Byte[] receiver)
        {
            // A null array yields an empty string rather than an exception.
            if (receiver == null) { return String.Empty; }
            return Convert.ToBase64String(receiver);
        }

        /// <summary>
        /// Return the receiver as a hexadecimal string.
        /// </summary>
        public static String ToHexString(Byte[] receiver)
        {
            if (receiver == null) { return String.Empty; }
            // Output is pairs of uppercase hex digits joined by dashes, e.g. { 0x1A, 0x2B } gives
            // "1A-2B". An empty array gives an empty string.
            return BitConverter.ToString(receiver);
        }

        /// <summary>
        /// Evaluate the difference between the receiver and a value.  Conduct the comparison
        /// difference against a threshold.
        /// </summary>
        /// <param name="receiver">First operand.</param>
        /// <param name="value">Second operand.</param>
        /// <param name="threshold">Threshold comparison of difference against.</param>
        /// <returns>True if the difference is greater than the value.</returns>
        public static Boolean ExceedsTolerance(Int32 receiver, Int32 value, Int32 threshold)
        {
            // Returns true only when the gap strictly exceeds the threshold, e.g. (10, 7, 3) is
            // false and (10, 6, 3) is true.
            return Math.Abs(receiver - value) > threshold;
        }

        /// <summary>
        /// Evaluate the difference between the receiver and a value.  Conduct the comparison
        /// difference against a threshold.
        /// </summary>
        /// <param name="receiver">First operand.</param>
        /// <param name="value">Second operand.</param>
        /// <param name="threshold">Threshold comparison of difference against.</param>
        /// <returns>True if the difference is greater than the value.</returns>
        public static Boolean ExceedsTolerance(Double receiver, Double value, Double threshold)
        {
            // Written as "not <=" so that a NaN operand or threshold makes the result true,
            // because any comparison with NaN is false.
            return !(Math.Abs(receiver - value) <= threshold);
        }

        /// <summary>
        /// Calculate the absolute value of the operand prior to testing.
        /// </summary>
        /// <param name="receiver">Operator under test.</param>
        /// <param name="value">Operand for test.</param>
        /// <param name="threshold">Test against the threshold.</param>
        /// <returns>True if the span of operators is greater than the threshold.</returns>
        public static Boolean ExceedsTolerance(DateTime receiver, DateTime value, TimeSpan threshold)
        {
            // Subtracting the earlier time from the later keeps the span non-negative, since
            // TimeSpan has no absolute-value step here. Kind is not considered; only ticks are
            // compared.
            var span = receiver > value ? receiver - value : value - receiver;
            // An exact match of span and threshold returns false.
            return span > threshold;
        }

        /// <summary>
        /// Test whether the string holds a base 10 number.
        /// </summary>
        /// <param name="value">String containing the number.</param>
        /// <returns>True if the operation succeeded.</returns>
        public static Boolean TryParseInt(String value)
        {
            Int32 result;
            return TryParseInt(value, out result);
        }

        /// <summary>
        /// Parse the string assuming base 10.
        /// </summary>
        /// <param name="value">String containing the number.</param>
        /// <param name="result">Parsed number.</param>
        /// <returns>True if the operation succeeded.</returns>
        public static Boolean TryParseInt(String value, out Int32 result)
        {
            // Uses the current culture and integer number style. Null, empty, fractional or
            // out-of-range text fails and leaves result at zero.
            return Int32.TryParse(value, out result);
        }

        /// <summary>
        /// Return the magnitude scaled.
        /// </summary>
        public static Single ScaleForward(Single receiver)
        {
            return receiver * Equipment.Constants.Magnitude.MagnitudeInt;
        }

        /// <summary>
        /// Return the touch size scaled.
        /// </summary>
        public static Single ScaleBackward(Single receiver)
        {
            return receiver / Equipment.Constants.Magnitude.MagnitudeInt;
        }

        /// <summary>
        /// Return an array of defined enumerated constants for the type.
        /// </summary>
        public static Enum[] GetEnumMembers(Type receiver)
        {
            // Only enum types are accepted; the check runs before any reflection.
            Guard.ThrowIfFalse(receiver.IsEnum);
            // Public static fields of an enum are exactly its named members. Aliases that share a
            // value each appear, so duplicates are kept.
            var fields = receiver.GetFields(BindingFlags.Static | BindingFlags.Public);
            var result = new Enum[fields.Length];
            for (var index = 0; index < result.Length; index += 1)
            {
                // Static fields are read with a null instance. Each value is boxed as the enum
                // type.
                result[index] = (Enum)fields[index].GetValue(null);
            }

            return result;
        }

        /// <summary>
        /// Accept an enumerator for an enumerated type and calculate the maximum
        /// for the entire set.
        /// </summary>
        /// <param name="receiver">Type of the enumeration.</param>
        /// <returns>Largest value for the receiver.</returns>
        public static Int32 GetMaxEnumValue(Type receiver)
        {
            Guard.ThrowIfFalse(receiver.IsEnum);
            // Starting at zero means an enum whose members are all negative, or one with no
            // members, reports zero.
            var hold = 0;
            foreach (var enums in Enum.GetValues(receiver))
            {
                // The unboxing cast requires an Int32 underlying type; other underlying types
                // throw here.
                var value = (int)enums;
                if (value > hold) { hold = value; }
            }

            return hold;
        }

        /// <summary>
        /// Return a copy of a segment of the receiver.
        /// </summary>
        /// <typeparam name="T">Type of the elements.</typeparam>
        /// <param name="buffer">Block of elements to copy from.</param>
        /// <param name="offset">Offset to start copying from.</param>
        /// <param name="length">Length of the segment.</param>
        /// <returns>Copied segment.</returns>
        public static T[] Slice<T>(this T[] buffer, Int32 offset, Int32 length)
        {
            // A negative length throws here. An offset plus length beyond the source makes
            // Array.Copy throw, so no partial copy is returned.
            var result = new T[length];
            Array.Copy(buffer, offset, result, 0, length);
            return result;
        }

        /// <summary>
        /// Reverse the order of a sequence.  An identical list is allocated an populated in the
        /// reverse order of the original.
        /// </summary>
        /// <param name="receiver">List to reverse.</param>
        /// <returns>Copy of the list in reversed order.</returns>
        public static Byte[] ReverseBytes(Byte[] receiver)
        {
            // Always allocates a new array; the receiver is left unchanged. An empty receiver
            // yields an empty array.
            var result = new Byte[receiver.Length];
            for (Int32 destination = 0, end = receiver.Length - 1;
                     end >= 0;
                     destination += 1, end -= 1)
            {
                // Index pairs mirror each other, e.g. for length 4 the destinations 0..3 take
                // sources 3..0.
                result[destination] = receiver[end];
            }

            return result;
        }

        /// <summary>
        /// Evaluate if the enumerated value contains the test for any enumerated values that are masks.
        /// </summary>
        /// <param name="value">Value tested.</param>
        /// <param name="test">Value to test against.</param>
        /// <returns>True if the enumerated value matches the tested value for any masked enumerated.</returns>
        public static Boolean ContainsFlags(Enum value, Enum test)
        {
            // True when any bit is shared, not all bits. A test value of zero therefore always
            // gives false.
            return (Convert.ToUInt32(value) & Convert.ToUInt32(test)) > 0;
        }

        /// <summary>
        /// Build a list of indexes from the start up to the upper bound, followed by the
        /// indexes from the lower bound up to the start.
        /// </summary>
        /// <param name="start">First index of the list.</param>
        /// <param name="lower">Lower bound of the range.</param>
        /// <param name="upper">Upper bound of the range, exclusive.</param>
        /// <returns>Indexes in wrapped order.</returns>
        public static Int32[] BuildWrappedIndexRange(Int32 start, Int32 lower, Int32 upper)
        {
            // Preconditions are lower < upper and lower <= start < upper, so the first loop adds
            // at least one index.
            Guard.ThrowIfFalse(lower < upper);
            Guard.ThrowIfFalse((start < lower) == false);
            Guard.ThrowIfFalse(start < upper);
            var result = new List<Int32>();
            for (var index = start; index < upper; index += 1)
            {
                result.Add(index);
            }

            // Example: start 5, lower 2, upper 8 gives 5, 6, 7, then 2, 3, 4. Each index in
            // [lower, upper) appears once.
            if (result.Count < upper)
            {
                for (var index = lower; index < start; index += 1)
                {
                    result.Add(index);
                }
            }

            return result.ToArray();
        }
    }
}
