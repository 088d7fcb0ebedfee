/*
 * Runs a modal dialog for single-simulation test-run settings. It reads the stored
 * TestRunSingleOptions when built and persists them only when the dialog is confirmed with true.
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
    internal class TestRunSingleSettingViewModel : ViewModel<ITestRunSingleSettingView>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TestRunSingleSettingViewModel class.
        /// </summary>
        /// <param name="view">The view.</param>
        [ImportingConstructor]
        public TestRunSingleSettingViewModel(ITestRunSingleSettingView view)
            : base(view)
        {
            // Loaded in the constructor, so each new instance starts from the saved options, while
            // later calls on the same instance keep its current object.
            _options = TestRunSingleSimulationOptionsHelper.GetTestRunOptions();
        }

        #endregion

        private TestRunSingleOptions _options;
        public TestRunSingleOptions Options
        {
            get { return _options; }
            set { SetProperty(ref _options, value); }
        }

        public bool ShowTestRunSingleSettings(object parentWindow)
        {
            var result = ViewCore.ShowDialog(parentWindow);
            // Null and false both lead to false with no save; only true reaches
            // SaveTestRunOptions.
            if (!result.HasValue)
                return false;

            if (result.Value)
                TestRunSingleSimulationOptionsHelper.SaveTestRunOptions(_options);

            return result.Value;
        }
    }
}
