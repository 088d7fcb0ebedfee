namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Converters
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Windows;
    using System.Windows.Data;
    using Zallevio.ControlLibrary.Common.Attributes;
    using Zallevio.ControlLibrary.Common.Utils;
    using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
    using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

    /// <summary>
    /// The CostFieldsToStringConverter is a multi-value converter for generating a
    /// string for cost information by values of plan step and statistics settings.
    /// </summary>
    public class CostFieldsToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// The string of cost split
        /// </summary>
        private const string CCostSplitor = "  ";

        /// <summary>
        /// The format for converting the cost value with digital
        /// </summary>
        private const string CCostStringFormat = "{0}: {1:#,#0}";

        /// <summary>
        /// The format for converting the cost value without digital
        /// </summary>
        private const string CDefault = "{0}: {1}";

        /// <summary>
        /// The format for converting the cost value if it's beyond the max
        /// </summary>
        private const string CLargerThanMax = "{0}: > {1}";

        /// <summary>
        /// Converts values of source of the binding to a join string by cost setting.
        /// </summary>
        /// <param name="values">The source values.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>A join string with cost information.</returns>
        /// <exception cref="System.ArgumentException">Throws the exception if the parameter doesn't meet the requirement.</exception>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // WPF passes DependencyProperty.UnsetValue while a source binding is unresolved.
            // Returning null until both values exist avoids a type error during binding setup.
            if (values.Any(value => value == DependencyProperty.UnsetValue || value == null))
            {
                return null;
            }

            // The checks need exact types in binding order: the PlanStep first, the
            // StatisticsSettings second. Subclasses are rejected.
            if (values[0].GetType() != typeof(PlanStep))
            {
                throw new ArgumentException(UIStrings.Options_Statistics_Cost);
            }

            if (values[1].GetType() != typeof(StatisticsSettings))
            {
                throw new ArgumentException(UIStrings.Options_Statistics_Caption);
            }

            PlanStep planStep = (PlanStep)values[0];
            StatisticsSettings settings = (StatisticsSettings)values[1];

            StringBuilder sb = new StringBuilder();
            // Captions appear in the order reflection returns the properties. Only properties
            // marked with SupportVisibilitySettingAttribute contribute.
            PropertyInfo[] propertyInfos = typeof(PlanStep).GetProperties();
            for (int i = 0; i < propertyInfos.Length; i += 1)
            {
                PropertyInfo propertyInfo = propertyInfos[i];
                SupportVisibilitySettingAttribute visibilityAttribute = propertyInfo.GetCustomAttribute<SupportVisibilitySettingAttribute>() as SupportVisibilitySettingAttribute;
                if (visibilityAttribute != null)
                {
                    string caption = this.GetCostCaption(visibilityAttribute, settings, propertyInfo, planStep);
                    if (!string.IsNullOrEmpty(caption))
                    {
                        // Each caption is prefixed with the two-space separator, so a non-empty
                        // result starts with it.
                        sb.AppendFormat(CCostSplitor + caption);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Gets join string by cost setting.
        /// </summary>
        /// <param name="visibilityAttribute">The visible attribute of the field.</param>
        /// <param name="settings">The plan statistics settings.</param>
        /// <param name="propertyInfo">The PropertyInfo of the field.</param>
        /// <param name="planStep">The plan step object.</param>
        /// <returns>A join string with cost information.</returns>
        private string GetCostCaption(SupportVisibilitySettingAttribute visibilityAttribute, StatisticsSettings settings, PropertyInfo propertyInfo, PlanStep planStep)
        {
            if (!visibilityAttribute.GetIsVisible(settings))
            {
                return string.Empty;
            }

            // Every property carrying SupportVisibilitySettingAttribute must also carry
            // DescriptionAttribute, which supplies the caption label.
            string description = propertyInfo.GetCustomAttribute<DescriptionAttribute>().Description;
            object propertyValue = propertyInfo.GetValue(planStep);
            // Only Time_s is read as seconds and shown as a duration. Every other visible property
            // goes through the grouped number format.
            if (propertyInfo.Name == PropertyExtension.GetPropertyName(() => planStep.Time_s))
            {
                double parsedDoubleValue = double.Parse(propertyValue.ToString());
                // TimeSpan.FromSeconds throws OverflowException past TimeSpan.MaxValue (about
                // 922,337,203,685 seconds), so larger values are capped and shown as "> " plus the
                // formatted maximum.
                if (parsedDoubleValue > TimeSpan.MaxValue.TotalSeconds)
                {
                    return string.Format(CLargerThanMax, description, this.FormatTimeSpan(TimeSpan.MaxValue));
                }

                TimeSpan timeSpanValue = TimeSpan.FromSeconds(parsedDoubleValue);
                return string.Format(CDefault, description, this.FormatTimeSpan(timeSpanValue));
            }

            // "#,#0" groups thousands and always prints at least one digit, e.g. 1234567 gives
            // "{description}: 1,234,567" and 0 gives "{description}: 0".
            return string.Format(CCostStringFormat, description, propertyValue);
        }

        /// <summary>
        /// Converts a value. 
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>Never returns; converting back is not supported.</returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Converts a TimeSpan object to a string by day, hour, second, unit.
        /// </summary>
        /// <param name="timeSpan">The TimeSpan object.</param>
        /// <returns>A string of presenting the TimeSpan object.</returns>
        private string FormatTimeSpan(TimeSpan timeSpan)
        {
            // Spans over one day show days, hours and minutes and drop seconds, e.g. 90000 s gives
            // "01d 01h 00m". Shorter spans show hours, minutes and seconds, e.g. 3725 s gives "01h
            // 02m 05s".
            if (timeSpan.TotalDays > 1)
            {
                return timeSpan.ToString(@"dd\d\ hh\h\ mm\m");
            }

            return timeSpan.ToString(@"hh\h\ mm\m\ ss\s");
        }
    }
}
