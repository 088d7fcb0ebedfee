/*
 * Builds, on first request, a table keyed by the names of this nested options class's Boolean
 * properties, each mapped to a boxed true, and then keeps returning that same instance. The method
 * checks the maxLevelHints field first, so the table is built at most once per object unless
 * something else sets that field back to null. Each key comes from passing a lambda that reads one
 * property to ExpressionHelper.GetPropertyName, which ties the keys to property declarations
 * rather than to typed string literals. The table holds 93 entries, one per Add call, and every
 * value is true.
 */
using System;
using System.Collections.Generic;
using Zallevio.SQLTuning.Domain;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : Zallevio.Module.Common.Applications.DataModel.Options.BaseOption, IIntelligenceLevelOption
    {
        internal partial class OracleHintOptions : Zallevio.Module.Common.Applications.DataModel.Options.BaseOption, ISQLTuningOracleHints
        {
            /// <summary>
            /// Returns the cached table when it exists; otherwise it creates the table and fills it
            /// in the order of the Add calls below. Callers get the field's own instance, not a
            /// copy, so any entry a caller adds, removes or changes stays visible to every later
            /// call on this object. The values are typed Object even though each one stored here is
            /// a Boolean true, so readers must cast or unbox them.
            /// </summary>
            private Dictionary<String, Object> BuildHintConditions2()
            {
                // A non-null field means an earlier call already built the table, and this early
                // return skips all 93 lookups, so after the first call each call costs a single
                // field read.
                if (maxLevelHints != null)
                    return maxLevelHints;

                // The field is assigned before it is filled, so the Add calls below write directly
                // into the instance that later calls will return.
                maxLevelHints = new Dictionary<string, object>();
                // Dictionary.Add throws ArgumentException on a repeated key, so each lambda here
                // must yield a distinct string. Adding a second line for an existing property, or
                // two properties whose names GetPropertyName returns as the same string, stops the
                // build with that exception. The default string comparer is case-sensitive, so a
                // lookup must match the returned name exactly.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.APPEND), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.APPEND_VALUES), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.CLUSTERING), true);
                // Many names come as a plain and a NO_ prefixed pair, such as APPEND and
                // NO_APPEND. Both members of each pair get the same value true, so the table
                // itself does not favour either side of a pair.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_APPEND), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_CLUSTERING), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PUSH_JOIN_PRED), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.ALL_ROWS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.CPU_COSTING), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_CPU_COSTING), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.CHOOSE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.FIRST_ROWS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.RULE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.AUTO_REOPTIMIZE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_AUTO_REOPTIMIZE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.ADAPTIVE_PLAN), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_ADAPTIVE_PLAN), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.BIND_AWARE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_BIND_AWARE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.CURSOR_SHARING_EXACT), true);
                // The MODEL_ names and the XML-related names that follow are entered one per line.
                // Adding another property to the table means adding one more Add line with the
                // same lambda pattern and a name not used above.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MODEL_COMPILE_SUBQUERY), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MODEL_DONTVERIFY_UNIQUENESS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MODEL_DYNAMIC_SUBQUERY), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MODEL_MIN_ANALYSIS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MODEL_NO_ANALYSIS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MODEL_PUSH_REF), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_MODEL_PUSH_REF), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.COST_XML_QUERY_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.FORCE_XML_QUERY_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INLINE_XMLTYPE_NT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_COST_XML_QUERY_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_XML_DML_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_XML_QUERY_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_XMLINDEX_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_XMLINDEX_REWRITE_IN_SELECT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.XML_DML_RWT_STMT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.XMLINDEX_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.XMLINDEX_REWRITE_IN_SELECT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.CLUSTER), true);
                // Lookups go by key, so where a line sits has no effect on what a lookup returns.
                // Keeping related names next to each other, as with the INDEX variants below, only
                // makes the list easier to read and check for repeats.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.FULL), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.HASH), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_INDEX), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_ASC), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_DESC), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_COMBINE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_JOIN), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_FFS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_SS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_SS_ASC), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_SS_DESC), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_INDEX_FFS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_INDEX_SS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_RS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_INDEX_RS), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_RS_ASC), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.INDEX_RS_DESC), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PX_JOIN_FILTER), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_PX_JOIN_FILTER), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PARALLEL_INDEX), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_PARALLEL_INDEX), true);
                // NO_PARALLEL is added before PARALLEL, the reverse of most pairs here. Because
                // the keys are distinct strings, this order does not change which entries exist or
                // what they hold.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_PARALLEL), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PARALLEL), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.ENABLE_PARALLEL_DML), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.DISABLE_PARALLEL_DML), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PUSH_PRED), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_PUSH_PRED), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_REWRITE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PUSH_SUBQ), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_PUSH_SUBQ), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_EXPAND), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.USE_CONCAT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.UNNEST), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_UNNEST), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.STAR_TRANSFORMATION), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_STAR_TRANSFORMATION), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.PRECOMPUTE_SUBQUERY), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.MERGE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_MERGE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.FACT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_FACT), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_QUERY_TRANSFORMATION), true);
                // For example, a caller checking LEADING looks up the string returned for this
                // lambda and gets a boxed true back. For a name that is not among the 93 entries,
                // TryGetValue returns false, while the indexer throws KeyNotFoundException.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.LEADING), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.ORDERED), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.USE_NL_WITH_INDEX), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NATIVE_FULL_OUTER_JOIN), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_NATIVE_FULL_OUTER_JOIN), true);
                // Here and in the lines that follow, the NO_ form of each join-method pair comes
                // first. As with PARALLEL above, this only affects how the list reads, not its
                // contents.
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_USE_HASH), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.USE_HASH), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_USE_MERGE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.USE_MERGE), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.NO_USE_NL), true);
                maxLevelHints.Add(ExpressionHelper.GetPropertyName<Boolean>(() => this.USE_NL), true);
                // Returns the filled field itself. Later calls on this object leave at the null
                // check and receive this same dictionary, including any changes callers have made
                // to it.
                return maxLevelHints;
            }
        }
    }
}
