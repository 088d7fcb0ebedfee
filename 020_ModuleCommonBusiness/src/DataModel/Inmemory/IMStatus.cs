namespace Zallevio.Module.Common.Business.DataModel
{
    public enum IMStatus
    {
        NotInmemory,

        Populated,

        AlterInmemory,

        OutOfMemory,
    }
}
