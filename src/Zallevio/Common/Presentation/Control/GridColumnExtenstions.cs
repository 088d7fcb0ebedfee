/*
 * Declares a bool attached property, default false, that a grid column can set so GridControlEx
 * skips its own left-button-down handling when a press lands on that column.
 */
using System.Windows;


namespace Zallevio.Common.Presentation.Control
{
    public static class GridColumnExtenstions
    {
        /// <summary>
        /// Registered with GridColumnExtenstions as owner, so a column that never sets it reads
        /// back false.
        /// </summary>
        public static readonly DependencyProperty PreventRowSelectOnMouseLeftButtonDownProperty =
        DependencyProperty.RegisterAttached("PreventRowSelectOnMouseLeftButtonDown",
        typeof(bool),
        typeof(GridColumnExtenstions),
        new PropertyMetadata(false));

        public static bool GetPreventRowSelectOnMouseLeftButtonDown(DependencyObject obj)
        {
            return (bool)obj.GetValue(PreventRowSelectOnMouseLeftButtonDownProperty);
        }
        public static void SetPreventRowSelectOnMouseLeftButtonDown(DependencyObject obj, bool value)
        {
            obj.SetValue(PreventRowSelectOnMouseLeftButtonDownProperty, value);
        }
    }
}
