/*
 * Builds and reads the hint text for database-object DDL. It turns an object type, schema and
 * names into CREATE or ALTER hint fragments, and joins per-partition fragments with QUOTE and
 * HINT_SEPARATOR so that SplitHintParts can take them apart. It renders InmemoryOptions into an
 * INMEMORY clause, and ParseInmemoryOptions reads that clause back by searching for the same
 * strings the builders produce. Regex patterns assembled from decoded pieces classify hint lines
 * and extract owner, name and sub-name. All state is static and set once in field initializers,
 * where textual order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using gudusoft.gsqlparser;
using Zallevio.Common.Business;
using Zallevio.Module.Common.Business.Parser;
using Zallevio.Module.Common.Business.DataModel;

namespace PlanAnalysis
{
    /// <summary>
    /// DBObject의 InmemoryOptions 힌트 처리 기능 모음.
    /// </summary>
    public static class HintFormatter
    {
        /// <summary>
        /// Format templates used by FormatObjectHint. The three create templates receive the schema
        /// and names. The three alter templates receive only the schema and, for the main and
        /// option kinds, the object name.
        /// </summary>
        private static readonly string LIKEFOR_CREATE_TABLE = ResourceStrings.DecodeString(7835);
        private static readonly string LIKEFOR_CREATE_INDEX = ResourceStrings.DecodeString(7892);
        private static readonly string LIKEFOR_CREATE_LOB = ResourceStrings.DecodeString(7991);
        private static readonly string LIKEFOR_ALTER_TABLE = ResourceStrings.DecodeString(8096);
        private static readonly string LIKEFOR_ALTER_INDEX = ResourceStrings.DecodeString(8151);
        private static readonly string LIKEFOR_ALTER_LOB = ResourceStrings.DecodeString(8248);
        /// <summary>
        /// The separator and quote characters are shared by building and reading.
        /// BuildPartitionHint writes them between fragments, SplitHintParts splits on
        /// HINT_SEPARATOR and strips QUOTE, and ParseInmemoryOptions also strips QUOTE.
        /// </summary>
        private static readonly char HINT_SEPARATOR = (char)EmbeddedBinaryReader.ReadInt32(1324);
        private static readonly char QUOTE = (char)EmbeddedBinaryReader.ReadInt32(1328);
        /// <summary>
        /// These clause formats wrap the option text for compression, priority and distribute. The
        /// Parse methods below search for the exact formatted result, so changing a format changes
        /// what can be parsed back.
        /// </summary>
        private static string COMPRESS_CLAUSE_FORMAT = ResourceStrings.DecodeString(8351);
        private static string PRIORITY_CLAUSE_FORMAT = ResourceStrings.DecodeString(8382);
        private static string DISTRIBUTE_CLAUSE_FORMAT = ResourceStrings.DecodeString(8407);
        /// <summary>
        /// NormalizeInmemoryHint looks for this marker to decide whether a priority clause should
        /// be rewritten or appended.
        /// </summary>
        private static string INMEMORY_COMMENT_KEY = ResourceStrings.DecodeString(8436);
        /// <summary>
        /// NormalizeInmemoryHint matches this pattern and reads one named group from the result as
        /// the current priority text.
        /// </summary>
        private static string RX_INMEMORY_PRIORITY_CLAUSE = ResourceStrings.DecodeString(8453);
        /// <summary>
        /// Separates the queries inside one item text in SplitHintSegments.
        /// </summary>
        internal static char ListSeparator = (char)EmbeddedBinaryReader.ReadInt32(1332);
        /// <summary>
        /// The create and alter patterns each hold format slots. ResolveHintType fills them with
        /// RX_NAME_GROUP and RX_SUBNAME_GROUP to capture names, and IsCreateQuery and IsAlterQuery
        /// fill them with RX_IDENTIFIER and RX_SUBNAME_GROUP only to test a match.
        /// </summary>
        private static string RX_CREATE_TABLE = ResourceStrings.DecodeString(8534);
        private static string RX_CREATE_MAIN = ResourceStrings.DecodeString(8595);
        private static string RX_CREATE_OPTION = ResourceStrings.DecodeString(8710);
        private static string RX_CREATE_EXTRA = ResourceStrings.DecodeString(8831);
        private static string RX_ALTER_TABLE = ResourceStrings.DecodeString(8920);
        private static string RX_ALTER_MAIN = ResourceStrings.DecodeString(8991);
        private static string RX_ALTER_OPTION = ResourceStrings.DecodeString(9116);
        private static string RX_ALTER_EXTRA = ResourceStrings.DecodeString(9248);
        /// <summary>
        /// Static fields initialize in textual order, so these combined patterns must stay below
        /// the four pieces they join. If they were moved above, the pieces would still be null, and
        /// string.Concat would treat them as empty. Each combined pattern joins its four pieces
        /// with the same decoded piece in between.
        /// </summary>
        private static string RX_CREATE_ANY = string.Concat(new[] { RX_CREATE_TABLE, ResourceStrings.DecodeString(9347), RX_CREATE_MAIN, ResourceStrings.DecodeString(9347), RX_CREATE_OPTION, ResourceStrings.DecodeString(9347), RX_CREATE_EXTRA });
        private static string RX_ALTER_ANY = string.Concat(new[] { RX_ALTER_TABLE, ResourceStrings.DecodeString(9347), RX_ALTER_MAIN, ResourceStrings.DecodeString(9347), RX_ALTER_OPTION, ResourceStrings.DecodeString(9347), RX_ALTER_EXTRA });
        /// <summary>
        /// RX_NAME_GROUP and RX_SUBNAME_GROUP wrap RX_IDENTIFIER in decoded prefixes and suffixes.
        /// They depend on RX_IDENTIFIER being initialized first, for the same ordering reason.
        /// </summary>
        private static string RX_IDENTIFIER = ResourceStrings.DecodeString(9350);
        private static string RX_NAME_GROUP = ResourceStrings.DecodeString(9365) + RX_IDENTIFIER + ResourceStrings.DecodeString(9394);
        private static string RX_SUBNAME_GROUP = ResourceStrings.DecodeString(9397) + RX_IDENTIFIER + ResourceStrings.DecodeString(9394);

        /// <summary>
        /// CREATE/ALTER에 사용할 DBOBJECT 힌트 조각을 생성한다.
        /// </summary>
        public static string FormatObjectHint(bool crerteMode, DBObjectType type, string schemaName, string objName = null, string subObjName = null)
        {
            // The mode selects between the create and alter template sets. Only Table,
            // InmemoryMain and InmemoryOption are handled. Any other type throws an
            // ArgumentException that carries the enum name.
            if (crerteMode)
            {
                switch (type)
                {
                    case DBObjectType.Table:
                        // For Table, the create template receives subObjName in its second slot,
                        // not objName.
                        return string.Format(LIKEFOR_CREATE_TABLE, schemaName, subObjName);
                    case DBObjectType.InmemoryMain:
                        return string.Format(LIKEFOR_CREATE_INDEX, schemaName, objName, subObjName);
                    case DBObjectType.InmemoryOption:
                        return string.Format(LIKEFOR_CREATE_LOB, schemaName, objName, subObjName);

                    default:
                        throw new ArgumentException($@"type을 지원하단 처리기 없습니다. DBObject Type: {EnumParser.GetName<DBObjectType>(type)}", nameof(type));
                }
            }
            else
            {
                switch (type)
                {
                    case DBObjectType.Table:
                        // The alter templates never receive subObjName, so a value passed for it
                        // has no effect in alter mode.
                        return string.Format(LIKEFOR_ALTER_TABLE, schemaName);
                    case DBObjectType.InmemoryMain:
                        return string.Format(LIKEFOR_ALTER_INDEX, schemaName, objName);
                    case DBObjectType.InmemoryOption:
                        return string.Format(LIKEFOR_ALTER_LOB, schemaName, objName);

                    default:
                        throw new ArgumentException($@"type을 지원하단 처리기 없습니다. DBObject Type: {EnumParser.GetName<DBObjectType>(type)}", nameof(type));
                }
            }
        }


        /// <summary>
        /// Partition 정보를 이용해 힌트 문자열을 생성한다.
        /// </summary>
        public static string BuildPartitionHint(string schemaName, List<Partition> partitions, bool create)
        {
            // A null or empty list yields an empty string rather than an exception.
            if (partitions == null || partitions.Count == 0)
            { return string.Empty; }

            string rt = string.Empty;
            foreach (var partition in partitions)
            {
                string subClause = string.Empty;
                // Main partitions map to InmemoryMain and Sub partitions map to InmemoryOption,
                // each with an empty sub-name. Any other PartitionType leaves subClause empty.
                switch (partition.Type)
                {
                    case PartitionType.Main:
                        subClause = FormatObjectHint(create, DBObjectType.InmemoryMain, schemaName, partition.Name, string.Empty);
                        break;
                    case PartitionType.Sub:
                        subClause = FormatObjectHint(create, DBObjectType.InmemoryOption, schemaName, partition.Name, string.Empty);
                        break;
                }

                // The first non-empty result is taken as-is after trimming. If an unhandled
                // partition type comes first, rt stays empty, and the next partition is again
                // treated as the first.
                if (rt == string.Empty)
                {
                    rt = subClause.Trim();
                }
                else
                {
                    // Later fragments are joined to the accumulated text by a format built from
                    // two decoded pieces around QUOTE and HINT_SEPARATOR. SplitHintParts reverses
                    // this join by splitting on the same separator and removing the same quote.
                    rt = string.Format(string.Concat(ResourceStrings.DecodeString(7534), QUOTE.ToString(), HINT_SEPARATOR.ToString(), ResourceStrings.DecodeString(7541)), rt, subClause.Trim());
                }
            }
            return rt;
        }

        /// <summary>
        /// 힌트 문자열을 구분자로 나누고 따옴표를 지운 항목 목록을 반환한다.
        /// </summary>
        public static List<string> SplitHintParts(string hint)
        {
            List<string> rt = new List<string>();
            // A null hint throws here. An input without any separator yields a single part.
            string[] parts = hint.Split(HINT_SEPARATOR);
            for (int i = 0; i < parts.Length; i++)
            {
                string part = parts[i];
                // Every quote character is removed from each part, not just the leading and
                // trailing ones.
                if (part.Contains(QUOTE))
                { part = part.Replace(QUOTE.ToString(), ""); }

                // Parts that are empty after quote removal are dropped. For example, two adjacent
                // separators produce no entry for the gap between them.
                if (!string.IsNullOrEmpty(part))
                { rt.Add(part); }
            }

            return rt;
        }

        /// <summary>
        /// INMEMORY QUERY TEXT를 생성하여 반환한다.
        /// </summary>
        public static string BuildInmemoryHint(InmemoryOptions options)
        {
            // A null options object and a disabled INMEMORY flag both produce an empty string, so
            // callers can append the result unconditionally.
            if (options == null)
            { return string.Empty; }

            if (options.EnableInmemory == false)
            { return string.Empty; }

            var compressionClause = BuildInmemoryCompression(options.Compression);
            var priorityClause = BuildInmemoryPriority(options.Priority);
            var distributeClause = BuildInmemoryDistribute(options.Distribute);
            var duplicateMode = BuildINmemoryDuplicate(options.Duplicate);
            // Each clause builder returns an empty string for Default. For example, with all four
            // options at Default the format yields the word followed by four spaces. Marker
            // removal and Trim then run on that result.
            var clause = "INMEMORY {0} {1} {2} {3}";

            return OracleHintRewriter.RemoveAllMarkers(string.Format(clause, compressionClause, priorityClause, distributeClause, duplicateMode)).Trim();
        }

        /// <summary>
        /// INMEMORY QUERY TEXT - DUPLICATED 정보를 생성하여 반환한다.
        /// </summary>
        private static string BuildINmemoryDuplicate(InmemoryDuplicate value)
        {
            string rt = string.Empty;

            // Default and any value not listed produce an empty string, which leaves its slot
            // blank in BuildInmemoryHint.
            switch (value)
            {
                case InmemoryDuplicate.NoDuplicate:
                case InmemoryDuplicate.Duplicate:
                case InmemoryDuplicate.DuplicateAll:
                    rt = InmemoryOptionsUtils.InmemoryDuplicateToString(value);
                    break;
                case InmemoryDuplicate.Default:
                default:
                    break;
            }

            return rt;
        }

        /// <summary>
        /// INMEMORY QUERY TEXT -DISTRIBUTE 정보를 생성하여 반환한다.
        /// </summary>
        private static string BuildInmemoryDistribute(InmemoryDistribute value)
        {
            string rt = string.Empty;

            switch (value)
            {
                // Every listed value is wrapped in DISTRIBUTE_CLAUSE_FORMAT. ParseDistribute
                // relies on this exact wrapped text.
                case InmemoryDistribute.AutoDistribute:
                case InmemoryDistribute.ByRowid:
                case InmemoryDistribute.ByPartition:
                case InmemoryDistribute.BySubpartition:
                    rt = string.Format(DISTRIBUTE_CLAUSE_FORMAT, InmemoryOptionsUtils.InmemoryDistributeToString(value));
                    break;
                case InmemoryDistribute.Default:
                default:
                    break;
            }

            return rt;
        }

        /// <summary>
        /// INMEMORY QUERY TEXT - PRIORITY 정보를 생성하여 반환한다.
        /// </summary>
        private static string BuildInmemoryPriority(InmemoryPriority value)
        {
            string rt = string.Empty;

            switch (value)
            {
                // None is formatted like a real level here. Only Default is left empty.
                case InmemoryPriority.Critical:
                case InmemoryPriority.High:
                case InmemoryPriority.Medium:
                case InmemoryPriority.Low:
                case InmemoryPriority.None:
                    rt = string.Format(PRIORITY_CLAUSE_FORMAT, InmemoryOptionsUtils.InmemoryPriorityToString(value));
                    break;
                case InmemoryPriority.Default:
                default:
                    break;
            }

            return rt;
        }

        /// <summary>
        /// INMEMORY QUERY TEXT - COMPRESSION 정보생성
        /// </summary>
        private static string BuildInmemoryCompression(InmemoryCompression value)
        {
            string rt = string.Empty;

            switch (value)
            {
                // NoCompression is returned bare, without COMPRESS_CLAUSE_FORMAT, while the other
                // listed values are wrapped in it. ParseCompression searches for these same two
                // shapes.
                case InmemoryCompression.NoCompression:
                    rt = InmemoryOptionsUtils.InmemoryCompressionToString(value);
                    break;
                case InmemoryCompression.DMLCompress:
                case InmemoryCompression.Query:
                case InmemoryCompression.QueryHigh:
                case InmemoryCompression.QueryLow:
                case InmemoryCompression.Capacity:
                    rt = string.Format(COMPRESS_CLAUSE_FORMAT, InmemoryOptionsUtils.InmemoryCompressionToString(value));
                    break;

                default:
                    break;
            }

            return rt;
        }

        /// <summary>
        /// INMEMORY QUERY TEXT에서 INMEMORY 정보를 파싱하여 넣어둔다.
        /// </summary>
        /// <remarks>
        /// 1. 주석 시작 위치를 찾고 잘라낸다.
        /// 2. COMRESSION 정보를 찾아서 설정한다.
        /// 3. PRIORITY 정보를 찾아서 설정한다.
        /// 4. DISTRIBUTE 정보를 찾아서 설정한다.
        /// 5. DUPLICATE 정보를 찾아서 설정한다.
        /// </remarks>
        public static void ParseInmemoryOptions(string queryText, out InmemoryCompression compression, out InmemoryPriority priority, out InmemoryDistribute distirbute, out InmemoryDuplicate duplicate)
        {
            // All outputs are set to Default first, so an early return or an absent clause leaves
            // Default rather than an unassigned value.
            compression = InmemoryCompression.Default;
            priority = InmemoryPriority.Default;
            distirbute = InmemoryDistribute.Default;
            duplicate = InmemoryDuplicate.Default;

            var commentStart = ResourceStrings.DecodeString(7579);
            // Only the text after the first occurrence of the decoded comment-start marker is
            // examined. That text is trimmed and uppercased, so the plain IndexOf searches below
            // are case-sensitive against uppercase text.
            var sub = queryText.Substring(queryText.IndexOf(commentStart) + commentStart.Length).Trim().ToUpper();
            if (sub.Contains(QUOTE))
            { sub = sub.Replace(QUOTE.ToString(), "").Trim(); }

            // If nothing remains after the marker once quotes are removed, all four outputs stay
            // at Default.
            if (string.IsNullOrEmpty(sub))
            { return; }

            // The four lookups are independent searches on the same text, so one string can set
            // every option at once.
            compression = ParseCompression(sub);
            priority = ParsePriority(sub);
            distirbute = ParseDistribute(sub);
            duplicate = ParseDuplicate(sub);
        }

        /// <summary>
        /// COMPRESSION 문자열이 포함되어있는지 검사하고 없으면 Default, 포함되어 있으면 해당 COMPRESSION 정보를 반환한다.
        /// </summary>
        private static InmemoryCompression ParseCompression(string text)
        {
            // Matching is by substring, and the first hit wins. Whenever the built text of one
            // value occurs inside the text being checked together with another value's text, the
            // earlier check in this chain decides the result.
            if (text.IndexOf(BuildInmemoryCompression(InmemoryCompression.NoCompression)) > -1)
            {
                return InmemoryCompression.NoCompression;
            }
            else if (text.IndexOf(BuildInmemoryCompression(InmemoryCompression.Query)) > -1)
            {
                return InmemoryCompression.Query;
            }
            else if (text.IndexOf(BuildInmemoryCompression(InmemoryCompression.QueryLow)) > -1)
            {
                return InmemoryCompression.QueryLow;
            }
            else if (text.IndexOf(BuildInmemoryCompression(InmemoryCompression.QueryHigh)) > -1)
            {
                return InmemoryCompression.QueryHigh;
            }
            else if (text.IndexOf(BuildInmemoryCompression(InmemoryCompression.Capacity)) > -1)
            {
                return InmemoryCompression.Capacity;
            }
            else if (text.IndexOf(BuildInmemoryCompression(InmemoryCompression.DMLCompress)) > -1)
            {
                return InmemoryCompression.DMLCompress;
            }
            else
            {
                return InmemoryCompression.Default;
            }
        }

        /// <summary>
        /// PRIORITY 문자열이 포함되어있는지 검사하고 없으면 Default, 포함되어 있으면 해당 Priority 정보를 반환한다.
        /// </summary>
        private static InmemoryPriority ParsePriority(string text)
        {
            // None is tested first, then Low through Critical. With first-hit-wins substring
            // matching, this order decides the result when several built clauses appear in the
            // text.
            if (text.IndexOf(BuildInmemoryPriority(InmemoryPriority.None)) > -1)
            {
                return InmemoryPriority.None;
            }
            else if (text.IndexOf(BuildInmemoryPriority(InmemoryPriority.Low)) > -1)
            {
                return InmemoryPriority.Low;
            }
            else if (text.IndexOf(BuildInmemoryPriority(InmemoryPriority.Medium)) > -1)
            {
                return InmemoryPriority.Medium;
            }
            else if (text.IndexOf(BuildInmemoryPriority(InmemoryPriority.High)) > -1)
            {
                return InmemoryPriority.High;
            }
            else if (text.IndexOf(BuildInmemoryPriority(InmemoryPriority.Critical)) > -1)
            {
                return InmemoryPriority.Critical;
            }
            else
            {
                return InmemoryPriority.Default;
            }
        }

        /// <summary>
        /// DISTRIBUTE 문자열이 포함되어있는지 검사하고 없으면 Default, 포함되어 있으면 해당 Distribute 정보를 반환한다.
        /// </summary>
        private static InmemoryDistribute ParseDistribute(string text)
        {
            // The checks run in a fixed order, and the first built distribute clause found in the
            // text is returned. Absence of all four gives Default.
            if (text.IndexOf(BuildInmemoryDistribute(InmemoryDistribute.AutoDistribute)) > -1)
            {
                return InmemoryDistribute.AutoDistribute;
            }
            else if (text.IndexOf(BuildInmemoryDistribute(InmemoryDistribute.ByRowid)) > -1)
            {
                return InmemoryDistribute.ByRowid;
            }
            else if (text.IndexOf(BuildInmemoryDistribute(InmemoryDistribute.ByPartition)) > -1)
            {
                return InmemoryDistribute.ByPartition;
            }
            else if (text.IndexOf(BuildInmemoryDistribute(InmemoryDistribute.BySubpartition)) > -1)
            {
                return InmemoryDistribute.BySubpartition;
            }
            else
            {
                return InmemoryDistribute.Default;
            }
        }

        /// <summary>
        /// DUPLICATE 문자열이 포함되어있는지 검사하고 없으면 Default, 포함되어 있으면 해당 Duplicate 정보를 반환한다.
        /// </summary>
        private static InmemoryDuplicate ParseDuplicate(string text)
        {
            // DuplicateAll is checked before Duplicate. If the plain Duplicate text occurs inside
            // the DuplicateAll text, checking Duplicate first would hide DuplicateAll.
            if (text.IndexOf(BuildINmemoryDuplicate(InmemoryDuplicate.NoDuplicate)) > -1)
            {
                return InmemoryDuplicate.NoDuplicate;
            }
            else if (text.IndexOf(BuildINmemoryDuplicate(InmemoryDuplicate.DuplicateAll)) > -1)
            {
                return InmemoryDuplicate.DuplicateAll;
            }
            else if (text.IndexOf(BuildINmemoryDuplicate(InmemoryDuplicate.Duplicate)) > -1)
            {
                return InmemoryDuplicate.Duplicate;
            }
            else
            {
                return InmemoryDuplicate.Default;
            }
        }

        /// <summary>
        /// INMEMORY 힌트가 포함되어 있으면 PRIORITY 정보만 CRITICAL로 변경하고, 없으면 CRITICAL PRIORITY를 덧붙인다.
        /// </summary>
        public static string NormalizeInmemoryHint(string queryText)
        {
            // The working copy is uppercased and gets a decoded suffix, so the marker search and
            // the regex match see that suffix too.
            var text = queryText.ToUpper() + ResourceStrings.DecodeString(7600);
            if (text.Contains(INMEMORY_COMMENT_KEY))
            {
                var match = MatchPriority(text, RX_INMEMORY_PRIORITY_CLAUSE);
                if (match.Success)
                {
                    var currentPriorityClause = match.Groups[ResourceStrings.DecodeString(7603)].Value;
                    var newPriorityClause = InmemoryOptionsUtils.InmemoryPriorityToString(InmemoryPriority.Critical);
                    // On a match, every occurrence of the captured priority text is replaced with
                    // the bare Critical name, not with a full PRIORITY_CLAUSE_FORMAT clause. The
                    // value returned is the uppercased, suffixed copy, not the caller's original
                    // casing.
                    return text.Replace(currentPriorityClause, newPriorityClause);
                }

                // If the marker is present but no priority clause matches, the caller's text is
                // returned unchanged, without the suffix.
                return queryText;
            }
            else
            {
                // Without the marker, the original text keeps its casing and gets the same decoded
                // suffix plus a full Critical priority clause.
                return queryText + ResourceStrings.DecodeString(7600) + BuildInmemoryPriority(InmemoryPriority.Critical);
            }
        }

        /// <summary>
        /// SQL을 파싱해 첫 스테이트먼트의 힌트와 indicator를 수집한다.
        /// </summary>
        public static string CollectStatementHints(string ddl, List<DBObjectWithHint> dbobjectWithHints, out List<string> hints, out List<string> indicators)
        {
            // The DDL is parsed as Oracle SQL. Only the first statement is passed on, so any later
            // statements in the text are ignored.
            var parser = new TGSqlParser(TDbVendor.DbVOracle);
            parser.SqlText.Text = ddl;
            parser.Parse();

            return CollectStatementHints(parser.SqlStatements.get_Statements(0), dbobjectWithHints, out hints, out indicators);
        }

        /// <summary>
        /// 받은 스테이트먼트의 힌트와 indicator를 수집한다.
        /// </summary>
        public static string CollectStatementHints(TCustomSqlStatement statement, List<DBObjectWithHint> dbobjectWithHints, out List<string> hints, out List<string> indicators)
        {
            hints = new List<string>();
            indicators = new List<string>();

            // PageCache does the real collection. The lists created above are replaced by the ones
            // GetPages returns through its own out parameters.
            var cache = new PageCache(statement);
            return cache.GetPages(dbobjectWithHints, out hints, out indicators);
        }

        /// <summary>
        /// DBObject의 힌트 쌍을 만들어 중복 없이 각 목록에 추가한다.
        /// </summary>
        internal static void CollectHintNames(ref List<string> allHints, ref List<string> excludedHints, DBObjectWithHint hint)
        {
            string asHint = string.Empty;
            string exceptHint = string.Empty;
            // BuildScriptPairWithOptions produces an include form and an exclude form of the
            // object's hint. Each list is de-duplicated separately with an ordinal Contains, so
            // one form can be added while the other is skipped.
            DbObjectExtensions.BuildScriptPairWithOptions(hint, out asHint, out exceptHint, null);
            if (!allHints.Contains(asHint))
            {
                allHints.Add(asHint);
            }
            if (!excludedHints.Contains(exceptHint))
            {
                excludedHints.Add(exceptHint);
            }
        }

        /// <summary>
        /// 스테이트먼트의 OracleHint에 hint 문자열을 넣고 스테이트먼트를 문자열로 변환하여 반환 후, OracleHint는 기존 값으로 원상복구 한다.
        /// </summary>
        internal static string GetStatementTextWithHint(TCustomSqlStatement statement, string oldOracleHint, string newOraclehint)
        {
            // The finally block restores the previous hint even if rendering AsText throws, so the
            // statement is never left carrying the temporary hint.
            try
            {
                statement.OracleHint = newOraclehint;
                return statement.AsText;
            }
            finally
            {
                statement.OracleHint = oldOracleHint;
            }
        }

        /// <summary>
        /// 이름에 해당하는 힌트 절을 모두 지우고, 남은 내용이 없으면 빈 문자열로 만든다.
        /// </summary>
        internal static void StripHintPatterns(ref String excluded, string name)
        {
            // Five variants of the clause for this name are removed: the flag form both ways, the
            // plain form, and the alternate flag form both ways. String.Replace removes every
            // occurrence of each variant.
            var removed = OracleHintRewriter.FormatFlagClause(name, true);
            excluded = excluded.Replace(removed, "");

            removed = OracleHintRewriter.FormatFlagClause(name, false);
            excluded = excluded.Replace(removed, "");

            removed = OracleHintRewriter.FormatPlainClause(name);
            excluded = excluded.Replace(removed, "");

            removed = OracleHintRewriter.FormatAltFlagClause(name, true);
            excluded = excluded.Replace(removed, "");

            removed = OracleHintRewriter.FormatAltFlagClause(name, false);
            excluded = excluded.Replace(removed, "");

            excluded = OracleHintRewriter.RemoveAllMarkers(excluded);
            // After marker removal, text that no longer matches the decoded pattern is treated as
            // holding no hint and is cleared to empty.
            if (!Regex.IsMatch(excluded, ResourceStrings.DecodeString(7626)))
            { excluded = string.Empty; }
        }

        /// <summary>
        /// excluded에 힌트가 포함되어 있지 않으면 힌트를 병합해 넣는다.
        /// </summary>
        internal static void AppendHintIfMissing(ref String excluded, string inital)
        {
            // Merging happens only when a case-insensitive search does not already find the
            // initial hint. A null excluded value counts as missing and is passed to MergeHints.
            if (IsExistsHint(excluded, inital) == false)
            {
                excluded = OracleHintRewriter.MergeHints(excluded, inital);
            }
        }

        /// <summary>
        /// 대소문자 구분 없이 k에 template이 포함되어 있으면 참을 반환한다.
        /// </summary>
        private static bool IsExistsHint(string k, string template)
        {
            // A null target counts as "not present". A null template throws on ToUpper.
            if (k == null)
            { return false; }

            return k.ToUpper().Contains(template.ToUpper());
        }

        /// <summary>
        /// INMEMORY 정보가 변경되었는지 반환한다.
        /// </summary>
        internal static bool HasInmemoryChanged(DBObjectWithHint dhc)
        {
            return dhc.IsInmemoryChanged;
        }

        /// <summary>
        /// query에 subNode가 포함되어 있는지 판별한다.
        /// </summary>
        internal static bool MatchesHintFilter(string subNode, string query)
        {
            // A null or empty subNode never matches. Otherwise this is a plain case-sensitive
            // substring test on query.
            if (string.IsNullOrEmpty(subNode))
            {
                return false;
            }

            return (query.Contains(subNode) ? 1 : 0) == (1);
        }

        /// <summary>
        /// 포맷으로 변환한 subNode가 query에 포함되어 있는지 판별한다.
        /// </summary>
        internal static bool ContainsFormattedName(string subNode, string query)
        {
            // The name is searched only in double-quoted form. For example, subNode T1 matches
            // query text containing "T1" in quotes, but not a bare T1.
            return query.Contains(string.Format("\"{0}\"", subNode));
        }


        /// <summary>
        /// DBObjectPath 목록을 반환한다.
        /// </summary>
        public static List<DBObjectPath> GetObjectPaths(List<DBObjectWithHint> dhcs)
        {
            // The paths come from the dictionary keys, so they follow the same leaf flattening and
            // uniqueness as ToPathDictionary.
            return ToPathDictionary(dhcs).Keys.ToList();
        }

        /// <summary>
        /// DBObjectPath를 키로 하는 딕셔너리를 반환한다.
        /// </summary>
        public static Dictionary<DBObjectPath, DBObjectWithHint> ToPathDictionary(List<DBObjectWithHint> dhcs)
        {
            return ToPathDictionary(dhcs, new DBObjectPath());
        }

        private static Dictionary<DBObjectPath, DBObjectWithHint> ToPathDictionary(List<DBObjectWithHint> dhcs, DBObjectPath parentPath)
        {
            // Only the leaves of the object tree become entries. Dictionary.Add throws an
            // ArgumentException if two leaves produce the same path.
            List<DBObjectWithHint> leaves = DbObjectExtensions.FlattenLeaves<DBObjectWithHint>(dhcs);
            var rt = new Dictionary<DBObjectPath, DBObjectWithHint>();
            foreach (var dhc in leaves)
            {
                rt.Add(DbObjectExtensions.GetObjectPath(dhc), dhc);
            }

            return rt;
        }

        /// <summary>
        /// 힌트 문자열을 나누어 CREATE/ALTER 힌트와 그 밖의 항목으로 분류한다.
        /// </summary>
        public static void SplitHintSegments(string itemNodeQuery, out List<string> rc_LinkOptionInvalidQueries, out List<string> hints, out List<string> indicators)
        {
            hints = new List<string>();
            indicators = new List<string>();
            rc_LinkOptionInvalidQueries = new List<string>();


            // After the first line that is neither CREATE nor ALTER, later CREATE or ALTER lines
            // go to indicators instead of hints. For example, the sequence create, X, alter gives
            // hints [create], invalid [X] and indicators [alter].
            var queries = itemNodeQuery.Split(ListSeparator);
            int loopCounter = queries.Length;
            bool afterCommitBarReaches = false;
            for (int i = 0; i < loopCounter; i++)
            {
                var query = queries[i].Trim();
                // Blank entries between separators are skipped and do not switch the mode.
                if (string.IsNullOrEmpty(query))
                { continue; }

                if (IsCreateQuery(query) || IsAlterQuery(query))
                {
                    if (afterCommitBarReaches)
                    {
                        indicators.Add(query);
                    }
                    else
                    {
                        hints.Add(query);
                    }
                }
                else
                {
                    afterCommitBarReaches = true;
                    rc_LinkOptionInvalidQueries.Add(query);
                }
            }
        }

        /// <summary>
        /// CREATE 계열 쿼리를 판별한다.
        /// </summary>
        private static bool IsCreateQuery(string query)
        {
            // The combined create pattern is filled with the generic identifier and sub-name
            // group, so any schema or object name can match. Matching ignores case.
            return Regex.IsMatch(query, string.Format(RX_CREATE_ANY, RX_IDENTIFIER, RX_SUBNAME_GROUP), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// ALTER 계열 쿼리를 판별한다.
        /// </summary>
        private static bool IsAlterQuery(string query)
        {
            return Regex.IsMatch(query, string.Format(RX_ALTER_ANY, RX_IDENTIFIER, RX_SUBNAME_GROUP), RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// 쿼리에 매칭되는 정규식 Match 반환한다.
        /// </summary>
        private static Match MatchPriority(string query, string regex)
        {
            // A new Regex is built on every call, with case ignored. Both NormalizeInmemoryHint
            // and MatchRegex go through this method.
            var rx = new Regex(regex, RegexOptions.IgnoreCase);
            return rx.Match(query);
        }

        /// <summary>
        /// 쿼리에 매칭되는 정규식 정보를 반환한다.
        /// </summary>
        private static bool MatchRegex(string query, string regex, out string owner, out string name, out string subName)
        {
            owner = null;
            name = null;
            subName = null;

            var match = MatchPriority(query, regex);
            if (match.Success)
            {
                // The captured name must split on '.' into exactly two parts, owner and name. Any
                // other count fails the whole match, leaving all outputs null.
                var nameText = match.Groups[ResourceStrings.DecodeString(7642)].Value;
                var split = nameText.Split('.');
                if (split.Length == 2)
                {
                    owner = split[0];
                    name = split[1];
                }
                else
                {
                    return false;
                }

                // A sub-name group that did not participate in the match yields an empty string,
                // not null.
                subName = match.Groups[ResourceStrings.DecodeString(7663)]?.Value;
                return true;
            }

            return false;
        }

        /// <summary>
        ///  쿼리를 받아 점검해 상세 정보를 반환한다.
        /// </summary>
        public static void ResolveHintType(string query, bool createMode, out string owner, out string name, out string subName, out DBObjectType type)
        {
            // The three patterns are tried in order Table, InmemoryMain, InmemoryOption, and the
            // first one whose owner.name split succeeds decides the type. The out values come from
            // whichever MatchRegex call ran last.
            if (createMode)
            {
                if (MatchRegex(query, string.Format(RX_CREATE_TABLE, RX_NAME_GROUP), out owner, out name, out subName))
                {
                    type = DBObjectType.Table;
                    return;
                }
                else if (MatchRegex(query, string.Format(RX_CREATE_MAIN, RX_NAME_GROUP, RX_SUBNAME_GROUP), out owner, out name, out subName))
                {
                    type = DBObjectType.InmemoryMain;
                    return;
                }
                else if (MatchRegex(query, string.Format(RX_CREATE_OPTION, RX_NAME_GROUP, RX_SUBNAME_GROUP), out owner, out name, out subName))
                {
                    type = DBObjectType.InmemoryOption;
                    return;
                }
            }
            else
            {
                if (MatchRegex(query, string.Format(RX_ALTER_TABLE, RX_NAME_GROUP), out owner, out name, out subName))
                {
                    type = DBObjectType.Table;
                    return;
                }
                else if (MatchRegex(query, string.Format(RX_ALTER_MAIN, RX_NAME_GROUP, RX_SUBNAME_GROUP), out owner, out name, out subName))
                {
                    type = DBObjectType.InmemoryMain;
                    return;
                }
                else if (MatchRegex(query, string.Format(RX_ALTER_OPTION, RX_NAME_GROUP, RX_SUBNAME_GROUP), out owner, out name, out subName))
                {
                    type = DBObjectType.InmemoryOption;
                    return;
                }
            }

            // A query matching none of the three patterns for the chosen mode throws. This leaves
            // no partial result for the caller.
            throw new System.ArgumentException($@"네이밍 처리기가 없습니다. query: {query}", nameof(query));
        }

        /// <summary>
        /// 파티션 중 하나라도 힌트 목록에 이름 또는 별칭으로 지정되어 있는지 판별한다.
        /// </summary>
        public static bool HasMatchingPartition(string name, string alias, List<Partition> partitions, IReadOnlyCollection<string> hints)
        {
            // A null partitions list throws. An empty list returns false. Both the real name and
            // the alias are tried for each partition.
            foreach (var partition in partitions)
            {
                if (ContainsPatternMatch(hints, name, partition.Name) || ContainsPatternMatch(hints, alias, partition.Name))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 힌트 목록 중 CREATE 계열 패턴에 맞는 힌트가 있는지 판별한다.
        /// </summary>
        public static bool ContainsPatternMatch(IReadOnlyCollection<string> hints, string alias, string objName)
        {
            // A null hint collection never matches.
            if (hints == null)
            {
                return false;
            }

            foreach (var hint in hints)
            {
                // Unlike IsCreateQuery, the format slots here are filled with the given alias and
                // object name. Those values become part of the regex, so only hints naming that
                // exact pair match, with case ignored. Alter forms are not checked.
                if (Regex.IsMatch(hint, string.Format(RX_CREATE_ANY, alias, objName), RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
