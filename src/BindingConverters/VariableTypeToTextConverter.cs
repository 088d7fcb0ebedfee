using System;
using System.Windows;
using System.Windows.Data;
using Licensing;
using Zallevio.Module.Common.Interface;

namespace BindingConverters
{
    internal class VariableTypeToTextConverter : IValueConverter
    {
        public static VariableTypeToTextConverter Instance { get { return new VariableTypeToTextConverter(); } }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return "";
            }

            return ((VariableType)value).ToDescription();
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
