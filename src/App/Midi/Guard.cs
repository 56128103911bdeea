/*
 * Static argument checks that throw ArgumentNullException or ArgumentException when a value is
 * null, is an empty string, or a condition has the wrong truth value. The boolean checks take
 * their message text from StringTable.
 */
using System;

namespace App.Midi
{
    public static class Guard
    {
        public static void ThrowIfNull(string name, object value )
        {
            if (value == null)
                throw new ArgumentNullException(name);
        }

        /// <summary>
        /// Any non-null object that is not a string passes. Only null and the empty string throw,
        /// so a string of spaces is accepted.
        /// </summary>
        public static void ThrowIfNullOrEmpty(object value)
        {
            if ((value == null)
                || ( (value is string) && (String.Empty == (string)value )  )
                )
            {
                throw new ArgumentException();
            }
        }

        public static void ThrowIfFalse(bool condition)
        {
            ThrowIfFalse(string.Empty, condition);
        }

        public static void ThrowIfFalse(string name, bool condition)
        {
            if( ! condition )
                throw new ArgumentException(StringTable.Get(87737), name);            
        }

        public static void ThrowIfTrue(bool condition)
        {
            ThrowIfTrue(string.Empty, condition);
        }

        public static void ThrowIfTrue(string name, bool condition)
        {
            if (condition)
                throw new ArgumentException(StringTable.Get(87768), name);
        }

    }
}
