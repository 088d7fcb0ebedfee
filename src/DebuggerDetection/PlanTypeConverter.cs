/*
 * Works like the Orientation converter but for PlanTypes. Convert yields true only when the bound
 * PlanTypes equals the parameter. ConvertBack maps true to the parameter's PlanTypes and false to
 * null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;


namespace DebuggerDetection
{
    internal class PlanTypeConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || Equals(value, DependencyProperty.UnsetValue)) return null;
            // The value is cast before the parameter is checked, so a value that is not a
            // PlanTypes throws even when the parameter is valid.
            PlanTypes planType = (PlanTypes)value;
            if (parameter == null || !(parameter is PlanTypes))
            {
                throw new ArgumentException("parameter null or incorrect type.");
            }
            return planType == (PlanTypes)Enum.Parse(typeof(PlanTypes), parameter.ToString());
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null || !(parameter is PlanTypes))
            {
                throw new ArgumentException("parameter null or incorrect type.");
            }
                
            if ((bool) value)
            {
                // Parses the parameter's name, which yields the same enum value as the parameter
                // itself.
                return Enum.Parse(typeof(PlanTypes), parameter.ToString());
            }
            return null;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
