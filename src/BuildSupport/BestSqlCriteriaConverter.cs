namespace BuildSupport
{
    using System;
    using System.Windows.Data;
    using System.Windows.Markup;

    using Zallevio.SQLTuning.Interfaces;
    using Zallevio.SQLTuning.Presentation.Properties;

    /// <summary>
    /// The best sql criteria converter.
    /// </summary>
    internal class BestSqlCriteriaConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="value">
        /// The value.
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
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or unset input shows the elapsed-time label, the same text as the default
            // branch below, so an unbound value reads as ElapsedTime.
            if(value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return Resources.TestRunSetting_BastSQL_ElapsedTime;
            }
            
            // This unboxes, so any non-null value that is not a BestSQLCriteria throws
            // InvalidCastException.
            var criteria = (BestSQLCriteria)value;

            switch (criteria)
            {
                case BestSQLCriteria.CPUUsed:
                    return Resources.TestRunSetting_BastSQL_CPUUsed;

                case BestSQLCriteria.FirstRowTime:
                    return Resources.TestRunSetting_BastSQL_FirstRowTime;

                case BestSQLCriteria.PhysicalReads:
                    return Resources.TestRunSetting_BastSQL_PhysicalReads;

                case BestSQLCriteria.ElapsedTime:
                // ElapsedTime shares the default branch, so enum values without their own case
                // also display as elapsed time.
                default:
                    return Resources.TestRunSetting_BastSQL_ElapsedTime;
            }
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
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
        /// <exception cref="NotImplementedException">
        /// </exception>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; writing back from the target would throw here.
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
            // Returning this lets XAML use the converter directly as a markup extension without a
            // separate resource.
            return this;
        }
    }
}
