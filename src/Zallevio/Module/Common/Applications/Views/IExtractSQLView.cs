namespace Zallevio.Module.Common.Applications.Views
{
  using System;
  using System.ComponentModel;
  using System.Waf.Applications;

  public interface IExtractSQLView : IView
  {
    bool ShowDialog(object owner);

    event EventHandler Closed;
    event CancelEventHandler Closing;
  }
}
