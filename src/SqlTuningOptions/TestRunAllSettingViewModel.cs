/*
 * Runs a modal dialog for the settings used when all simulations are test-run. It loads the stored
 * TestRunAllOptions at construction and writes them back only when the dialog returns true.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Domain.Utils;

namespace SqlTuningOptions
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class TestRunAllSettingViewModel : ViewModel<ITestRunAllSettingView>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TestRunAllSettingViewModel class.
        /// </summary>
        /// <param name="view">The view.</param>
        [ImportingConstructor]
        public TestRunAllSettingViewModel(ITestRunAllSettingView view)
            : base(view)
        {
            
            // Options are read once here, not on each ShowTestRunAllSettings call, so a reused
            // instance shows the object it already holds instead of reloading.
            _options = TestRunMultiSimulationOptionsHelper.GetTestRunAllOptions();
        }

        #endregion

        private TestRunAllOptions _options;
        public TestRunAllOptions Options
        {
            get { return _options; }
            set { SetProperty(ref _options, value); }
        }

        public bool ShowTestRunAllSettings(object parentWindow)
        {
            var result = ViewCore.ShowDialog(parentWindow);

            // A null dialog result counts as cancel: false is returned and nothing is saved.
            if (!result.HasValue)
                return false;

            if (result.Value)
                TestRunMultiSimulationOptionsHelper.SaveTestRunAllOptions(_options);

            return result.Value;
        }
    }
}
