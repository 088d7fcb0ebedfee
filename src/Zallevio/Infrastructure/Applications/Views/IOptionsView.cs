using System.Waf.Applications;

namespace Zallevio.Infrastructure.Applications.Views
{
    /// <summary>
    /// The options window.
    /// </summary>
    public interface IOptionsView : IView
    {
        void ShowDialog(object owner);

        void Close();
    }

    /// <summary>
    /// The About window.
    /// </summary>
    public interface IAboutView : IView
    {
        void ShowDialog(object owner);
    }
}
