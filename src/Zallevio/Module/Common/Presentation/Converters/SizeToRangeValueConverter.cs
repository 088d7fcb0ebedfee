/*
 * Turns a size and a display unit from a multi-binding into decimal range values for a control,
 * picking the result by the converter parameter. "Maximum" and "LargeChange" get fixed values that
 * depend on the unit. Any other parameter gets the size in that unit, less HeadSpace when it is
 * set. The four static fields hold the fixed values, read once from EmbeddedDataReader.
 */
namespace Zallevio.Module.Common.Presentation.Converters
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using System.Windows.Markup;
    using BindingConverters;
    using Licensing;
    using Zallevio.Common.Business;
    using Zallevio.Common.Business.DataModel;

    public class SizeToRangeValueConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// This is an optional amount to take off the converted size. When it is null, the size is
        /// returned unchanged.
        /// </summary>
        private long? headSpace;
        private static decimal? valueForSizeInGb = new decimal?(new decimal(EmbeddedDataReader.ReadInt32(524)));
        private static decimal? valueForSizeInMb = new decimal?(new decimal(1));
        private static decimal? valueForSmallSizeInGb = new decimal?(new decimal(EmbeddedDataReader.ReadInt32(528)));
        private static decimal? valueForSmallSizeInMb = new decimal?(new decimal(EmbeddedDataReader.ReadInt32(532)));

        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            // A null values array or a null element returns an int read from EmbeddedDataReader
            // instead of a decimal. An unset element does the same only when the value read at 640
            // is nonzero.
            if ((values == null) || (from n in values where ((n != DependencyProperty.UnsetValue) ? (n == null) : (EmbeddedDataReader.ReadInt32(640) != 0)) select n).Any<object>())
            {
                return EmbeddedDataReader.ReadInt32(496);
            }
            SizeWithUnit psize = (SizeWithUnit) values[EmbeddedDataReader.ReadInt32(500)];
            SizeUnit unit = (SizeUnit) values[EmbeddedDataReader.ReadInt32(504)];
            SizeWithUnit withUnit = psize.ConvertTo(unit);
            // parameter must be non-null, since ToString is called on it directly.
            if (parameter.ToString() == "Maximum")
            {
                if ((int) unit == EmbeddedDataReader.ReadInt32(508))
                {
                    return valueForSizeInGb;
                }
                return valueForSizeInMb;
            }
            if (parameter.ToString() == "LargeChange")
            {
                if ((int) unit == EmbeddedDataReader.ReadInt32(512))
                {
                    return valueForSmallSizeInGb;
                }
                return valueForSmallSizeInMb;
            }
            if (!this.HeadSpace.HasValue)
            {
                return new decimal?((decimal) withUnit.Value);
            }
            // HeadSpace is read in a fixed unit and converted to the bound unit so that the two
            // sizes compare. For example, a size of 10 and a converted head space of 4 return 6.
            SizeWithUnit unit3 = new SizeWithUnit((double) this.HeadSpace.Value, (SizeUnit) EmbeddedDataReader.ReadInt32(516)).ConvertTo(unit);
            if (withUnit.Value > unit3.Value)
            {
                return new decimal?((decimal) (withUnit.Value - unit3.Value));
            }
            // When the size does not exceed the head space, this returns the same unit-based
            // fallback as Maximum.
            if ((int) unit == EmbeddedDataReader.ReadInt32(520))
            {
                return valueForSizeInGb;
            }
            return valueForSizeInMb;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns this instance, so the converter can be written inline in XAML with HeadSpace set
        /// there.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public System.Nullable<long> HeadSpace
        {
            get
            {
                return this.headSpace;
            }
            set
            {
                this.headSpace = value;
            }
        }
    }
}
