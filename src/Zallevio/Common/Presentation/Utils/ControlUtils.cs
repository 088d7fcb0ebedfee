/*
 * Walks up the visual tree to find the nearest ancestor of a given type.
 */
using System.Windows;
using System.Windows.Media;

namespace Zallevio.Common.Presentation.Utils
{
    public static class ControlUtils
    {
        public static T FindParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);
            if (parentObject == null)
            {
                return null;
            }

            var parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            // The search recurses one visual parent at a time and returns null at the root. The
            // starting child itself is never tested.
            return FindParent<T>(parentObject);
        }
    }
}
