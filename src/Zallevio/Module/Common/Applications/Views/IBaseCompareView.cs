namespace Zallevio.Module.Common.Applications.Views
{
  using System.Waf.Applications;

  public interface IBaseCompareView : IView
  {
    void ShowDialog(object owner);
  }
}
