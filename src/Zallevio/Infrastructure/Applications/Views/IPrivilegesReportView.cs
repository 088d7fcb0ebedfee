using System.Waf.Applications;

namespace Zallevio.Infrastructure.Applications.Views
{
    public interface IPrivilegesReportView : IView
    {
        bool ShowDialog(object owner);
    }
}
