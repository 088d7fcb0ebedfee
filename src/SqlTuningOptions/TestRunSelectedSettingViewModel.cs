/*
 * Shows a modal dialog for choosing test-run settings and saves the choice only when the user
 * confirms it. ShowTestRunSelectedSettings first stores the two flags, then loads the matching
 * options from TestRunMultiSimulationOptionsHelper, and only then opens the view. Each property
 * raises change notification through SetProperty, so the view can bind to it.
 */
using System.ComponentModel.Composition;
using System.Waf.Applications;
using Zallevio.SQLTuning.Applications.Views;
using Zallevio.SQLTuning.Domain.DataModels;
using Zallevio.SQLTuning.Domain.Utils;

namespace SqlTuningOptions
{
    /// <summary>
    /// NonShared gives each import its own instance, so flags and options from one dialog do not
    /// carry over to the next.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class TestRunSelectedSettingViewModel : ViewModel<ITestRunSelectedSettingView>
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the TestRunSelectedSettingViewModel class.
        /// </summary>
        /// <param name="view">The view.</param>
        [ImportingConstructor]
        public TestRunSelectedSettingViewModel(ITestRunSelectedSettingView view)
            : base(view)
        {
            
        }

        #endregion

        private TestRunSelectedOptions _options;
        public TestRunSelectedOptions Options
        {
            get { return _options; }
            private set { SetProperty(ref _options, value); }
        }

        private bool _isOriginalIncluded;
        public bool IsOriginalIncluded
        {
            get { return _isOriginalIncluded; }
            private set { SetProperty(ref _isOriginalIncluded, value); }
        }

        private bool _isOriginalAltHasStatistic;
        public bool IsOriginalAltHasStatistic
        {
            get { return _isOriginalAltHasStatistic; }
            private set { SetProperty(ref _isOriginalAltHasStatistic, value); }
        }
        
        /// <summary>
        /// Returns true only when the dialog closes with true. A false or null dialog result
        /// returns false.
        /// </summary>
        public bool ShowTestRunSelectedSettings(object parentWindow, bool isOriginalIncluded, bool isOriginalAltHasStatistic)
        {
            IsOriginalIncluded = isOriginalIncluded;
            IsOriginalAltHasStatistic = isOriginalAltHasStatistic;

            // Must run after both flags are set and before ShowDialog, so the view sees the
            // options that match these flags.
            Options = TestRunMultiSimulationOptionsHelper.GetTestRunSelectedOptions(IsOriginalIncluded, IsOriginalAltHasStatistic);

            var result = ViewCore.ShowDialog(parentWindow);

            if (!result.HasValue)
                return false;

            // Only a true result saves the options loaded above. A false result leaves the stored
            // options unchanged.
            if (result.Value)
                TestRunMultiSimulationOptionsHelper.SaveTestRunSelectedOptions(_options);

            return result.Value;
        }
    }
}
