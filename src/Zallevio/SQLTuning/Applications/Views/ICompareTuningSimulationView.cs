namespace Zallevio.SQLTuning.Applications.Views
{
  using System.Waf.Applications;

  public interface ICompareTuningSimulationView : IView
  {
    void ShowDialog(object owner);
  }
}
