namespace Cyrofen.Painter.Framework.Win.Assembly.Utility
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Helpers for finding elements in the visual tree.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Returns the element itself when it is a T, else its nearest ancestor that is one, else
        /// null. The walk follows the visual tree, and the logical tree from an element that is not
        /// a Visual (such as a Run inside a TextBlock).
        /// </summary>
        public static T FindVisualTreeParent<T>(DependencyObject element) where T : class
        {
            while (element != null)
            {
                T found = element as T;
                if (found != null)
                {
                    return found;
                }

                element = (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }

            return null;
        }
    }
}
