using System;
using System.Waf.Applications;

namespace Zallevio.ConnectionManager.Applications.Views
{
    /// <summary>
    /// The dialog that picks a saved or a new temporary connection.
    /// </summary>
    public interface IConnectionPickerView : IView
    {
        bool? ShowDialog(object owner);

        event EventHandler Closed;
    }
}
