/*
 * Shows an element only when a plan compare item's key matches the selected SQL simulation key, as
 * a multi-binding converter that XAML can use directly as a markup extension.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Zallevio.Module.Common.Business.Interfaces;

namespace Zallevio.Module.Common.Presentation.Converters
{
    public class
        CompareItemEqualsSQLSimulationToVisibilityConverter : System.Windows.Markup.MarkupExtension,
            System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An unresolved binding supplies UnsetValue, so this collapses the element instead of
            // failing the casts below.
            if (values == null || values.Any(a => a == DependencyProperty.UnsetValue))
                return Visibility.Collapsed;

            // The binding order is fixed: the compare item comes first and the key string second.
            var compareSource = (Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model.PlanCompareItem) values[0];
            var selectedSQLSimulationKey = (string) values[1];

            return compareSource.Key.Equals(selectedSQLSimulationKey) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning itself lets XAML use the converter inline without declaring a resource.
            return this;
        }
    }
}
