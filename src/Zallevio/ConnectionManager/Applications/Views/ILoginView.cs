using System;
using System.Waf.Applications;

namespace Zallevio.ConnectionManager.Applications.Views
{
    /// <summary>
    /// The login dialog of one connection.
    /// </summary>
    public interface ILoginView : IView
    {
        void ShowDialog(object owner);

        void Close();

        bool IsVisible { get; }

        event EventHandler Closed;
    }
}
