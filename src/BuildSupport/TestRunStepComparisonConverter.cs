namespace BuildSupport
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;

    using Zallevio.SQLTuning.Interfaces;

    /// <summary>
    /// The test run step comparison converter.
    /// </summary>
    internal class TestRunStepComparisonConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="values">
        /// The values.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null array, or any unset or null element, gives false rather than UnsetValue, so
            // the target always receives a concrete bool.
            if (values == null || values.Any(v => v == DependencyProperty.UnsetValue || v == null))
            {
                return false;
            }
            else
            {
                // Both elements must be boxed TestRunStep values; any other type throws on
                // unboxing. Elements past the second are ignored.
                var stepValue = (TestRunStep)values[0];
                var selectedStep = (TestRunStep)values[1];

                // Compares the underlying enum values: with step 1 and selection 2 the result is
                // true, while equal steps give false.
                return selectedStep > stepValue;
            }
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetTypes">
        /// The target types.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// </exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The provide value.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
