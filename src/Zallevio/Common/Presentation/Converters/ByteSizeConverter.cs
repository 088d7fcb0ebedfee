/*
 * Turns a numeric size into a SizeWithUnit expressed in ToSizeUnit for display, and parses text
 * back into a plain byte count. A value that is already a SizeWithUnit is converted as it is. Any
 * other value is read as a double in FormSizeUnit, which defaults to bytes. The public
 * IValueConverter methods forward to protected virtual overloads, so subclasses can change the
 * conversion without touching the binding signature.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

using Zallevio.Common.Business.DataModel;

using Zallevio.Common.Business;
using Licensing;

namespace Zallevio.Common.Presentation.Converters
{
    public class ByteSizeConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// If this is never set, it holds the SizeUnit enum's default value.
        /// </summary>
        private SizeUnit fToSizeUnit;

        private SizeUnit fFormSizeUnit = SizeUnit.B;

        public SizeUnit FormSizeUnit
        {
            get { return fFormSizeUnit; }
            set { fFormSizeUnit = value; }
        }

        public SizeUnit ToSizeUnit
        {
            get { return fToSizeUnit; }
            set { fToSizeUnit = value; }
        }

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Convert(value);
        }

        protected virtual object Convert(object value)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // A null or unset input displays as nothing rather than as a zero size.
                return null;
            }

            SizeWithUnit aSize;
            if (value is SizeWithUnit)
            {
                // A SizeWithUnit input keeps its own unit, and FormSizeUnit is ignored for it.
                aSize = (SizeWithUnit)value;
            }
            else
            {
                // For example, 2048 with FormSizeUnit B becomes 2048 B before it is converted to
                // ToSizeUnit.
                aSize = new SizeWithUnit(System.Convert.ToDouble(value), FormSizeUnit);
            }

            return aSize.ConvertTo(ToSizeUnit);
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ConvertBack(value);
        }

        protected virtual object ConvertBack(object value)
        {
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                // Empty text maps back to the integer 0.
                return 0;
            }
            // The text is parsed by SizeWithUnit and always returned as a number of bytes,
            // whatever ToSizeUnit is set to.
            return new SizeWithUnit(value.ToString()).ConvertTo(SizeUnit.B).Value;
        }

        #endregion

        #region MarkupExtension Members

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
