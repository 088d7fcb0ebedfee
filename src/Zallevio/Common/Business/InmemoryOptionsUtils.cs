/*
 * Converts in-memory settings between strings and values. Enum parsing and naming go to
 * DefaultValues.GetEnum and GetStringValue, and names are returned upper-cased. The status
 * conversion instead compares against one string read from ResourceStrings.
 */
namespace Zallevio.Common.Business
{
    using Licensing;

    public static class InmemoryOptionsUtils
    {
        /// <summary>
        /// Only an exact, case-sensitive match with the stored string takes the payload integer at
        /// offset 104. Any other input, null included, takes the one at 100. Either becomes true
        /// when nonzero.
        /// </summary>
        public static bool StringToInmemoryStatus(string aInmemoryStatus)
        {
            if (aInmemoryStatus == ResourceStrings.ReadString(144))
            {
                return ResourceBytes.ReadInt32(104) != 0;
            }

            return ResourceBytes.ReadInt32(100) != 0;
        }

        public static InmemoryCompression StringToInmemoryCompression(string aInmemoryCompression)
        {
            return DefaultValues.GetEnum<InmemoryCompression>(aInmemoryCompression);
        }

        public static InmemoryPriority StringToInmemoryPriority(string aInmemoryPriority)
        {
            return DefaultValues.GetEnum<InmemoryPriority>(aInmemoryPriority);
        }

        public static InmemoryDistribute StringToInmemoryDistribute(string aInmemoryDistribute)
        {
            return DefaultValues.GetEnum<InmemoryDistribute>(aInmemoryDistribute);
        }

        public static InmemoryDuplicate StringToInmemoryDuplicate(string aInmemoryDuplicate)
        {
            return DefaultValues.GetEnum<InmemoryDuplicate>(aInmemoryDuplicate);
        }

        public static string InmemoryCompressionToString(InmemoryCompression aInmemoryCompression)
        {
            // ToUpper applies the current culture's casing rules, so the result can differ between
            // locales. The same holds for the three methods below.
            return DefaultValues.GetStringValue<InmemoryCompression>(aInmemoryCompression).ToUpper();
        }

        public static string InmemoryPriorityToString(InmemoryPriority aInmemoryPriority)
        {
            return DefaultValues.GetStringValue<InmemoryPriority>(aInmemoryPriority).ToUpper();
        }

        public static string InmemoryDistributeToString(InmemoryDistribute aInmemoryDistribute)
        {
            return DefaultValues.GetStringValue<InmemoryDistribute>(aInmemoryDistribute).ToUpper();
        }

        public static string InmemoryDuplicateToString(InmemoryDuplicate aInmemoryDuplicate)
        {
            return DefaultValues.GetStringValue<InmemoryDuplicate>(aInmemoryDuplicate).ToUpper();
        }
    }
}
