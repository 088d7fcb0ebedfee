using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Zallevio.Module.Common.Interface;
using Zallevio.Module.Common.Presentation.Properties;

namespace BindingConverters
{
    /// <summary>
    /// Maps an InvalidReasons value to its localized text; as a markup extension it can be used
    /// inline in XAML.
    /// </summary>
    internal class InvalidReasonToTextConverter : MarkupExtension, IValueConverter
    {
        #region IValueConverter 멤버

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An absent source yields UnsetValue so the binding falls back to its FallbackValue or
            // the property default.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // Any value that is not a boxed InvalidReasons throws InvalidCastException here.
            switch ((InvalidReasons) value)
            {
                case InvalidReasons.ExplainFailed:
                    return Resources.SQLInvalidReason_ExplainFailed;
                case InvalidReasons.OnlySystemObjectsExists:
                    return Resources.SQLInvalidReason_OnlySystemObjectsExists;
                case InvalidReasons.Unknown:
                    return Resources.SQLInvalidReason_Unknown;
            }

            // Reasons without a case show blank text.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion

        /// <summary>
        /// When implemented in a derived class, returns an object that is provided as the value of the target property for this markup extension.
        /// </summary>
        /// <param name="serviceProvider">A service provider helper that can provide services for the markup extension.</param>
        /// <returns>
        /// The object value to set on the property where the extension is applied.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
