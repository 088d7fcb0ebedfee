/*
 * Maps a value of type T to true or false by comparing it with two values fixed at construction;
 * null or unset input gives false, and any other input throws.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Zallevio.Common.Presentation.Converters
{
    public class SomethingToBoolConverter<T> : IValueConverter
    { 
        private T trueValue;
        private T falseValue;

        public SomethingToBoolConverter(T trueValue, T falseValue)
        {
            this.trueValue = trueValue;
            this.falseValue = falseValue;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue) { return false; }
            // Accepts T itself or a subclass of it; any other runtime type throws an
            // ArgumentException naming T.
            if (value.GetType() != typeof(T) && !value.GetType().IsSubclassOf(typeof(T))) { throw new ArgumentException(string.Format("SomethingToBoolConverter can be used on type {0} only.", typeof(T).Name)); }

            T v = (T)value;
            // trueValue is checked first, so if both stored values were equal, a match would yield
            // true.
            if (v.Equals(trueValue)) return true;
            if (v.Equals(falseValue)) return false;

            throw new Exception("Somethin wrong...");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
