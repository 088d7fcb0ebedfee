using System.Waf.Applications;

namespace Zallevio.ConnectionManager.Applications.Views
{
    /// <summary>
    /// The password prompt of a connection whose password is not saved.
    /// </summary>
    public interface IPasswordInputterView : IView
    {
        bool? ShowDialog(object owner, out string password);
    }
}
