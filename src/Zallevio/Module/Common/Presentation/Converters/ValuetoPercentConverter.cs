/*
 * Turns two bound numbers into the ratio of the first to the second, raising small ratios to 0.3.
 * A near-zero first value yields 1E-08, and a divisor below 1 yields 1.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;

namespace Zallevio.Module.Common.Presentation.Converters
{
    public class ValuetoPercentConverter : System.Windows.Markup.MarkupExtension, IMultiValueConverter
    {
        public ValuetoPercentConverter()
        {
        }

        static double MINIMUM_VALUE = 0.3;
        static double MAXIMUM_VALUE = 1;
        static double NULL_VALUE = 1E-08;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Any(c => c == DependencyProperty.UnsetValue || c == null))
            {
                return DependencyProperty.UnsetValue;
            }

            // Both inputs go through ToString and double.Parse, so boxed numbers and numeric
            // strings both work. Parsing uses the current thread culture, not the culture
            // argument.
            double value1 = double.Parse(values[0].ToString());
            double value2 = double.Parse(values[1].ToString());

            if (value1 < NULL_VALUE)
            {
                return NULL_VALUE;
            }

            if (value1 == value2)
            {
                return MAXIMUM_VALUE;
            }

            // A divisor such as 0 or 0.5 returns 1 before the division is reached.
            if (value2 < MAXIMUM_VALUE)
            {
                return MAXIMUM_VALUE;
            }

            // For example, 2 / 10 = 0.2 is raised to 0.3, and 6 / 10 = 0.6 is returned as is.
            // Nothing caps the ratio, so 20 / 10 gives 2.
            double res = value1 / value2;
            if (res < MINIMUM_VALUE)
            {
                return MINIMUM_VALUE;
            }
            return res;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returning this lets the class be written inline in XAML as its own converter.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
