namespace Zallevio.SQLTuning.Applications.Views
{
  using System.Waf.Applications;

  public interface ISQLTuningView : IView
  {
  }
}
