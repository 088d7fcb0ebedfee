using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Interfaces;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    /// <summary>
    /// The numbers this part reads by offset, as a plain table (the embedded data they came from is absent).
    /// 912/916: the module of the privileges; 1880.., 2624.., 3368..: the hint switches of the levels
    /// LevelTwo, LevelThree and LevelFour, one Int32 every 8 bytes in the order of their callers (HintOrder);
    /// 1068/1072: the results of TestRunState.StartRun; 4852: the level whose hints are the defaults.
    /// </summary>
    internal static class EmbeddedDataReader
    {
        private const int LevelTwoHints = 1880;
        private const int HintsPerLevel = 93 * 8;

        /// <summary>The hints in the order the three level tables read them.</summary>
        private static readonly string[] HintOrder = (
            "APPEND APPEND_VALUES CLUSTERING NO_APPEND NO_CLUSTERING PUSH_JOIN_PRED ALL_ROWS CPU_COSTING NO_CPU_COSTING CHOOSE FIRST_ROWS RULE AUTO_REOPTIMIZE " +
            "NO_AUTO_REOPTIMIZE ADAPTIVE_PLAN NO_ADAPTIVE_PLAN BIND_AWARE NO_BIND_AWARE CURSOR_SHARING_EXACT MODEL_COMPILE_SUBQUERY MODEL_DONTVERIFY_UNIQUENESS " +
            "MODEL_DYNAMIC_SUBQUERY MODEL_MIN_ANALYSIS MODEL_NO_ANALYSIS MODEL_PUSH_REF NO_MODEL_PUSH_REF COST_XML_QUERY_REWRITE FORCE_XML_QUERY_REWRITE " +
            "INLINE_XMLTYPE_NT NO_COST_XML_QUERY_REWRITE NO_XML_DML_REWRITE NO_XML_QUERY_REWRITE NO_XMLINDEX_REWRITE NO_XMLINDEX_REWRITE_IN_SELECT " +
            "XML_DML_RWT_STMT XMLINDEX_REWRITE XMLINDEX_REWRITE_IN_SELECT CLUSTER FULL HASH INDEX NO_INDEX INDEX_ASC INDEX_DESC INDEX_COMBINE INDEX_JOIN INDEX_FFS " +
            "INDEX_SS INDEX_SS_ASC INDEX_SS_DESC NO_INDEX_FFS NO_INDEX_SS INDEX_RS NO_INDEX_RS INDEX_RS_ASC INDEX_RS_DESC PX_JOIN_FILTER NO_PX_JOIN_FILTER " +
            "PARALLEL_INDEX NO_PARALLEL_INDEX NO_PARALLEL PARALLEL ENABLE_PARALLEL_DML DISABLE_PARALLEL_DML PUSH_PRED NO_PUSH_PRED REWRITE NO_REWRITE PUSH_SUBQ " +
            "NO_PUSH_SUBQ NO_EXPAND USE_CONCAT UNNEST NO_UNNEST STAR_TRANSFORMATION NO_STAR_TRANSFORMATION PRECOMPUTE_SUBQUERY MERGE NO_MERGE FACT NO_FACT " +
            "NO_QUERY_TRANSFORMATION LEADING ORDERED USE_NL_WITH_INDEX NATIVE_FULL_OUTER_JOIN NO_NATIVE_FULL_OUTER_JOIN NO_USE_HASH USE_HASH NO_USE_MERGE " +
            "USE_MERGE NO_USE_NL USE_NL").Split(' ');

        // LevelOne (Moderate, readable in GetHintFlags) tries only ALL_ROWS, ADAPTIVE_PLAN, XMLINDEX_REWRITE_IN_SELECT and INDEX;
        // LevelFive (all-true, BuildHintConditions2) tries all. The quota counts explained statements: the search explains each
        // query-transformation hint first (once per query block), then the access paths in GetAccessPathHints order, CLUSTER,
        // FULL and HASH once per query block (their hint names the block, not a table), INDEX, NO_INDEX … once per table. So
        // LevelTwo to LevelFour leave those three to LevelFive and take as few of the first kind as let their default quota
        // (3, 5, 5) reach NO_INDEX of a join's tables; each searches wider than the one before.

        // LevelTwo: the index access paths of each table and the join order.
        private static readonly string LevelTwo =
            "INDEX NO_INDEX INDEX_ASC INDEX_DESC INDEX_COMBINE INDEX_JOIN INDEX_FFS INDEX_SS INDEX_SS_ASC INDEX_SS_DESC" +
            " NO_INDEX_FFS NO_INDEX_SS INDEX_RS NO_INDEX_RS INDEX_RS_ASC INDEX_RS_DESC LEADING";

        // LevelThree: with the join methods, the ordered join and the transformations of a query block.
        private static readonly string LevelThree = LevelTwo +
            " ORDERED USE_NL_WITH_INDEX NO_USE_HASH USE_HASH NO_USE_MERGE USE_MERGE NO_USE_NL USE_NL" +
            " PUSH_PRED NO_PUSH_PRED PUSH_SUBQ NO_PUSH_SUBQ NO_EXPAND USE_CONCAT UNNEST NO_UNNEST MERGE NO_MERGE";

        // LevelFour: with the first-rows approach, materialized-view rewrite, star queries and parallel access.
        private static readonly string LevelFour = LevelThree +
            " FIRST_ROWS REWRITE NO_REWRITE STAR_TRANSFORMATION NO_STAR_TRANSFORMATION PRECOMPUTE_SUBQUERY FACT NO_FACT" +
            " PX_JOIN_FILTER NO_PX_JOIN_FILTER PARALLEL_INDEX NO_PARALLEL_INDEX NO_PARALLEL PARALLEL";

        private static readonly HashSet<string>[] LevelHints =
        {
            new HashSet<string>(LevelTwo.Split(' ')),
            new HashSet<string>(LevelThree.Split(' ')),
            new HashSet<string>(LevelFour.Split(' '))
        };

        internal static int ReadInt32(int offset)
        {
            switch (offset)
            {
                case 912:
                case 916:
                    return (int)ProductModule.SQLTuning;
                case 1068:
                    return 0; // TestRunState.StartRun: no parameter (cancelled) → false
                case 1072:
                    return 1; // TestRunState.StartRun: parameter built → true
                case 4852:
                    return (int)PredefinedLevels.LevelThree;
            }

            int position = offset - LevelTwoHints;
            if (position >= 0 && position < 3 * HintsPerLevel && position % 8 == 0)
            {
                return LevelHints[position / HintsPerLevel].Contains(HintOrder[position % HintsPerLevel / 8]) ? 1 : 0;
            }

            throw new ArgumentOutOfRangeException(nameof(offset));
        }
    }
}
