using System.Waf.Applications;

namespace Zallevio.Infrastructure.Applications.Views
{
    public interface ISupportBundleView : IView
    {
        void ShowDialog(object owner);
    }
}
