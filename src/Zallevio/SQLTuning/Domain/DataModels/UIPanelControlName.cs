namespace Zallevio.SQLTuning.Domain.DataModels
{
    /// <summary>
    /// The panel that the SQL-tuning page shows.
    /// </summary>
    public enum UIPanelControlName
    {
        TestRunSimulation = 0,
        ProgressBar_TestRunningSQLAlternative = 1,
    }
}
