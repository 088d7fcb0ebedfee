/*
 * A WPF value converter, usable directly as an inline XAML markup extension, that reduces a
 * sequence of IPopulateObjectsStatistic entries to a list of only those with Failed status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BindingConverters;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.Interfaces;

namespace Zallevio.Module.Common.Presentation.Converters
{
    public class IMSQLTuning_Filter_PopulateFailedObjects_Converter : System.Windows.Markup.MarkupExtension,
        System.Windows.Data.IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A missing or unset source yields UnsetValue, so the binding falls back rather than
            // showing an empty list.
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            // A value of any other type makes this cast null, which the next check treats like an
            // empty sequence and answers with null.
            var stats = value as IEnumerable<IPopulateObjectsStatistic>;

            if (CollectionHelper.IsNullOrEmpty(stats))
            {
                return null;
            }

            // ToList runs the filter now, so the target gets a fixed list.
            return
                stats.Where(s => s.Status == PopulateStatus.Failed)
                    .ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returning itself lets XAML use the converter inline without a resource declaration.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
