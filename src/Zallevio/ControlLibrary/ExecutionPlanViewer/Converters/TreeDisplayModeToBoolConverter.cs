/*
 * Maps the tree display mode to a flag: Navigator gives true, every other mode gives false, and a
 * null value passes through as null.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Converters
{
    /// <summary>Конвертер типа отображения дерева в булевскую переменную</summary>
    public class TreeDisplayModeToBoolConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            return (PlanDisplayMode)value == PlanDisplayMode.Navigator;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // False always maps back to Tree, so a mode other than Navigator or Tree cannot be
            // restored through this converter.
            return (bool)value ? PlanDisplayMode.Navigator : PlanDisplayMode.Tree;
        }
        #endregion
    }
}
