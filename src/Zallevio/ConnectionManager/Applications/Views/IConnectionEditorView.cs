using System;
using System.Waf.Applications;

namespace Zallevio.ConnectionManager.Applications.Views
{
    /// <summary>
    /// The manage-connections dialog.
    /// </summary>
    public interface IConnectionEditorView : IView
    {
        void ShowDialog(object owner);

        void Close();

        event EventHandler Closed;
    }
}
