/*
 * Shows an element only in Tree display mode. It hides the element in every other mode, and Hidden
 * keeps its layout space.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Converters
{
    public class TreeDisplayModeToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            return (PlanDisplayMode)value == PlanDisplayMode.Tree ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Visible maps back to Tree, and Hidden or Collapsed both map to Navigator, the same
            // pairing TreeDisplayModeToBoolConverter uses.
            return (Visibility)value == Visibility.Visible ? PlanDisplayMode.Tree : PlanDisplayMode.Navigator;
        }
        #endregion
    }
}
