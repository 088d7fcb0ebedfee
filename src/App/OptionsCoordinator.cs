/*
 * Runs an options dialog's editing session over the log, general and SQL tuning option services.
 * CreateSnapshot hands out cloned option objects for editing. It also starts watching the live
 * general and SQL tuning options, so that an IsEnable change on either is copied onto the matching
 * clone. ApplyAndSaveOptions pushes the clones back into each service and then saves them.
 * ReleaseOptions stops the watching and drops the snapshot, so the expected order is
 * CreateSnapshot, then any applies, then ReleaseOptions.
 */
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Interfaces;
using System.ComponentModel;
using System;
using System.ComponentModel.Composition;

namespace App {
    /// <summary>
    /// The shared creation policy gives every import of this coordinator the same instance, so the
    /// snapshot state below is shared by all importers.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    class OptionsCoordinator 
    {
        #region Import

        [ImportingConstructor]
        public OptionsCoordinator(IOracleLicenseOptionService aLicenseOption, ILogOptionService aLogOptionService, IGeneralOptionService aGeneralOption,
                              ISQLTuningOptionService aSQLTuningOption)
        {
            _LogOptionService = aLogOptionService;
            _GeneralOption = aGeneralOption;
            _SQLTuningOption = aSQLTuningOption;
        }

        #endregion
        #region
        ILogOptionService _LogOptionService;
        IGeneralOptionService _GeneralOption;
        ISQLTuningOptionService _SQLTuningOption;

        public Action ShowSQLTuningOptionsWindow { get; set; }
        public Action ShowIntelligenceLevelOptionsWindow { get; set; }
        #endregion

        /// <summary>
        /// This copies the delegate values current at call time, not a link to the properties. Both
        /// Show properties must be set before this runs, because assigning them later does not
        /// reach the service.
        /// </summary>
        public void WireWindowCallbacks()
        {
            _SQLTuningOption.OpenOptionsWindow = ShowSQLTuningOptionsWindow;
            _SQLTuningOption.OpenIntelligentLevelOptionWindow = ShowIntelligenceLevelOptionsWindow;
        }

        /// <summary>
        /// This is null outside a session, and every method that reads it assumes CreateSnapshot
        /// has run and ReleaseOptions has not.
        /// </summary>
        OptionsSnapshot _OperationalOptionListData = null;
        public OptionsSnapshot CreateSnapshot()
        {
            _OperationalOptionListData = new OptionsSnapshot()
            {
                LogOption = _LogOptionService.GetOptionsClone(),
                GeneralOption = _GeneralOption.GetOptionsClone(),
                SQLTuningOption = _SQLTuningOption.GetOptionsClone(),
            };

            // Only the general and SQL tuning options are watched, so the log clone keeps whatever
            // values it was cloned with.
            _GeneralOption.Options.PropertyChanged += Options_PropertyChanged;
            _SQLTuningOption.Options.PropertyChanged += Options_PropertyChanged;

            return _OperationalOptionListData;
        }

        private void Options_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IBaseOption option = sender as IBaseOption;
            if (e.PropertyName == Licensing.PropertyExpressions.GetPropertyName<bool>(()=>option.IsEnable) )
            {
                if (option is IGeneralOption)
                    _OperationalOptionListData.GeneralOption.UpdateOptionsEnable(option.IsEnable);
                else if (option is ISQLTuningOptions)
                    _OperationalOptionListData.SQLTuningOption.UpdateOptionsEnable(option.IsEnable);
            }
        }

        public void ReleaseOptions()
        {
            _GeneralOption.Options.PropertyChanged -= Options_PropertyChanged;
            _SQLTuningOption.Options.PropertyChanged -= Options_PropertyChanged;

            _OperationalOptionListData = null;
        }

        /// <summary>
        /// Update must run before Save so that each service persists the edited clone values rather
        /// than its previous state.
        /// </summary>
        public void ApplyAndSaveOptions()
        {
            UpdateOptions();
            SaveSelectedOptions();
        }

        private void SaveSelectedOptions()
        {
            _LogOptionService.Save();
            _GeneralOption.Save();
            _SQLTuningOption.Save();
        }

        private void UpdateOptions()
        {
            _LogOptionService.Update(_OperationalOptionListData.LogOption);
            _GeneralOption.Update(_OperationalOptionListData.GeneralOption);
            _SQLTuningOption.Update(_OperationalOptionListData.SQLTuningOption);
        }
    }

    class OptionsSnapshot
    {
        public IGeneralOption GeneralOption { get; set; }
        public ILogOption LogOption { get; set; }
        public ISQLTuningOptions SQLTuningOption { get; set; }
    }
}
