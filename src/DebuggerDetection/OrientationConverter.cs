/*
 * Turns an Orientation into a bool that is true only when it equals the Orientation passed as the
 * converter parameter, and turns true back into that Orientation and false into null. Because
 * ProvideValue returns the instance itself, it can be written inline in XAML where a converter is
 * expected.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

namespace DebuggerDetection
{
    internal class OrientationConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || Equals(value, DependencyProperty.UnsetValue)) return null;
            // The parameter must be a boxed Orientation; any other type, including a plain string,
            // throws here.
            if (parameter == null || !(parameter is Orientation))
            {
                throw new ArgumentException("parameter null or incorrect type.");
            }
            Orientation orientation = (Orientation)Enum.Parse(typeof(Orientation), parameter.ToString());
            // For example, value Horizontal against parameter Vertical gives false.
            return (Orientation)value == orientation;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null || !(parameter is Orientation))
            {
                throw new ArgumentException("parameter null or incorrect type.");
            }
            Orientation newLayoutDirection = (Orientation)Enum.Parse(typeof(Orientation),
                parameter.ToString());
            return ((bool)value) ? newLayoutDirection : (object)null;
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
