/*
 * Builds two fixed catalogues of ContentDescriptor entries, one for query transformation and one
 * for access path, and returns only the entries that end up enabled. Each entry is made from three
 * lookups: an integer from Limits cast to ExecutionPhase, a string from SqlTemplates, and the
 * member of the same name on option.Hints. Both methods take the same path: they fill a fresh list
 * in a fixed order and then filter it on Enabled, so the order of the Add calls is the order
 * callers see. No state is kept between calls.
 */
using System.Collections.Generic;
using System.Linq;
using Zallevio.SQLTuning.Interfaces;

namespace App.Content
{
    /// <summary>
    /// Has no fields, only two static methods, so nothing needs initialising and no call depends on
    /// another having run first. A new catalogue would repeat the build-then-filter pattern of the
    /// methods below.
    /// </summary>
    internal class HintFilter
    {
        #region Public Methods

        #region Query Transformation

        /// <summary>
        /// Produces the query transformation subset for the given option from 43 candidate rows, so
        /// the result holds between 0 and 43 entries. A null option throws NullReferenceException
        /// at the first option.Hints read, before anything is returned.
        /// </summary>
        public static List<ContentDescriptor> GetQueryTransformHints(IIntelligenceLevelOption option)
        {
            // A new list is built on every call, so two callers never share or alter the same
            // collection. The Limits and SqlTemplates lookups are repeated on each call rather
            // than cached.
            List<ContentDescriptor> hints = new List<ContentDescriptor>();

            // Each row takes its phase from Limits at an offset that grows by 4 per row, from 580
            // here to 748 at the last row, and an inserted row has to keep this stride. The cast
            // to ExecutionPhase accepts any integer without checking it against the enum's defined
            // values.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(580), SqlTemplates.GetString(246), option.Hints.ORDERED));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(584), SqlTemplates.GetString(261), option.Hints.NO_QUERY_TRANSFORMATION));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(588), SqlTemplates.GetString(308), option.Hints.ENABLE_PARALLEL_DML));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(592), SqlTemplates.GetString(347), option.Hints.DISABLE_PARALLEL_DML));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(596), SqlTemplates.GetString(388), option.Hints.NATIVE_FULL_OUTER_JOIN));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(600), SqlTemplates.GetString(433), option.Hints.NO_NATIVE_FULL_OUTER_JOIN));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(604), SqlTemplates.GetString(484), option.Hints.APPEND));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(608), SqlTemplates.GetString(497), option.Hints.APPEND_VALUES));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(612), SqlTemplates.GetString(524), option.Hints.CLUSTERING));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(616), SqlTemplates.GetString(545), option.Hints.NO_APPEND));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(620), SqlTemplates.GetString(564), option.Hints.NO_CLUSTERING));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(624), SqlTemplates.GetString(591), option.Hints.PUSH_JOIN_PRED));
            // Worked example of the stride: this is the thirteenth row, so its Limits offset is
            // 580 + 12 × 4 = 628. The SqlTemplates indices also rise from row to row but with no
            // fixed gap, so they cannot be derived from position and each must be taken as
            // written.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(628), SqlTemplates.GetString(620), option.Hints.ALL_ROWS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(632), SqlTemplates.GetString(637), option.Hints.CPU_COSTING));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(636), SqlTemplates.GetString(660), option.Hints.NO_CPU_COSTING));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(640), SqlTemplates.GetString(689), option.Hints.CHOOSE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(644), SqlTemplates.GetString(702), option.Hints.FIRST_ROWS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(648), SqlTemplates.GetString(723), option.Hints.RULE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(652), SqlTemplates.GetString(732), option.Hints.AUTO_REOPTIMIZE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(656), SqlTemplates.GetString(763), option.Hints.NO_AUTO_REOPTIMIZE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(660), SqlTemplates.GetString(800), option.Hints.ADAPTIVE_PLAN));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(664), SqlTemplates.GetString(827), option.Hints.NO_ADAPTIVE_PLAN));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(668), SqlTemplates.GetString(860), option.Hints.BIND_AWARE));
            // Many rows come in pairs whose Hints members differ only by a NO_ prefix, as
            // BIND_AWARE on the row above and NO_BIND_AWARE here. This method does nothing to keep
            // both halves of a pair from being enabled together, so both may appear in the result.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(672), SqlTemplates.GetString(881), option.Hints.NO_BIND_AWARE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(676), SqlTemplates.GetString(908), option.Hints.CURSOR_SHARING_EXACT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(680), SqlTemplates.GetString(949), option.Hints.MODEL_COMPILE_SUBQUERY));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(684), SqlTemplates.GetString(994), option.Hints.MODEL_DONTVERIFY_UNIQUENESS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(688), SqlTemplates.GetString(1049), option.Hints.MODEL_DYNAMIC_SUBQUERY));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(692), SqlTemplates.GetString(1094), option.Hints.MODEL_MIN_ANALYSIS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(696), SqlTemplates.GetString(1131), option.Hints.MODEL_NO_ANALYSIS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(700), SqlTemplates.GetString(1166), option.Hints.MODEL_PUSH_REF));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(704), SqlTemplates.GetString(1195), option.Hints.NO_MODEL_PUSH_REF));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(708), SqlTemplates.GetString(1230), option.Hints.COST_XML_QUERY_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(712), SqlTemplates.GetString(1275), option.Hints.FORCE_XML_QUERY_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(716), SqlTemplates.GetString(1322), option.Hints.INLINE_XMLTYPE_NT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(720), SqlTemplates.GetString(1357), option.Hints.NO_COST_XML_QUERY_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(724), SqlTemplates.GetString(1408), option.Hints.NO_XML_DML_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(728), SqlTemplates.GetString(1445), option.Hints.NO_XML_QUERY_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(732), SqlTemplates.GetString(1486), option.Hints.NO_XMLINDEX_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(736), SqlTemplates.GetString(1525), option.Hints.NO_XMLINDEX_REWRITE_IN_SELECT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(740), SqlTemplates.GetString(1584), option.Hints.XML_DML_RWT_STMT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(744), SqlTemplates.GetString(1617), option.Hints.XMLINDEX_REWRITE));
            // Last row of this catalogue. Its Limits offset 748 is followed directly by 752 on the
            // first access path row, so the two methods together read one unbroken run of offsets
            // from 580 to 948.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(748), SqlTemplates.GetString(1650), option.Hints.XMLINDEX_REWRITE_IN_SELECT));

            // Where keeps insertion order, so enabled entries come back in the same order as the
            // rows above. When no row is enabled the result is an empty list, never null. ToList
            // runs the filter once, here, rather than each time the caller enumerates the result.
            return hints.Where(i => i.Enabled).ToList();
        }

        #endregion

        #region Access Path

        /// <summary>
        /// Uses the same build-then-filter scheme as the query transformation method, over 50
        /// candidate rows, so the result holds between 0 and 50 entries. It reads the same option,
        /// but no Hints member is read by both methods, so the two results describe different
        /// entries.
        /// </summary>
        public static List<ContentDescriptor> GetAccessPathHints(IIntelligenceLevelOption option)
        {
            List<ContentDescriptor> hints = new List<ContentDescriptor>();

            // Offsets continue from 752 in steps of 4 up to 948. Counting rows from 0, row n reads
            // 752 + 4n, so the last row, n = 49, reads 752 + 196 = 948.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(752), SqlTemplates.GetString(1703), option.Hints.CLUSTER));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(756), SqlTemplates.GetString(1718), option.Hints.FULL));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(760), SqlTemplates.GetString(1727), option.Hints.HASH));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(764), SqlTemplates.GetString(1736), option.Hints.INDEX));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(768), SqlTemplates.GetString(1747), option.Hints.NO_INDEX));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(772), SqlTemplates.GetString(1764), option.Hints.INDEX_ASC));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(776), SqlTemplates.GetString(1783), option.Hints.INDEX_DESC));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(780), SqlTemplates.GetString(1804), option.Hints.INDEX_COMBINE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(784), SqlTemplates.GetString(1831), option.Hints.INDEX_JOIN));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(788), SqlTemplates.GetString(1852), option.Hints.INDEX_FFS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(792), SqlTemplates.GetString(1871), option.Hints.INDEX_SS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(796), SqlTemplates.GetString(1888), option.Hints.INDEX_SS_ASC));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(800), SqlTemplates.GetString(1913), option.Hints.INDEX_SS_DESC));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(804), SqlTemplates.GetString(1940), option.Hints.NO_INDEX_FFS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(808), SqlTemplates.GetString(1965), option.Hints.NO_INDEX_SS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(812), SqlTemplates.GetString(1988), option.Hints.INDEX_RS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(816), SqlTemplates.GetString(2005), option.Hints.NO_INDEX_RS));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(820), SqlTemplates.GetString(2028), option.Hints.INDEX_RS_ASC));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(824), SqlTemplates.GetString(2053), option.Hints.INDEX_RS_DESC));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(828), SqlTemplates.GetString(2080), option.Hints.PX_JOIN_FILTER));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(832), SqlTemplates.GetString(2109), option.Hints.NO_PX_JOIN_FILTER));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(836), SqlTemplates.GetString(2144), option.Hints.PUSH_PRED));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(840), SqlTemplates.GetString(2163), option.Hints.NO_PUSH_PRED));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(844), SqlTemplates.GetString(2188), option.Hints.REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(848), SqlTemplates.GetString(2203), option.Hints.NO_REWRITE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(852), SqlTemplates.GetString(2224), option.Hints.USE_NL_WITH_INDEX));
            // For the USE_HASH, USE_MERGE and USE_NL rows the NO_ form comes first, unlike INDEX,
            // PUSH_PRED or UNNEST, where the plain form leads. The result order follows this
            // layout.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(856), SqlTemplates.GetString(2259), option.Hints.NO_USE_HASH));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(860), SqlTemplates.GetString(2282), option.Hints.USE_HASH));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(864), SqlTemplates.GetString(2299), option.Hints.NO_USE_MERGE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(868), SqlTemplates.GetString(2324), option.Hints.USE_MERGE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(872), SqlTemplates.GetString(2343), option.Hints.NO_USE_NL));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(876), SqlTemplates.GetString(2362), option.Hints.USE_NL));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(880), SqlTemplates.GetString(2375), option.Hints.PUSH_SUBQ));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(884), SqlTemplates.GetString(2394), option.Hints.NO_PUSH_SUBQ));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(888), SqlTemplates.GetString(2419), option.Hints.NO_EXPAND));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(892), SqlTemplates.GetString(2438), option.Hints.USE_CONCAT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(896), SqlTemplates.GetString(2459), option.Hints.UNNEST));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(900), SqlTemplates.GetString(2472), option.Hints.NO_UNNEST));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(904), SqlTemplates.GetString(2491), option.Hints.STAR_TRANSFORMATION));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(908), SqlTemplates.GetString(2530), option.Hints.NO_STAR_TRANSFORMATION));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(912), SqlTemplates.GetString(2575), option.Hints.PRECOMPUTE_SUBQUERY));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(916), SqlTemplates.GetString(2614), option.Hints.MERGE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(920), SqlTemplates.GetString(2625), option.Hints.NO_MERGE));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(924), SqlTemplates.GetString(2642), option.Hints.FACT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(928), SqlTemplates.GetString(2651), option.Hints.NO_FACT));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(932), SqlTemplates.GetString(2666), option.Hints.LEADING));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(936), SqlTemplates.GetString(2681), option.Hints.PARALLEL_INDEX));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(940), SqlTemplates.GetString(2710), option.Hints.NO_PARALLEL_INDEX));
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(944), SqlTemplates.GetString(2745), option.Hints.NO_PARALLEL));
            // Last candidate row. Because the list is filtered afterwards, appending a row here
            // changes the result only when its Hints member leaves the descriptor enabled.
            hints.Add(new ContentDescriptor((ExecutionPhase)Limits.GetInt32(948), SqlTemplates.GetString(2768), option.Hints.PARALLEL));

            // Applies the same filter as the query transformation method, so an option with
            // nothing enabled in this group yields an empty list even when the other group returns
            // entries. Each call hands back its own list.
            return hints.Where(i => i.Enabled).ToList();
        }

        #endregion

        #endregion
    }
}
