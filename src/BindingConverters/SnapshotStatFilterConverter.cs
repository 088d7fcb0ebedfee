using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
using Zallevio.Module.Common.Presentation.Properties;

namespace BindingConverters
{
    /// <summary>
    /// Narrows the snapshot rows in the first bound value to those whose STAT_NAME equals the
    /// second bound value, ignoring case.
    /// </summary>
    internal class SnapshotStatFilterConverter : IMultiValueConverter
    {
        #region IValueConverter 멤버

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="values">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Runs before the length check so a binding that is still resolving returns UnsetValue
            // instead of throwing.
            if (values == null || values.Any(c => c == DependencyProperty.UnsetValue || c == null))
            {
                return DependencyProperty.UnsetValue;
            }

            // Order is fixed: the collection first, then the stat name.
            if (values.Length != 2)
            {
                throw new ArgumentException("ExplainTypeToVersionCollectionConverter : Invalid converter value", "values");
            }

            // Direct casts throw InvalidCastException if the binding order or types differ.
            var res = (ObservableCollection<SQLSnapshot_AWR>)values[0];

            string stat = (string)values[1];
            // A new List is returned, so later changes to the source collection appear only when
            // the binding re-evaluates.
            return res.Where(c => c.STAT_NAME.ToUpper() == stat.ToUpper()).ToList();
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
