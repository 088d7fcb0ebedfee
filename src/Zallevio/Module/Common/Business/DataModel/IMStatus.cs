/*
 * Names four in-memory states; the last four members are aliases that share those four values.
 */
namespace Zallevio.Module.Common.Business.DataModel
{
    public enum IMStatus
    {
        NotInmemory,

        Populated,

        AlterInmemory,

        OutOfMemory,
        NoInmemory = NotInmemory,
        Inmemory = Populated,
        OnDemand = AlterInmemory,
        OutofMemory = OutOfMemory,
    }
}
