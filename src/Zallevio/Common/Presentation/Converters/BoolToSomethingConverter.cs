/*
 * A generic WPF converter that maps a bool to one of two values of type T. It can be used inline
 * in XAML because ProvideValue returns the converter itself. Convert picks TrueValue or
 * FalseValue, and Revert swaps the two. ConvertBack reports whether the incoming value equals
 * TrueValue. The string subclass starts with no values set, while the Visibility subclass defaults
 * to Visible for true and Collapsed for false.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Zallevio.Common.Presentation.Converters
{
    public abstract class BoolToSomethingConverter<T> : MarkupExtension, IValueConverter
    {
        public BoolToSomethingConverter()
        {
        }

        public BoolToSomethingConverter(T aTrueValue, T aFalseValue)
            : this()
        {
            TrueValue = aTrueValue;
            FalseValue = aFalseValue;
        }

        private bool fRevert;
        public bool Revert
        {
            get { return fRevert; }
            set { fRevert = value; }
        }

        private T fTrueValue;
        public T TrueValue
        {
            get { return fTrueValue; }
            set { fTrueValue = value; }
        }

        private T fFalseValue;
        public T FalseValue
        {
            get { return fFalseValue; }
            set { fFalseValue = value; }
        }


        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returning UnsetValue makes the binding use its fallback or default value instead of
            // a mapped one.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }
            // Any non-null input that is not a bool throws InvalidCastException here.
            bool aBool = (bool)value;

            // With Revert set the mapping flips, so true on the Visibility subclass gives
            // Collapsed.
            if (Revert)
            {
                return aBool ? FalseValue : TrueValue;
            }
            return aBool ? TrueValue : FalseValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            T aTypeValue = (T)value;

            if (aTypeValue == null)
            {
                return null;
            }
            // Only a value equal to TrueValue maps back to true; any other non-null value gives
            // false.
            return aTypeValue.Equals(TrueValue);
        }

        #endregion

        #region MarkupExtension Members

        /// <summary>
        /// Returning this allows {local:BoolToVisibilityConverter} to be written directly in a
        /// binding without declaring a resource.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }

    public class BoolToStringConverter : BoolToSomethingConverter<string>
    {
        public BoolToStringConverter() : base() { }
    }

    public class BoolToVisibilityConverter : BoolToSomethingConverter<System.Windows.Visibility>
    {
        public BoolToVisibilityConverter() : base(System.Windows.Visibility.Visible, System.Windows.Visibility.Collapsed) { }
    }
}
