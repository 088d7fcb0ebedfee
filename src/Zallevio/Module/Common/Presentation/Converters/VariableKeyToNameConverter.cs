using System;
using System.Windows.Data;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Presentation.Converters
{
    /// <summary>
    /// VariableKey를 파싱해서 변수값을 data.wl 형식과 맞추어 변환해준다. Ex) G:nls_date_format -> nls_date_format
    /// </summary>
    public class VariableKeyToNameConverter : IValueConverter
    {
        #region IValueConverter 멤버

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null passes through unchanged, so the target shows nothing.
            if (value == null)
            {
                return null;
            }

            // Every occurrence of VARIABLE_PREFIX is removed, not only a leading one, and
            // surrounding whitespace is then trimmed. For example, "G:nls_date_format" becomes
            // "nls_date_format".
            return value.ToString().Replace(CommonConstants.VARIABLE_PREFIX, "").Trim();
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
            // The conversion is one-way only; a TwoWay binding that writes back through here
            // throws.
            throw new NotImplementedException();
        }

        #endregion
    }
}
