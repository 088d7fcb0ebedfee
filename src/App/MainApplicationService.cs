/*
 * Provides the application-level service the host imports: product info, license and options
 * dialogs, and a property-change notification for the license state. Initialize hands two private
 * show-options methods to the options coordinator and then has the coordinator wire them, so it
 * must run before those windows can open. Every options dialog, whichever way it is requested,
 * goes through one handler. That handler builds a fresh options view model, opens it on a snapshot
 * of the coordinator's options, and always releases the coordinator afterwards.
 */
namespace App
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;

    using Zallevio.Infrastructure.Interface;
    using Zallevio.Interfaces;

    using GARREVIA.Infrastructure.Applications.DataModels.OptionTabs;

    [Export(typeof(Zallevio.Interfaces.IApplicationService))]
    [Export]
    class MainApplicationService : IApplicationService, INotifyPropertyChanged
    {
        #region Constructor.

        /// <summary>
        /// All dependencies arrive as Lazy or ExportFactory imports, so none is resolved until its
        /// Value or CreateExport is first used.
        /// </summary>
        [ImportingConstructor]
        public MainApplicationService(
            Lazy<IShellService> aShellService,
            ExportFactory<OptionsViewModel> aOptionViewFactory,
            Lazy<ILicenseController> aLicenseController,
            Lazy<OptionsCoordinator> aOptionsCoordinator)
        {
            FShellService = aShellService;
            FOptionViewFactory = aOptionViewFactory;
            FLicenseController = aLicenseController;
            FOptionsCoordinator = aOptionsCoordinator;
        }
        #endregion

        #region IApplicationService Members
        private readonly Lazy<IShellService> FShellService;
        private readonly ExportFactory<OptionsViewModel> FOptionViewFactory;
        private readonly Lazy<ILicenseController> FLicenseController;
        private readonly Lazy<OptionsCoordinator> FOptionsCoordinator;


        private IApplicationInfo _applicationInfo;
        public IApplicationInfo GetApplicationInfo()
        {
            // Built on the first call and reused after that, so every caller gets the same
            // instance.
            if (_applicationInfo == null)
            {
                _applicationInfo = new ApplicationInfo2(ProductModule.SQLTUNING);
            }
            return _applicationInfo;
        }
        public object GetDefaultContentView()
        {
            return null;
        }

        public void Initialize()
        {
            // The callbacks are assigned before WireWindowCallbacks, so the wiring step finds them
            // set.
            this.FOptionsCoordinator.Value.ShowSQLTuningOptionsWindow = ShowSQLTuningOptionsWindow;
            this.FOptionsCoordinator.Value.ShowIntelligenceLevelOptionsWindow = ShowGIssueOptionsWindow;

            this.FOptionsCoordinator.Value.WireWindowCallbacks();
        }

        public void ShowAbout()
        {
        }

        public void ShowLicense()
        {
            var useInstallationId = FLicenseController.Value.GetUseInstallationId();
            // If GetUseInstallationId returns no value, the default of its type is passed on.
            var result = FLicenseController.Value.ShowLicenseWindow(this.FShellService.Value.ShellView, useInstallationId.GetValueOrDefault());

            // The license window may have changed the license, so bound views are told to re-read
            // IsLimitedVersion.
            this.RaisePropertyChanged(Licensing.PropertyExpressions.GetPropertyName(() => this.IsLimitedVersion));
        }

        public void ShowOptions()
        {
           this.ShowOptionsHandler(OptionTabType.NONE);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When nameStr is omitted, CallerMemberName supplies the calling member's name.
        /// </summary>
        private void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string nameStr = "")
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(nameStr));
            }
        }


        private void ShowOptionsHandler(OptionTabType aOptionTab)
        {
            // Each call creates a new options view model from the factory rather than reusing an
            // earlier window.
            var optionWindow = this.FOptionViewFactory.CreateExport().Value;
            var option = this.FOptionsCoordinator.Value.CreateSnapshot();

            var generalOption = option.GeneralOption;
            var logOption = option.LogOption;
            var sqlTuningOption = option.SQLTuningOption;

            try
            {
                // ApplyAndSaveOptions is handed over as the callback, so the window decides when
                // the edited options are applied.
                optionWindow.OpenOptions(this.FShellService.Value.ShellView, aOptionTab, generalOption, logOption, sqlTuningOption, FOptionsCoordinator.Value.ApplyAndSaveOptions);
            }
            finally
            {
                // This runs in finally, so the coordinator is released even when OpenOptions
                // throws.
                this.FOptionsCoordinator.Value.ReleaseOptions();
            }
        }


        public bool IsLimitedVersion
        {
            // True whenever the license is not a never-expiring one.
            get { return this.FLicenseController.Value.IsNeverExpire == false; }
        }

        private void ShowSQLTuningOptionsWindow()
        {
            // Opens the options dialog on the EXPLAIN tab.
            this.ShowOptionsHandler(OptionTabType.EXPLAIN);
        }

        private void ShowGIssueOptionsWindow()
        {
            // Opens the options dialog on the SQL_INTELLIGENCE tab.
            this.ShowOptionsHandler(OptionTabType.SQL_INTELLIGENCE);
        }

        #endregion

    }
}
