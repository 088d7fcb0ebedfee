namespace Zallevio.Module.Common.Applications.Views
{
  using System;
  using System.Waf.Applications;

  public interface IVariableBindingsView : IView
  {
    bool? ShowDialog(object owner);

    event EventHandler Closed;
  }
}
