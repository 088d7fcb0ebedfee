namespace Zallevio.SQLTuning.Domain.DataModels
{
    /// <summary>
    /// The texts of the test-run domain.
    /// </summary>
    internal static class Resources
    {
        internal static string TestRunSimulation_Canceled
        {
            get { return "The test run was canceled."; }
        }

        internal static string TestRunSimulation_AbortMessage
        {
            get { return "Do you want to abort the test run of {0}?"; }
        }
    }
}
