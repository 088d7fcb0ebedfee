using System;
using System.Collections;
using System.Windows;
using Zallevio.Common.Presentation;

namespace Zallevio.Start
{
    /// <summary>
    /// The program's start: BaseApplication builds the MEF container over this assembly, checks the licence and runs
    /// the module controllers (the shell's shows the main window).
    /// </summary>
    public class App : BaseApplication
    {
        public App()
        {
            // the licence window may be the only window before the main window opens; the shell shuts down on close
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        protected override IList GetModuleAssemblys()
        {
            return new[] { typeof(App).Assembly.Location };
        }

        [STAThread]
        public static void Main()
        {
            new App().Run();
        }
    }
}
