/*
 * One-way value converter, usable directly as a XAML markup extension, that reports whether a
 * bound value is null or unset, with an option to invert the answer.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Zallevio.Common.Presentation.Converters
{
    public class IsNullConverter : MarkupExtension, IValueConverter
    {
        public IsNullConverter()
        { }

        private bool inverse = false;
        public bool Inverse { get { return inverse; } set { inverse = value; } }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue counts as null, so a binding that has not resolved yet reads as empty.
            bool res = value == null || value == DependencyProperty.UnsetValue;
            // With Inverse true, null gives false and any other value gives true.
            return Inverse ? res == false : res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
