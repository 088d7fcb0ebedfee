/*
 * Builds a lookup from Oracle hint option names to on/off flags once, and keeps it in the
 * highLevelHints field for reuse. Each flag comes from an integer read through
 * EmbeddedDataReader.ReadInt32 at a fixed offset and is stored as a boxed bool. The first
 * successful call fills the field. Every later call finds it non-null and returns the same
 * dictionary without reading again. Control runs one way: check the cache, read and add each entry
 * in line order, then publish the finished dictionary.
 */
#region

using System.Collections.Generic;

using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.SQLTuning.Interfaces;

#endregion

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : BaseOption, IIntelligenceLevelOption
    {
        /// <summary>
        /// Oracle ipucu yeteneklerinin ayarlandığı alt seçenek.
        /// </summary>
        internal partial class OracleHintOptions : BaseOption, ISQLTuningOracleHints
        {
            /// <summary>
            /// Returns the hint table keyed by option name. Its object values are always bool at
            /// runtime, because each one is an int compared with zero, so readers must cast or
            /// unbox them to bool. The table is built lazily: no entry is read until the first
            /// call, and the reading cost is paid only on that call.
            /// </summary>
            private Dictionary<string, object> BuildHintConditions()
            {
                // Once highLevelHints has been assigned below, this returns it directly. Later
                // changes to the data behind EmbeddedDataReader are therefore not reflected unless
                // the field is set back to null.
                if (highLevelHints != null) return highLevelHints;
                // Entries go into a local dictionary first rather than into the field, so a
                // half-filled table is never visible through highLevelHints.
                var outputValues = new Dictionary<string, object>();

                // Every entry follows this shape. The key comes from the lambda passed to
                // ExpressionHelper.GetPropertyName, not from a string literal, and the value is
                // the int at the given offset compared with zero. A stored 0 gives false, while 1,
                // -1 or any other non-zero value gives true. Dictionary.Add throws
                // ArgumentException on a repeated key, so each lambda here must yield a distinct
                // key.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => APPEND), EmbeddedDataReader.ReadInt32(3368) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => APPEND_VALUES), EmbeddedDataReader.ReadInt32(3376) != 0);
                // Keys are computed again on each line every time the table is built. Because
                // building stops once the cache is set, that cost is paid only once.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => CLUSTERING), EmbeddedDataReader.ReadInt32(3384) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_APPEND), EmbeddedDataReader.ReadInt32(3392) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_CLUSTERING), EmbeddedDataReader.ReadInt32(3400) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PUSH_JOIN_PRED), EmbeddedDataReader.ReadInt32(3408) != 0);
                // Offsets grow by 8 with each line, in line order, so this seventh entry reads
                // 3368 + 6 * 8 = 3416. When adding or moving an entry, keep each property paired
                // with the offset it reads now, because nothing here checks that the pairing is
                // right.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => ALL_ROWS), EmbeddedDataReader.ReadInt32(3416) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => CPU_COSTING), EmbeddedDataReader.ReadInt32(3424) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_CPU_COSTING), EmbeddedDataReader.ReadInt32(3432) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => CHOOSE), EmbeddedDataReader.ReadInt32(3440) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => FIRST_ROWS), EmbeddedDataReader.ReadInt32(3448) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => RULE), EmbeddedDataReader.ReadInt32(3456) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => AUTO_REOPTIMIZE), EmbeddedDataReader.ReadInt32(3464) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_AUTO_REOPTIMIZE), EmbeddedDataReader.ReadInt32(3472) != 0);
                // Positive and NO_ variants, such as ADAPTIVE_PLAN here and NO_ADAPTIVE_PLAN next,
                // are read from separate offsets and stored independently. This method does not
                // reconcile them, so both may come out true or both false.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => ADAPTIVE_PLAN), EmbeddedDataReader.ReadInt32(3480) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_ADAPTIVE_PLAN), EmbeddedDataReader.ReadInt32(3488) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => BIND_AWARE), EmbeddedDataReader.ReadInt32(3496) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_BIND_AWARE), EmbeddedDataReader.ReadInt32(3504) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => CURSOR_SHARING_EXACT), EmbeddedDataReader.ReadInt32(3512) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MODEL_COMPILE_SUBQUERY), EmbeddedDataReader.ReadInt32(3520) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MODEL_DONTVERIFY_UNIQUENESS), EmbeddedDataReader.ReadInt32(3528) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MODEL_DYNAMIC_SUBQUERY), EmbeddedDataReader.ReadInt32(3536) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MODEL_MIN_ANALYSIS), EmbeddedDataReader.ReadInt32(3544) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MODEL_NO_ANALYSIS), EmbeddedDataReader.ReadInt32(3552) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MODEL_PUSH_REF), EmbeddedDataReader.ReadInt32(3560) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_MODEL_PUSH_REF), EmbeddedDataReader.ReadInt32(3568) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => COST_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(3576) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => FORCE_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(3584) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INLINE_XMLTYPE_NT), EmbeddedDataReader.ReadInt32(3592) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_COST_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(3600) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_XML_DML_REWRITE), EmbeddedDataReader.ReadInt32(3608) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(3616) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_XMLINDEX_REWRITE), EmbeddedDataReader.ReadInt32(3624) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_XMLINDEX_REWRITE_IN_SELECT), EmbeddedDataReader.ReadInt32(3632) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => XML_DML_RWT_STMT), EmbeddedDataReader.ReadInt32(3640) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => XMLINDEX_REWRITE), EmbeddedDataReader.ReadInt32(3648) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => XMLINDEX_REWRITE_IN_SELECT), EmbeddedDataReader.ReadInt32(3656) != 0);
                // Dictionary does not promise an enumeration order. Consumers should look values
                // up by key rather than depend on the sequence in which these lines add them.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => CLUSTER), EmbeddedDataReader.ReadInt32(3664) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => FULL), EmbeddedDataReader.ReadInt32(3672) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => HASH), EmbeddedDataReader.ReadInt32(3680) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX), EmbeddedDataReader.ReadInt32(3688) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX), EmbeddedDataReader.ReadInt32(3696) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_ASC), EmbeddedDataReader.ReadInt32(3704) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_DESC), EmbeddedDataReader.ReadInt32(3712) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_COMBINE), EmbeddedDataReader.ReadInt32(3720) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_JOIN), EmbeddedDataReader.ReadInt32(3728) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_FFS), EmbeddedDataReader.ReadInt32(3736) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_SS), EmbeddedDataReader.ReadInt32(3744) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_SS_ASC), EmbeddedDataReader.ReadInt32(3752) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_SS_DESC), EmbeddedDataReader.ReadInt32(3760) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX_FFS), EmbeddedDataReader.ReadInt32(3768) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX_SS), EmbeddedDataReader.ReadInt32(3776) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_RS), EmbeddedDataReader.ReadInt32(3784) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX_RS), EmbeddedDataReader.ReadInt32(3792) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_RS_ASC), EmbeddedDataReader.ReadInt32(3800) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => INDEX_RS_DESC), EmbeddedDataReader.ReadInt32(3808) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PX_JOIN_FILTER), EmbeddedDataReader.ReadInt32(3816) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_PX_JOIN_FILTER), EmbeddedDataReader.ReadInt32(3824) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PARALLEL_INDEX), EmbeddedDataReader.ReadInt32(3832) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_PARALLEL_INDEX), EmbeddedDataReader.ReadInt32(3840) != 0);
                // Pair order is not uniform: here NO_PARALLEL comes before PARALLEL, while APPEND
                // came before NO_APPEND. Offsets follow line order, not names, so NO_PARALLEL
                // reads 3848 and PARALLEL reads 3856.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_PARALLEL), EmbeddedDataReader.ReadInt32(3848) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PARALLEL), EmbeddedDataReader.ReadInt32(3856) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => ENABLE_PARALLEL_DML), EmbeddedDataReader.ReadInt32(3864) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => DISABLE_PARALLEL_DML), EmbeddedDataReader.ReadInt32(3872) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PUSH_PRED), EmbeddedDataReader.ReadInt32(3880) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_PUSH_PRED), EmbeddedDataReader.ReadInt32(3888) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => REWRITE), EmbeddedDataReader.ReadInt32(3896) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_REWRITE), EmbeddedDataReader.ReadInt32(3904) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PUSH_SUBQ), EmbeddedDataReader.ReadInt32(3912) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_PUSH_SUBQ), EmbeddedDataReader.ReadInt32(3920) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_EXPAND), EmbeddedDataReader.ReadInt32(3928) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => USE_CONCAT), EmbeddedDataReader.ReadInt32(3936) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => UNNEST), EmbeddedDataReader.ReadInt32(3944) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_UNNEST), EmbeddedDataReader.ReadInt32(3952) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => STAR_TRANSFORMATION), EmbeddedDataReader.ReadInt32(3960) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_STAR_TRANSFORMATION), EmbeddedDataReader.ReadInt32(3968) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => PRECOMPUTE_SUBQUERY), EmbeddedDataReader.ReadInt32(3976) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => MERGE), EmbeddedDataReader.ReadInt32(3984) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_MERGE), EmbeddedDataReader.ReadInt32(3992) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => FACT), EmbeddedDataReader.ReadInt32(4000) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_FACT), EmbeddedDataReader.ReadInt32(4008) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_QUERY_TRANSFORMATION), EmbeddedDataReader.ReadInt32(4016) != 0);
                // LEADING, ORDERED and USE_NL_WITH_INDEX have no NO_ counterpart in this table.
                // They are single flags, read like the rest.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => LEADING), EmbeddedDataReader.ReadInt32(4024) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => ORDERED), EmbeddedDataReader.ReadInt32(4032) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => USE_NL_WITH_INDEX), EmbeddedDataReader.ReadInt32(4040) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NATIVE_FULL_OUTER_JOIN), EmbeddedDataReader.ReadInt32(4048) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_NATIVE_FULL_OUTER_JOIN), EmbeddedDataReader.ReadInt32(4056) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_USE_HASH), EmbeddedDataReader.ReadInt32(4064) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => USE_HASH), EmbeddedDataReader.ReadInt32(4072) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_USE_MERGE), EmbeddedDataReader.ReadInt32(4080) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => USE_MERGE), EmbeddedDataReader.ReadInt32(4088) != 0);
                outputValues.Add(ExpressionHelper.GetPropertyName(() => NO_USE_NL), EmbeddedDataReader.ReadInt32(4096) != 0);
                // This is the last read: offset 4104 = 3368 + 92 * 8, which makes 93 entries in
                // all. If any read or Add fails before this point, highLevelHints stays null, so
                // the next call starts the whole build again from the first entry.
                outputValues.Add(ExpressionHelper.GetPropertyName(() => USE_NL), EmbeddedDataReader.ReadInt32(4104) != 0);

                // The field is assigned only after all 93 reads and adds succeed. That is what
                // makes the non-null check at the top a reliable sign of a complete table.
                highLevelHints = outputValues;
                // Every call from now on returns this same instance, not a copy. A caller that
                // adds, removes or changes an entry therefore alters what all later callers see.
                return highLevelHints;
            }
        }
    }
}
