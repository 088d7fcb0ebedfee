/*
 * Builds a lookup from hint member names to on/off flags the first time it is asked for, and keeps
 * it for every later request. GetHintConditions fills the lowLevelHints field with 93 entries.
 * Each key is the name ExpressionHelper.ExtractPropertyName produces for a lambda that references
 * one hint member. Each value says whether the 32-bit integer EmbeddedDataReader.ReadInt32 returns
 * at a fixed offset is nonzero. Offsets start at 1880 and rise by 8 per entry up to 2616, so the
 * order of the Add calls is what pairs each hint with its slot, and later calls skip all reads and
 * return the same dictionary instance.
 */
using System.Collections.Generic;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Module.Common.Applications.DataModel.Options;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : BaseOption, IIntelligenceLevelOption
    {
        internal partial class OracleHintOptions : BaseOption, ISQLTuningOracleHints
        {
            /// <summary>
            /// Returns the stored map if one exists and builds it otherwise. Values are boxed bools
            /// typed as object, so callers have to cast or unbox them to bool before testing. Every
            /// call returns the same reference, so a change a caller makes to the map, such as
            /// adding, removing or overwriting an entry, is seen by every later caller of this
            /// method.
            /// </summary>
            public Dictionary<string, object> GetHintConditions()
            {
                // A null field is the only sign that the map has not been built. Nothing in this
                // method sets the field back to null, so once it is assigned the embedded reads
                // are not repeated.
                if(lowLevelHints != null)
                {
                    // Fast path: no reads and no allocation happen here, only the stored reference
                    // is returned.
                    return lowLevelHints;
                }
                // The field is assigned before any entry is added. If a ReadInt32 call or an Add
                // throws partway through, the field keeps a partly filled map. The next call then
                // passes the null check above and returns that partial map instead of trying
                // again.
                lowLevelHints = new Dictionary<string, object>();
                // Every entry follows the same pattern. The key is the name taken from the lambda,
                // so renaming the member renames its key for all callers. The value is true for
                // any nonzero integer at the offset: a read of 1 or -1 gives true, and 0 gives
                // false. Dictionary.Add throws ArgumentException on a repeated key, so each lambda
                // must yield a different name.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => APPEND), (EmbeddedDataReader.ReadInt32(1880) != 0));
                // The offset is 8 above the entry before it. Each entry reads its own slot, so a
                // hint inserted in this sequence needs an offset that no other entry already uses.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => APPEND_VALUES), (EmbeddedDataReader.ReadInt32(1888) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => CLUSTERING), (EmbeddedDataReader.ReadInt32(1896) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_APPEND), (EmbeddedDataReader.ReadInt32(1904) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_CLUSTERING), (EmbeddedDataReader.ReadInt32(1912) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PUSH_JOIN_PRED), (EmbeddedDataReader.ReadInt32(1920) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => ALL_ROWS), (EmbeddedDataReader.ReadInt32(1928) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => CPU_COSTING), (EmbeddedDataReader.ReadInt32(1936) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_CPU_COSTING), (EmbeddedDataReader.ReadInt32(1944) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => CHOOSE), (EmbeddedDataReader.ReadInt32(1952) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => FIRST_ROWS), (EmbeddedDataReader.ReadInt32(1960) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => RULE), (EmbeddedDataReader.ReadInt32(1968) != 0));
                // Worked example of the stride: AUTO_REOPTIMIZE is the 13th entry, so its offset
                // is 1880 + 12 × 8 = 1976, which matches the literal.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => AUTO_REOPTIMIZE), (EmbeddedDataReader.ReadInt32(1976) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_AUTO_REOPTIMIZE), (EmbeddedDataReader.ReadInt32(1984) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => ADAPTIVE_PLAN), (EmbeddedDataReader.ReadInt32(1992) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_ADAPTIVE_PLAN), (EmbeddedDataReader.ReadInt32(2000) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => BIND_AWARE), (EmbeddedDataReader.ReadInt32(2008) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_BIND_AWARE), (EmbeddedDataReader.ReadInt32(2016) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => CURSOR_SHARING_EXACT), (EmbeddedDataReader.ReadInt32(2024) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MODEL_COMPILE_SUBQUERY), (EmbeddedDataReader.ReadInt32(2032) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MODEL_DONTVERIFY_UNIQUENESS), (EmbeddedDataReader.ReadInt32(2040) != 0));
                // The keys are only member names, so the offset gap between neighbours is what
                // keeps two hints from reading the same integer. Copying a line and changing just
                // the lambda would give two names that share one flag.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MODEL_DYNAMIC_SUBQUERY), (EmbeddedDataReader.ReadInt32(2048) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MODEL_MIN_ANALYSIS), (EmbeddedDataReader.ReadInt32(2056) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MODEL_NO_ANALYSIS), (EmbeddedDataReader.ReadInt32(2064) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MODEL_PUSH_REF), (EmbeddedDataReader.ReadInt32(2072) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_MODEL_PUSH_REF), (EmbeddedDataReader.ReadInt32(2080) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => COST_XML_QUERY_REWRITE), (EmbeddedDataReader.ReadInt32(2088) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => FORCE_XML_QUERY_REWRITE), (EmbeddedDataReader.ReadInt32(2096) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INLINE_XMLTYPE_NT), (EmbeddedDataReader.ReadInt32(2104) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_COST_XML_QUERY_REWRITE), (EmbeddedDataReader.ReadInt32(2112) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_XML_DML_REWRITE), (EmbeddedDataReader.ReadInt32(2120) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_XML_QUERY_REWRITE), (EmbeddedDataReader.ReadInt32(2128) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_XMLINDEX_REWRITE), (EmbeddedDataReader.ReadInt32(2136) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_XMLINDEX_REWRITE_IN_SELECT), (EmbeddedDataReader.ReadInt32(2144) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => XML_DML_RWT_STMT), (EmbeddedDataReader.ReadInt32(2152) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => XMLINDEX_REWRITE), (EmbeddedDataReader.ReadInt32(2160) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => XMLINDEX_REWRITE_IN_SELECT), (EmbeddedDataReader.ReadInt32(2168) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => CLUSTER), (EmbeddedDataReader.ReadInt32(2176) != 0));
                // Worked example: FULL is the 39th entry, so its offset is 1880 + 38 × 8 = 2184.
                // Moving this line without changing its literal would leave FULL reading the same
                // slot as before.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => FULL), (EmbeddedDataReader.ReadInt32(2184) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => HASH), (EmbeddedDataReader.ReadInt32(2192) != 0));
                // INDEX and NO_INDEX are separate keys with separate slots. A caller that looks up
                // "INDEX" gets only this flag, not any of the INDEX_* variants that follow.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX), (EmbeddedDataReader.ReadInt32(2200) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_INDEX), (EmbeddedDataReader.ReadInt32(2208) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_ASC), (EmbeddedDataReader.ReadInt32(2216) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_DESC), (EmbeddedDataReader.ReadInt32(2224) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_COMBINE), (EmbeddedDataReader.ReadInt32(2232) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_JOIN), (EmbeddedDataReader.ReadInt32(2240) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_FFS), (EmbeddedDataReader.ReadInt32(2248) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_SS), (EmbeddedDataReader.ReadInt32(2256) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_SS_ASC), (EmbeddedDataReader.ReadInt32(2264) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_SS_DESC), (EmbeddedDataReader.ReadInt32(2272) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_INDEX_FFS), (EmbeddedDataReader.ReadInt32(2280) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_INDEX_SS), (EmbeddedDataReader.ReadInt32(2288) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_RS), (EmbeddedDataReader.ReadInt32(2296) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_INDEX_RS), (EmbeddedDataReader.ReadInt32(2304) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_RS_ASC), (EmbeddedDataReader.ReadInt32(2312) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => INDEX_RS_DESC), (EmbeddedDataReader.ReadInt32(2320) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PX_JOIN_FILTER), (EmbeddedDataReader.ReadInt32(2328) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_PX_JOIN_FILTER), (EmbeddedDataReader.ReadInt32(2336) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PARALLEL_INDEX), (EmbeddedDataReader.ReadInt32(2344) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_PARALLEL_INDEX), (EmbeddedDataReader.ReadInt32(2352) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_PARALLEL), (EmbeddedDataReader.ReadInt32(2360) != 0));
                // NO_PARALLEL is added before PARALLEL. Lookups are by name, so this order affects
                // only which offset each one reads. Enumerating a Dictionary does not guarantee
                // insertion order, so callers should not rely on the order of the lines here.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PARALLEL), (EmbeddedDataReader.ReadInt32(2368) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => ENABLE_PARALLEL_DML), (EmbeddedDataReader.ReadInt32(2376) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => DISABLE_PARALLEL_DML), (EmbeddedDataReader.ReadInt32(2384) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PUSH_PRED), (EmbeddedDataReader.ReadInt32(2392) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_PUSH_PRED), (EmbeddedDataReader.ReadInt32(2400) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => REWRITE), (EmbeddedDataReader.ReadInt32(2408) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_REWRITE), (EmbeddedDataReader.ReadInt32(2416) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PUSH_SUBQ), (EmbeddedDataReader.ReadInt32(2424) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_PUSH_SUBQ), (EmbeddedDataReader.ReadInt32(2432) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_EXPAND), (EmbeddedDataReader.ReadInt32(2440) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => USE_CONCAT), (EmbeddedDataReader.ReadInt32(2448) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => UNNEST), (EmbeddedDataReader.ReadInt32(2456) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_UNNEST), (EmbeddedDataReader.ReadInt32(2464) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => STAR_TRANSFORMATION), (EmbeddedDataReader.ReadInt32(2472) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_STAR_TRANSFORMATION), (EmbeddedDataReader.ReadInt32(2480) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => PRECOMPUTE_SUBQUERY), (EmbeddedDataReader.ReadInt32(2488) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => MERGE), (EmbeddedDataReader.ReadInt32(2496) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_MERGE), (EmbeddedDataReader.ReadInt32(2504) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => FACT), (EmbeddedDataReader.ReadInt32(2512) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_FACT), (EmbeddedDataReader.ReadInt32(2520) != 0));
                // This entry is a flag like every other one. Nothing in this method makes it clear
                // or override the other entries when it is true.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_QUERY_TRANSFORMATION), (EmbeddedDataReader.ReadInt32(2528) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => LEADING), (EmbeddedDataReader.ReadInt32(2536) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => ORDERED), (EmbeddedDataReader.ReadInt32(2544) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => USE_NL_WITH_INDEX), (EmbeddedDataReader.ReadInt32(2552) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NATIVE_FULL_OUTER_JOIN), (EmbeddedDataReader.ReadInt32(2560) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_NATIVE_FULL_OUTER_JOIN), (EmbeddedDataReader.ReadInt32(2568) != 0));
                // Opposing hints such as NO_USE_HASH and USE_HASH read their own slots. Nothing
                // here stops both from coming back true, so any rule about conflicting flags is
                // left to the code that reads the map.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_USE_HASH), (EmbeddedDataReader.ReadInt32(2576) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => USE_HASH), (EmbeddedDataReader.ReadInt32(2584) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_USE_MERGE), (EmbeddedDataReader.ReadInt32(2592) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => USE_MERGE), (EmbeddedDataReader.ReadInt32(2600) != 0));
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => NO_USE_NL), (EmbeddedDataReader.ReadInt32(2608) != 0));
                // USE_NL is the last entry, reading offset 2616, which is the 93rd slot: (2616 −
                // 1880) / 8 + 1 = 93.
                lowLevelHints.Add(ExpressionHelper.ExtractPropertyName(() => USE_NL), (EmbeddedDataReader.ReadInt32(2616) != 0));
                // Returns the newly built map. It is the same reference now stored in the field,
                // so the null check above returns it from here on.
                return lowLevelHints;
            }
        }	
    }
}
