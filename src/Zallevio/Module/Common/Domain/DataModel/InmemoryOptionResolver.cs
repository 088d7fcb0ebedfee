using PlanAnalysis;
using Zallevio.Common.Business;

namespace Zallevio.Module.Common.Domain.DataModel
{
    /// <summary>The in-memory options an INMEMORY script sets (parsed by HintFormatter).</summary>
    public static class InmemoryOptionResolver
    {
        public static void ResolveOptions(string aScript, ref InmemoryCompression aCompression, ref InmemoryPriority aPriority,
            ref InmemoryDistribute aDistribute, ref InmemoryDuplicate aDuplicate)
        {
            HintFormatter.ParseInmemoryOptions(aScript, out aCompression, out aPriority, out aDistribute, out aDuplicate);
        }
    }
}
