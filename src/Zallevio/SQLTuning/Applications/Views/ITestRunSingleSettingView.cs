namespace Zallevio.SQLTuning.Applications.Views
{
  using System.Waf.Applications;

  public interface ITestRunSingleSettingView : IView
  {
    bool? ShowDialog(object owner);
  }
}
