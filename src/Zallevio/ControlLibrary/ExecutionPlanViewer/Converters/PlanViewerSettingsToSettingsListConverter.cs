/*
 * Exposes the settings groups of a PlanViewerSettings object as a list for binding. Every public
 * property whose type derives from BaseSettings is read by reflection, in the order GetProperties
 * returns them. Conversion back is not supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Converters
{
    /// <summary>Конвертер настроек Settings.PlanViewerSettings в список настроек Settings.BaseSettings</summary>
    public class PlanViewerSettingsToSettingsListConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return null;

            PlanViewerSettings settings = (PlanViewerSettings)value;
            // IsSubclassOf is false for the type itself, so a property declared exactly as
            // BaseSettings is left out and only derived types count.
            var propInfo = settings.GetType().GetProperties().Where(p => p.PropertyType.IsSubclassOf(typeof(BaseSettings)));
            List<BaseSettings> settingsList = new List<BaseSettings>();
            foreach (var prop in propInfo)
            {               
                // A property whose value is null is still added, as a null entry.
                settingsList.Add((BaseSettings)prop.GetValue(settings));
            }

            return settingsList;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
