/*
 * Builds a table that maps each Oracle hint property name to its default on/off value, then
 * returns that same cached table on later calls. GetHintFlags reads and writes the allLevelHints
 * field. The first call, made while the field is null, fills it, and every later call returns it
 * as it stands. The table holds 93 entries, all boxed bool values. Four of them start as true:
 * ALL_ROWS, ADAPTIVE_PLAN, XMLINDEX_REWRITE_IN_SELECT and INDEX. Keys come from
 * ExpressionHelper.GetPropertyName applied to a lambda that reads each property, not from string
 * literals.
 */
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.SQLTuning.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : BaseOption, IIntelligenceLevelOption
    {
        internal partial class OracleHintOptions : BaseOption, ISQLTuningOracleHints
        {
            /// <summary>
            /// Option properties value pairs
            /// </summary>
            private Dictionary<string, object> GetHintFlags()
            {
                // A non-null field means the table was built before. The same dictionary object is
                // returned, not a copy, so a caller that changes a value changes it for every
                // later caller too.
                if (allLevelHints != null)
                    return allLevelHints;

                // The field is assigned before any entry is added, so from here on the null check
                // above no longer leads to a rebuild. Each Add below throws ArgumentException if
                // its key already exists, so each property may appear only once in this list.
                allLevelHints = new Dictionary<string, object>();
                // Each key is whatever GetPropertyName yields for a lambda reading the property.
                // Because the lambda names the property in code, renaming the property without
                // updating this line fails at compile time instead of leaving a stale string key.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.APPEND), false); //Default false
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.APPEND_VALUES), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.CLUSTERING), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_APPEND), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_CLUSTERING), false);
                // PUSH_JOIN_PRED sits in the leading group of insert and clustering hints, all of
                // which start false.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PUSH_JOIN_PRED), false);
                // ALL_ROWS is the only optimizer-goal entry set to true. CHOOSE, FIRST_ROWS and
                // RULE, added just below in the same group, all start false.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.ALL_ROWS), true); //Default true
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.CPU_COSTING), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_CPU_COSTING), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.CHOOSE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.FIRST_ROWS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.RULE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.AUTO_REOPTIMIZE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_AUTO_REOPTIMIZE), false);
                // ADAPTIVE_PLAN starts true while its opposite NO_ADAPTIVE_PLAN, added next,
                // starts false, so the pair does not begin with both switched on. Most hints in
                // this list come in such X and NO_X pairs.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.ADAPTIVE_PLAN), true); //Default true
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_ADAPTIVE_PLAN), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.BIND_AWARE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_BIND_AWARE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.CURSOR_SHARING_EXACT), false);
                // The MODEL hints, including both MODEL_PUSH_REF and NO_MODEL_PUSH_REF, all start
                // false.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MODEL_COMPILE_SUBQUERY), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MODEL_DONTVERIFY_UNIQUENESS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MODEL_DYNAMIC_SUBQUERY), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MODEL_MIN_ANALYSIS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MODEL_NO_ANALYSIS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MODEL_PUSH_REF), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_MODEL_PUSH_REF), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.COST_XML_QUERY_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.FORCE_XML_QUERY_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INLINE_XMLTYPE_NT), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_COST_XML_QUERY_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_XML_DML_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_XML_QUERY_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_XMLINDEX_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_XMLINDEX_REWRITE_IN_SELECT), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.XML_DML_RWT_STMT), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.XMLINDEX_REWRITE), false);
                // XMLINDEX_REWRITE_IN_SELECT is the only XML rewrite entry whose default is true.
                // XMLINDEX_REWRITE just above and NO_XMLINDEX_REWRITE_IN_SELECT both start false.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.XMLINDEX_REWRITE_IN_SELECT), true);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.CLUSTER), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.FULL), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.HASH), false);
                // INDEX is the last of the four true defaults in the list order. NO_INDEX and
                // every index variant after it, including the ASC, DESC, COMBINE, JOIN, FFS, SS
                // and RS forms, start false.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX), true); //Default true
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_INDEX), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_ASC), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_DESC), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_COMBINE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_JOIN), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_FFS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_SS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_SS_ASC), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_SS_DESC), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_INDEX_FFS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_INDEX_SS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_RS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_INDEX_RS), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_RS_ASC), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.INDEX_RS_DESC), false);
                // From here to the end every default is false. This covers the parallel execution,
                // query transformation, join order and join method hints.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PX_JOIN_FILTER), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_PX_JOIN_FILTER), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PARALLEL_INDEX), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_PARALLEL_INDEX), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_PARALLEL), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PARALLEL), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.ENABLE_PARALLEL_DML), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.DISABLE_PARALLEL_DML), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PUSH_PRED), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_PUSH_PRED), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_REWRITE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PUSH_SUBQ), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_PUSH_SUBQ), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_EXPAND), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.USE_CONCAT), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.UNNEST), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_UNNEST), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.STAR_TRANSFORMATION), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_STAR_TRANSFORMATION), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.PRECOMPUTE_SUBQUERY), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.MERGE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_MERGE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.FACT), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_FACT), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_QUERY_TRANSFORMATION), false);
                // LEADING and ORDERED, both join-order hints, start false like the rest, so no
                // join order is requested by default.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.LEADING), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.ORDERED), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.USE_NL_WITH_INDEX), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NATIVE_FULL_OUTER_JOIN), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_NATIVE_FULL_OUTER_JOIN), false);
                // Join-method hints are added as NO_X then X pairs: NO_USE_HASH and USE_HASH,
                // NO_USE_MERGE and USE_MERGE, NO_USE_NL and USE_NL. Both members of each pair
                // start false.
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_USE_HASH), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.USE_HASH), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_USE_MERGE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.USE_MERGE), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.NO_USE_NL), false);
                allLevelHints.Add(ExpressionHelper.GetPropertyName(() => this.USE_NL), false);

                // Returns the freshly filled field, so the first call and every cached call hand
                // back the same dictionary instance.
                return allLevelHints;
            }
        }
    }
}
