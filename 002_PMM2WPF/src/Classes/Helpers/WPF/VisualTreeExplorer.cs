using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace PMM2.WPF.Classes.Helpers.WPF
{
    /// <summary>
    /// All searches are depth-first and check each child before its descendants. The starting
    /// element itself is never tested.
    /// </summary>
    public static class VisualTreeExplorer
    {
        /// <summary>
        /// Finds a visual node of a particular type in the tree looks deep, not just for direct children
        /// </summary>
        /// <typeparam name="T">Type of Element we are looking for</typeparam>
        /// <param name="depObj">Starting element</param>
        /// <returns>Found visual child object</returns>
        public static T FindVisualChild<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    // A match is returned at once, so a T nested inside another T is never
                    // reached.
                    if (child != null && child is T)
                    {
                        return (T)child;
                    }

                    T childItem = FindVisualChild<T>(child);
                    if (childItem != null) return childItem;
                }
            }
            // A null start or no match gives null.
            return null;
        }

        /// <summary>
        /// Finds all visual nodes of a particular type in the tree looks deep, not just for direct children
        /// 
        /// </summary>
        /// <typeparam name="T">Type of Element we are looking for</typeparam>
        /// <param name="depObj">Starting element</param>
        /// <returns>List of Found children of type T</returns>
        public static List<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            List<T> visualTrees = new List<T>();

            // A null start gives an empty list, never null.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);

                    // A match is still searched, so nested T elements are included after their
                    // ancestor.
                    if (child != null && child is T)
                    {
                        visualTrees.Add(child as T);
                    }

                    var childTree = FindVisualChildren<T>(child);
                    if (childTree != null && childTree.Count > 0)
                    {
                        foreach (T childItem in childTree)
                        {
                            visualTrees.Add(childItem);
                        }
                    }
                }
            }
            return visualTrees;
        }
    }
}
