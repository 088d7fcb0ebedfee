using System;
using System.ComponentModel.Composition;
using System.Waf.Applications;

namespace App
{
    /// <summary>
    /// The shell's module controller: initialises the application service; once every module controller has initialised
    /// (the connection manager has loaded the profiles), builds the navigation (connections and their sessions) and runs
    /// the shell, whose Initialize shows the main window.
    /// </summary>
    [Export(typeof(IModuleController))]
    internal class ShellController : IModuleController
    {
        private readonly Lazy<ShellViewModel> shellViewModel;
        private readonly Lazy<MainApplicationService> applicationService;
        private readonly Lazy<NavigationConnectionNodeService> navigationService;

        [ImportingConstructor]
        public ShellController(Lazy<ShellViewModel> aShellViewModel, Lazy<MainApplicationService> aApplicationService,
            Lazy<NavigationConnectionNodeService> aNavigationService)
        {
            shellViewModel = aShellViewModel;
            applicationService = aApplicationService;
            navigationService = aNavigationService;
        }

        public void Initialize()
        {
            applicationService.Value.Initialize();
        }

        public void Run()
        {
            navigationService.Value.Initialize();
            ShellViewModel shell = shellViewModel.Value;
            shell.ShowOptionsCommand = new DelegateCommand(applicationService.Value.ShowOptions);
            shell.ShowLicenseCommand = new DelegateCommand(applicationService.Value.ShowLicense);
            shell.Initialize();
        }

        public void Shutdown()
        {
            navigationService.Value.Shutdown();
        }
    }
}
