namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// How an alternative of a statement came about: the user's original SQL, or a generated one.
    /// </summary>
    public enum PlanGenerationType
    {
        Original,
        Next
    }
}
