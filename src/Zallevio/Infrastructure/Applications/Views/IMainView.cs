using System;
using System.ComponentModel;
using System.Waf.Applications;

namespace Zallevio.Infrastructure.Applications.Views
{
    /// <summary>
    /// The main window of the shell.
    /// </summary>
    public interface IMainView : IView
    {
        event EventHandler Closed;

        event CancelEventHandler Closing;

        double Left { get; set; }

        double Top { get; set; }

        double Width { get; set; }

        double Height { get; set; }

        bool IsMaximized { get; set; }

        bool IsWindowStartupCenterScreen { get; set; }

        void Show();
    }
}
