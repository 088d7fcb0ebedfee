namespace Zallevio.SQLTuning.Applications.Views
{
  using System.Waf.Applications;

  public interface ITestRunAllSettingView : IView
  {
    bool? ShowDialog(object owner);
  }
}
