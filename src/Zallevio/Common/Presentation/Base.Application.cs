/*
 * Hosts a WPF application whose startup builds a MEF container and drives licensing and module
 * controllers through a fixed sequence. OnStartup first checks a service load and quits on error.
 * It then shows a splash, sets the theme and hooks unhandled-exception handlers. Next it composes
 * the container, initializes helper, license and module controllers, closes the splash, optionally
 * gates on the license window, and finally runs the modules. The container and license controller
 * are held in fields shared with OnExit, which disposes the license, shuts modules down in
 * reverse, disposes the catalog and stops services.
 */
using System;
using System.Collections;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using System.Windows;
using System.Windows.Threading;

using DevExpress.Xpf.Core;

using Zallevio.Common.Business.Logging;
using Zallevio.Interfaces;
using System.Collections.Generic;

namespace Zallevio.Common.Presentation
{
    /// <summary>
    /// BaseApplication
    /// </summary>
    public class BaseApplication : Application
    {
        //Definition
        AggregateCatalog FCatalog;
        /// <summary>
        /// Stays null until InitializeCatalog runs, so OnExit uses it to tell whether composition
        /// ever happened.
        /// </summary>
        CompositionContainer FCompositionContainer;

        /// <summary>
        /// Set by InitializeLicense; OnStartup reads IsNeverExpire from it, so that call must come
        /// first.
        /// </summary>
        ILicenseController FLicenseSvr;

        //Properties
        protected CompositionContainer FContainer 
        {
            get { return this.FCompositionContainer; }
            private set { this.FCompositionContainer = value; }
        }

        //Method
        protected virtual void Initialize()
        {
        }

        protected virtual void ShowSplash()
        {
        }

        protected virtual void CloseSplash()
        {
        }

        protected virtual void SettingAppTheme()
        {
            // Applies the DevExpress theme application-wide; subclasses override this to pick
            // another.
            ThemeManager.ApplicationThemeName = "TransparentDark";
        }

        protected virtual void ShowSupportBundle(Exception ex)
        {
            var window = new UnhandledExceptionWindow(FContainer.GetExportedValue<ISupportBundleService>(), ex);
            Window parentWindow = Application.Current != null ? Application.Current.MainWindow : null;
            // The owner is set only for a visible main window that is not the dialog itself, so
            // ShowDialog can run with no owner when there is none.
            if (parentWindow != null && parentWindow != window && parentWindow.IsVisible)
            {
                window.Owner = parentWindow;
            }
            window.ShowDialog();
        }

        //Inherit this function when ServiceTool have different kind of Modules
        //the distinct mode version can get their own modules by Implemented this function
        protected virtual IList GetModuleAssemblys()
        {
            // Null means only the ViewModel assembly is cataloged, because InitializeCatalog skips
            // a null list.
            return null;
        }

        protected virtual bool CanShowLicenseWindowWhenStartup
        {
            get { return true; }
        }

        //Event
        protected override void OnStartup(StartupEventArgs e)
        {
            this.Initialize();

            Log.Controller.LogRequest(Log.cControllerLocationStartUp);

            // On a load error the app quits before the container exists, so OnExit skips the
            // disposal block and only stops services.
            bool loadError = TSServiceController.ErrorOnLoadTSServicess(Log.cControllerLocationStartUpErrors);

            if (loadError)
            {
                Application.Current.Shutdown();
                return;
            }
            else
            {
                try
                {
                    ShowSplash();
                    base.OnStartup(e);

                    //Setting Devexpress Theme
                    SettingAppTheme();

                    //--------
                    // Setting Presentation Layer 
                    //--------

                    //Handle Application UnhandledException Event : UI thread 
                    Application.Current.DispatcherUnhandledException += this.AppDispatcherUnhandledException;
                    // This covers exceptions from non-UI threads, which
                    // AppDomainUnhandledException marshals to the dispatcher.
                    AppDomain.CurrentDomain.UnhandledException += AppDomainUnhandledException;

                    //--------
                    //Setting DI IOC
                    //--------
                    //1.) Catalog and Container
                    this.InitializeCatalog();

                    //2.) Extension
                    this.Extensions();

                    //--------
                    //Go to work
                    //--------

                    this.InitializeLicense();

                    // Every module controller gets Initialize here, after licensing and before the
                    // splash closes; Run waits until the license check passes.
                    this.InitializeModulesPhase1();

                    CloseSplash();

                    //Show License Window
                    if (this.CanShowLicenseWindowWhenStartup)
                    {
                        if (!FLicenseSvr.IsNeverExpire)
                        {
                            bool isRequiredShowWindow = false;
                            // A false result shuts the application down before any module
                            // controller's Run is called.
                            if (!FLicenseSvr.ShowLicenseWindow(null, isRequiredShowWindow))
                            {
                                Application.Current.Shutdown();
                                return;
                            }
                        }
                    }

                    this.InitializeModulesPhase3();
                }
                catch (Exception ex)
                {
                    // Any startup failure, including a Single that finds no match or several,
                    // closes the splash, is logged and shown in the support dialog, then ends the
                    // application.
                    CloseSplash();

                    //Handle Application UnhandledException Event : non UI thread 
                    this.ReportUnhandledException(ex, true);
                    Application.Current.Shutdown();
                }
            }
        }

        private void Extensions()
        {
            FContainer.GetExportedValue<IHelperService>().Initialize();
        }

        private void InitializeCatalog()
        {
            //WafApplication
            FCatalog = new AggregateCatalog();

            //Wpf.Application
            FCatalog.Catalogs.Add(new AssemblyCatalog(typeof(ViewModel).Assembly));

            IList moduleAssemblys = GetModuleAssemblys();
            if (moduleAssemblys != null)
            {
                // The foreach casts each list element to string, so module lists must hold
                // assembly file paths.
                foreach (string assemblyPath in moduleAssemblys)
                {
                    FCatalog.Catalogs.Add(new AssemblyCatalog(assemblyPath));
                }
            }

            FContainer = new CompositionContainer(FCatalog);

            var batch = new CompositionBatch();
            // Registers the container as its own export, so composed parts can import
            // CompositionContainer.
            batch.AddExportedValue<CompositionContainer>(this.FContainer);
            this.FContainer.Compose(batch);
        }

        private void InitializeLicense()
        {
            //#Establish License
            this.FLicenseSvr = FContainer.GetExportedValues<ILicenseController>().Single(); //Only Got One Object

            // The Single call above throws unless exactly one ILicenseController is exported.
            this.FLicenseSvr.Initialize();
        }

        private void InitializeModulesPhase1()
        {
            foreach (var controller in FContainer.GetExportedValues<IModuleController>())
            {
                controller.Initialize();
            }
        }

        private void InitializeModulesPhase3()
        {
            foreach (var controller in FContainer.GetExportedValues<IModuleController>())
            {
                controller.Run();
            }
        }

        protected override void OnExit(ExitEventArgs e)
        {
            if (FContainer != null)
            {
                FContainer.GetExportedValues<ILicenseController>().Single().Dispose();

                // Reverse makes modules shut down in the opposite order to how they were
                // initialized and run.
                foreach (var controller in FContainer.GetExportedValues<IModuleController>().Reverse())
                {
                    controller.Shutdown();
                }

                FCatalog.Dispose();
            }

            // Runs on every exit, including the early shutdown after a service load error.
            TSServiceController.StopTSServices(Log.cControllerLocationExitErrors);

            base.OnExit(e);
        }

        void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A non-Exception payload becomes null here, and ReportUnhandledException then does
            // nothing.
            Exception exception = e.ExceptionObject as Exception;
            bool isTerminating = e.IsTerminating;
            if (this.Dispatcher.CheckAccess())
            {
                this.ReportUnhandledException(exception, isTerminating);
            }
            else
            {
                // Invoke is synchronous, so the failing background thread waits while the UI
                // thread logs and shows the dialog.
                this.Dispatcher.Invoke(new Action(() => this.ReportUnhandledException(exception, isTerminating)));
            }
        }

        void ReportUnhandledException(Exception pException, bool IsTerminating)
        {
            if (pException != null)
            {
                Zallevio.Common.Business.Logging.Log.Platform.LogEvent(pException, Log.cPlatformLocation, string.Empty);
                this.ShowSupportBundle(pException);
            }
        }

        private void AppDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            this.ReportUnhandledException(e.Exception, true);
            // Marking the exception handled stops WPF from ending the process, so the app keeps
            // running after the dialog closes.
            e.Handled = true;
        }

    }
}
