namespace BuildSupport
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;

    using Zallevio.Module.Common.Interface;
    using Zallevio.SQLTuning.Domain.DataModels;

    /// <summary>
    /// The simulation visibility converter.
    /// </summary>
    internal class SimulationVisibilityConverter : MarkupExtension, IMultiValueConverter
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
            // With a null array the ?. chain yields null, and null != false is true, so both a
            // null array and any unset element return UnsetValue.
            if (values?.Any(c => c == DependencyProperty.UnsetValue) != false)
            {
                return DependencyProperty.UnsetValue;
            }

            // At least two values are required; a shorter array throws IndexOutOfRangeException.
            // The as casts turn values of other types into null instead of throwing.
            SQLSimulation selectedSQLSimulation = values[0] as SQLSimulation;

            SQLSimulation rightCompareSQLSimulation = values[1] as SQLSimulation;

            if (selectedSQLSimulation != null)
            {
                // An Original simulation is always visible, whatever the right-hand comparison
                // holds.
                if (selectedSQLSimulation.Type == PlanGenerationType.Original)
                {
                    return Visibility.Visible;
                }
            }

            // Names are compared with null propagation, so two null simulations or two null names
            // are equal and give Visible. Hidden, not Collapsed, keeps the element's layout space.
            return selectedSQLSimulation?.Name == rightCompareSQLSimulation?.Name
                ? Visibility.Visible : Visibility.Hidden;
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
            return this;
        }
    }
}
