namespace Zallevio.SQLTuning.Presentation.Converters
{
    using System;
    using System.Windows.Data;
    using System.Windows.Markup;

    using Zallevio.Module.Common.Business.DataModel;
    using Zallevio.SQLTuning.Presentation.Properties;

    /// <summary>
    /// ExecutingMode을 Text로 Converting 하는 Converter Class
    /// </summary>
    public class ExecutingModeToTextConverter : MarkupExtension, IValueConverter
    {
        #region Public Methods and Operators

        /// <summary>
        /// The convert.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // GetMode maps null or unset input to Static, so an unbound options object shows the
            // static label.
            var mode = this.GetMode(value);
            // Only Dynamic has its own text; every other mode value, including ones added to the
            // enum later, shows the static label.
            if (mode == TestRunExecuteMode.Dynamic)
            {
                return Resources.TestRunSetting_ExecutingMode_Dynamic;
            }
            else
            {
                return Resources.TestRunSetting_ExecutingMode_Static;
            }
        }

        /// <summary>
        /// The convert back.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <param name="targetType">
        /// The target type.
        /// </param>
        /// <param name="parameter">
        /// The parameter.
        /// </param>
        /// <param name="culture">
        /// The culture.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        /// <exception cref="NotImplementedException">
        /// </exception>
        public object ConvertBack(
            object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported; writing back from the target would throw here.
            throw new NotImplementedException();
        }

        /// <summary>
        /// The provide value.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider.
        /// </param>
        /// <returns>
        /// The <see cref="object"/>.
        /// </returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning this lets XAML use the converter directly as a markup extension without a
            // separate resource.
            return this;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The get mode.
        /// </summary>
        /// <param name="value">
        /// The value.
        /// </param>
        /// <returns>
        /// The <see cref="TestRunExecuteMode"/>.
        /// </returns>
        private TestRunExecuteMode GetMode(object value)
        {
            // This guard must run before the cast below, which would throw on null or on
            // UnsetValue.
            if (value == null || value == System.Windows.DependencyProperty.UnsetValue)
            {
                return TestRunExecuteMode.Static;
            }

            // Any other value that does not implement ITestRunOptions throws InvalidCastException
            // here.
            var runOption = (SQLTuning.Business.TestRun.ITestRunOptions)value;
            return runOption.Mode;
        }

        #endregion
    }
}
