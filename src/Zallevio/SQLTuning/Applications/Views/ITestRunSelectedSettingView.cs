namespace Zallevio.SQLTuning.Applications.Views
{
  using System;
  using System.Waf.Applications;

  public interface ITestRunSelectedSettingView : IView
  {
    event EventHandler Closed;

    bool? ShowDialog(object owner);
  }
}
