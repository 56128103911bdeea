using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace App.Midi
{
    /// <summary>
    /// Searches the visual tree: ancestors by type, descendants by type or by element name.
    /// Descendant searches walk depth first in child order and do not include the start element.
    /// </summary>
    public static class VisualTreeExtensions
    {
        /// <summary>
        /// The nearest ancestor of type T, or null. Elements outside the visual tree (text
        /// elements, for example) are followed through their logical parent.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            DependencyObject parent = GetParent(element);
            while (parent != null && !(parent is T))
            {
                parent = GetParent(parent);
            }
            return (T)parent;
        }

        /// <summary>
        /// The first descendant of type T, or null.
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T found = child as T ?? FindVisualChild<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first descendant with the given name, or null.
        /// </summary>
        public static DependencyObject FindDescendant(DependencyObject parent, string name)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                DependencyObject found = HasName(child, name) ? child : FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static FrameworkElement FindChild(FrameworkElement parent, string name)
        {
            return FindDescendant(parent, name) as FrameworkElement;
        }

        /// <summary>
        /// Every descendant with the given name.
        /// </summary>
        public static List<DependencyObject> FindVisualChildren(DependencyObject parent, string name)
        {
            List<DependencyObject> found = new List<DependencyObject>();
            CollectVisualChildren(parent, name, found);
            return found;
        }

        /// <summary>
        /// Adds every descendant with the given name to found.
        /// </summary>
        public static void CollectVisualChildren(DependencyObject parent, string name, List<DependencyObject> found)
        {
            CollectVisualChildren(parent, new List<string> { name }, found);
        }

        /// <summary>
        /// Adds every descendant whose name is one of names to found, in tree order.
        /// </summary>
        public static void CollectVisualChildren(DependencyObject parent, List<string> names, List<DependencyObject> found)
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                FrameworkElement element = child as FrameworkElement;
                if (element != null && names.Contains(element.Name))
                {
                    found.Add(child);
                }
                CollectVisualChildren(child, names, found);
            }
        }

        private static bool HasName(DependencyObject element, string name)
        {
            FrameworkElement frameworkElement = element as FrameworkElement;
            return frameworkElement != null && frameworkElement.Name == name;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            if (element is Visual || element is Visual3D)
            {
                return VisualTreeHelper.GetParent(element) ?? LogicalTreeHelper.GetParent(element);
            }
            return LogicalTreeHelper.GetParent(element);
        }
    }
}
