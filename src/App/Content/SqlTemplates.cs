namespace App.Content
{
    using System.Collections.Generic;

    /// <summary>
    /// The hint texts and hint templates of the alternative search, by their offset in the former string pool.
    /// </summary>
    internal static class SqlTemplates
    {
        private static readonly Dictionary<int, string> Values = new Dictionary<int, string>
        {
            { 43, "{0}({2})" },
            { 79, "{0}({1} {2})" },
            { 151, "{0}({1} {2}) {0}({3} {4})" },
            { 196, "{0}({1} {2} {3})" },
            { 246, "ORDERED" },
            { 261, "NO_QUERY_TRANSFORMATION" },
            { 308, "ENABLE_PARALLEL_DML" },
            { 347, "DISABLE_PARALLEL_DML" },
            { 388, "NATIVE_FULL_OUTER_JOIN" },
            { 433, "NO_NATIVE_FULL_OUTER_JOIN" },
            { 484, "APPEND" },
            { 497, "APPEND_VALUES" },
            { 524, "CLUSTERING" },
            { 545, "NO_APPEND" },
            { 564, "NO_CLUSTERING" },
            { 591, "PUSH_JOIN_PRED" },
            { 620, "ALL_ROWS" },
            { 637, "CPU_COSTING" },
            { 660, "NO_CPU_COSTING" },
            { 689, "CHOOSE" },
            { 702, "FIRST_ROWS" },
            { 723, "RULE" },
            { 732, "AUTO_REOPTIMIZE" },
            { 763, "NO_AUTO_REOPTIMIZE" },
            { 800, "ADAPTIVE_PLAN" },
            { 827, "NO_ADAPTIVE_PLAN" },
            { 860, "BIND_AWARE" },
            { 881, "NO_BIND_AWARE" },
            { 908, "CURSOR_SHARING_EXACT" },
            { 949, "MODEL_COMPILE_SUBQUERY" },
            { 994, "MODEL_DONTVERIFY_UNIQUENESS" },
            { 1049, "MODEL_DYNAMIC_SUBQUERY" },
            { 1094, "MODEL_MIN_ANALYSIS" },
            { 1131, "MODEL_NO_ANALYSIS" },
            { 1166, "MODEL_PUSH_REF" },
            { 1195, "NO_MODEL_PUSH_REF" },
            { 1230, "COST_XML_QUERY_REWRITE" },
            { 1275, "FORCE_XML_QUERY_REWRITE" },
            { 1322, "INLINE_XMLTYPE_NT" },
            { 1357, "NO_COST_XML_QUERY_REWRITE" },
            { 1408, "NO_XML_DML_REWRITE" },
            { 1445, "NO_XML_QUERY_REWRITE" },
            { 1486, "NO_XMLINDEX_REWRITE" },
            { 1525, "NO_XMLINDEX_REWRITE_IN_SELECT" },
            { 1584, "XML_DML_RWT_STMT" },
            { 1617, "XMLINDEX_REWRITE" },
            { 1650, "XMLINDEX_REWRITE_IN_SELECT" },
            { 1703, "CLUSTER" },
            { 1718, "FULL" },
            { 1727, "HASH" },
            { 1736, "INDEX" },
            { 1747, "NO_INDEX" },
            { 1764, "INDEX_ASC" },
            { 1783, "INDEX_DESC" },
            { 1804, "INDEX_COMBINE" },
            { 1831, "INDEX_JOIN" },
            { 1852, "INDEX_FFS" },
            { 1871, "INDEX_SS" },
            { 1888, "INDEX_SS_ASC" },
            { 1913, "INDEX_SS_DESC" },
            { 1940, "NO_INDEX_FFS" },
            { 1965, "NO_INDEX_SS" },
            { 1988, "INDEX_RS" },
            { 2005, "NO_INDEX_RS" },
            { 2028, "INDEX_RS_ASC" },
            { 2053, "INDEX_RS_DESC" },
            { 2080, "PX_JOIN_FILTER" },
            { 2109, "NO_PX_JOIN_FILTER" },
            { 2144, "PUSH_PRED" },
            { 2163, "NO_PUSH_PRED" },
            { 2188, "REWRITE" },
            { 2203, "NO_REWRITE" },
            { 2224, "USE_NL_WITH_INDEX" },
            { 2259, "NO_USE_HASH" },
            { 2282, "USE_HASH" },
            { 2299, "NO_USE_MERGE" },
            { 2324, "USE_MERGE" },
            { 2343, "NO_USE_NL" },
            { 2362, "USE_NL" },
            { 2375, "PUSH_SUBQ" },
            { 2394, "NO_PUSH_SUBQ" },
            { 2419, "NO_EXPAND" },
            { 2438, "USE_CONCAT" },
            { 2459, "UNNEST" },
            { 2472, "NO_UNNEST" },
            { 2491, "STAR_TRANSFORMATION" },
            { 2530, "NO_STAR_TRANSFORMATION" },
            { 2575, "PRECOMPUTE_SUBQUERY" },
            { 2614, "MERGE" },
            { 2625, "NO_MERGE" },
            { 2642, "FACT" },
            { 2651, "NO_FACT" },
            { 2666, "LEADING" },
            { 2681, "PARALLEL_INDEX" },
            { 2710, "NO_PARALLEL_INDEX" },
            { 2745, "NO_PARALLEL" },
            { 2768, "PARALLEL" },
        };

        internal static string Get(int offset)
        {
            return Values[offset];
        }

        internal static string GetString(int offset)
        {
            return Values[offset];
        }
    }
}
