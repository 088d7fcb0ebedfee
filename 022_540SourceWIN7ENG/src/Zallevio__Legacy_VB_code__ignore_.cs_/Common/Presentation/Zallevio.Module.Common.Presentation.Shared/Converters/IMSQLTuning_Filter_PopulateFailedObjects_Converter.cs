using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using BindingConverters;
using Zallevio.Module.Common.Applications.Grid;
using Zallevio.Module.Common.Business.Interface.SQLTuning;
using Zallevio.Module.Common.Business.Interfaces;
using Zallevio.Module.Common.Business.Interfaces.SQLTuning;
using Zallevio.Module.Common.Domain.Interface;
using Zallevio.Module.Common.Domain.Interfaces;
using Zallevio.Module.Common.Domain.Interfaces.SQLTuning;
using Zallevio.Module.Common.Domain.Model;

namespace Zallevio.Module.Common.Presentation.Converters
{
    public class IMSQLTuning_Filter_PopulateFailedObjects_Converter : System.Windows.Markup.MarkupExtension,
        System.Windows.Data.IValueConverter
    {
        #region Methods

        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                return DependencyProperty.UnsetValue;
            }

            var stats = value as IEnumerable<IPopulateObjectsStatistic>;

            if (CollectionChecks.IsNullOrEmpty(stats))
            {
                return null;
            }

            return
                stats.Where(s => s.Status == PopulateObjectsStatusDefine.Failed)
                    .ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
