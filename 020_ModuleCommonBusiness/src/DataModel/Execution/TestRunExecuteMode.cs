namespace Zallevio.Module.Common.Business.DataModel
{
    public enum TestRunExecuteMode
    {
        ServerStatic,
        ServerDynamic,
    }
}
