/*
 * Multi-value converter, usable directly as a XAML markup extension, that formats the second bound
 * value into a format string given as the first.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Zallevio.Common.Presentation.Converters
{
    public class StringToDisplayStringConvertor : MarkupExtension, IMultiValueConverter
    {
        public StringToDisplayStringConvertor()
        { }

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Ignore if any of the values are still unset
            if (values == null || values.Any(c => c == DependencyProperty.UnsetValue || c == null)) { return ""; }

            // Needs at least two values; for example "Total: {0}" and 5 give "Total: 5", and any
            // values after the second are ignored.
            return string.Format(values[0].ToString(), values[1]);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
