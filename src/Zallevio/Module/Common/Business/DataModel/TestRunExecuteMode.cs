/*
 * Chooses between static and dynamic execution for a test run.
 */
namespace Zallevio.Module.Common.Business.DataModel
{
    public enum TestRunExecuteMode
    {
        Static,
        Dynamic,
    }
}
