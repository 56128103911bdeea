using System.Windows;

namespace App.Midi
{
    /// <summary>
    /// Turns a flag into the visibility or the integer state a control shows.
    /// </summary>
    internal static class BoolConversions
    {
        internal static Visibility ToVisibility(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Keeps the layout space of a hidden element, unlike ToVisibility.
        /// </summary>
        internal static Visibility ToHiddenVisibility(bool visible)
        {
            return visible ? Visibility.Visible : Visibility.Hidden;
        }

        internal static int ToInt(bool value)
        {
            return value ? 1 : 0;
        }
    }
}
