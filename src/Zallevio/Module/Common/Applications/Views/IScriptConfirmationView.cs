namespace Zallevio.Module.Common.Applications.Views
{
  using System.Waf.Applications;

  public interface IScriptConfirmationView : IView
  {
    bool? ShowDialog(object owner);
  }
}
