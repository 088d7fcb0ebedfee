namespace Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model
{
    /// <summary>
    /// The plan of a compare item that is shown: the estimated (explain) plan or the original (actual) one.
    /// </summary>
    public enum PlanTypes
    {
        Estimate,
        Original
    }
}
