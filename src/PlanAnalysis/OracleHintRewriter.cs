using gudusoft.gsqlparser;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PlanAnalysis
{
    public class OracleHintRewriter
    {
        /// <summary>
        /// Format strings whose {0} takes the hint argument. GetStatement searches for the clauses
        /// built from the first three, and GetExecutionPlan for the clauses built from the last
        /// two.
        /// </summary>
        private static readonly string _hintFormatOracle_AnalyzeStatistics = "INMEMORY({0})";
        private static readonly string _hintFormatOracle_ExecutionPlan = "NO_INMEMORY({0})";
        private static readonly string _hintFormatOracle_Trace = "FULL({0})";
        private static readonly string _hintFormatOracle_ElapsedTimeTrace = "INMEMORY_PRUNING({0})";
        private static readonly string _hintFormatMysql_ExecutionPlan = "NO_INMEMORY_PRUNING({0})";
        /// <summary>
        /// Goes before each matched clause, so any non-empty result from the clause builders starts
        /// with CRLF.
        /// </summary>
        private static string _newLine = "\r\n";

        public static string RemoveAllMarkers(string someString)
        {
            if (string.IsNullOrEmpty(someString))
            {
                return someString;
            }

            while (someString.Contains("/**/"))
            {
                someString = someString.Replace("/**/", "");
            }
            return someString;
        }

        private static string GetOnlySQLHint(string sqlHint)
        {
            if (sqlHint.StartsWith("/*+") && sqlHint.EndsWith("*/"))
            {
                return sqlHint.Substring("/*+".Length, sqlHint.Length - "/*+".Length - "*/".Length).Trim();
            }
            else if (!sqlHint.StartsWith("/*+") && !sqlHint.EndsWith("*/"))
            {
                return sqlHint.Trim();
            }
            else
            {
                throw new ArgumentException("this statement is'nt valid.");
            }
        }

        /// <summary>
        /// Returns a single hint comment that holds the current hint's body followed by the new
        /// one's, or the new hint alone when there is no current hint.
        /// </summary>
        public static string MergeHints(string currentSqlHint, string sqlHintToApply)
        {
            if (string.IsNullOrEmpty(sqlHintToApply))
            {
                return currentSqlHint;
            }
            if (string.IsNullOrEmpty(currentSqlHint))
            {
                if (sqlHintToApply.StartsWith("/*+") && sqlHintToApply.EndsWith("*/"))
                {
                    return sqlHintToApply;
                }
                else if (!sqlHintToApply.StartsWith("/*+") && !sqlHintToApply.EndsWith("*/"))
                {
                    return string.Format("/*+ {0} */", sqlHintToApply);
                }
                else
                {
                    throw new ArgumentException("this statement is'nt valid.");
                }
            }
            string cleanCurrentSqlHint = GetOnlySQLHint(currentSqlHint);
            string cleanSqlHintToApply = GetOnlySQLHint(sqlHintToApply);
            return string.Format("/*+ {0} {1} */", cleanCurrentSqlHint, cleanSqlHintToApply);
        }

        /// <summary>
        /// Collects the plain selects among direct children, and descends into child set queries to
        /// collect their branches too.
        /// </summary>
        private static List<TSelectSqlStatement> GetListOfSelectSqlStatement(TSelectSqlStatement selectSqlStatement)
        {
            List<TSelectSqlStatement> SelectSqlStatements = new List<TSelectSqlStatement>();
            for (int index = 0; index < selectSqlStatement.ChildNodes.Count(); index += 1)
            {
                if (selectSqlStatement.ChildNodes[index] is TSelectSqlStatement)
                {
                    if ((selectSqlStatement.ChildNodes[index] as TSelectSqlStatement).SelectSetType != TSelectSetType.sstNone)
                    {
                        List<TSelectSqlStatement> allSelection = GetListOfSelectSqlStatement(selectSqlStatement.ChildNodes[index] as TSelectSqlStatement);
                        // A nested set query contributes its branches only when it yields more
                        // than one select.
                        if (allSelection.Count > 1)
                        {
                            SelectSqlStatements.AddRange(allSelection);
                        }
                    }

                    else
                    {
                        SelectSqlStatements.Add(selectSqlStatement.ChildNodes[index] as TSelectSqlStatement);
                    }
                }
            }
            return SelectSqlStatements;
        }

        /// <summary>
        /// Places the merged hint on statementToApply, renders the whole originalStatement, then
        /// puts the old hint back. The restore must come after AsText, so the returned text carries
        /// the hint and the tree is left as it was.
        /// </summary>
        private static string GetSqlStatementFirstLine(TCustomSqlStatement originalStatement, TCustomSqlStatement statementToApply, string sqlHint)
        {
            string originalSqlHint = statementToApply.OracleHint;
            string newSqlHint = MergeHints(originalSqlHint, sqlHint);
            statementToApply.OracleHint = newSqlHint;
            string result = originalStatement.AsText;
            statementToApply.OracleHint = originalSqlHint;
            return result;
        }

        /// <summary>
        /// Returns one rendered text per branch of a set query, each with the hint merged into that
        /// branch only. Any other statement gives a single text.
        /// </summary>
        public static List<string> GetStatementTexts(TCustomSqlStatement selectSqlStatement, string sqlHint)
        {
            List<string> result = new List<string>();
            if (selectSqlStatement is TSelectSqlStatement)
            {
                if ((selectSqlStatement as TSelectSqlStatement).SelectSetType != TSelectSetType.sstNone)
                {
                    foreach (TSelectSqlStatement select in GetListOfSelectSqlStatement(selectSqlStatement as TSelectSqlStatement))
                    {
                        string sqlToApply = GetSqlStatementFirstLine(selectSqlStatement, select, sqlHint);
                        result.Add(sqlToApply);
                    }
                }
                else
                {
                    string sqlToApply = GetSqlStatementFirstLine(selectSqlStatement, selectSqlStatement, sqlHint);
                    result.Add(sqlToApply);
                }
            }
            else
            {
                string sqlToApply = GetSqlStatementFirstLine(selectSqlStatement, selectSqlStatement, sqlHint);
                result.Add(sqlToApply);
            }
            return result;
        }

        private static bool isCompleteStatement(TCustomSqlStatement selectSqlStatement)
        {
            if (selectSqlStatement is TSelectSqlStatement)
            {
                // True only for selects whose set type compares above sstNone, meaning set
                // queries. Every other statement is false.
                return (selectSqlStatement as TSelectSqlStatement).SelectSetType > TSelectSetType.sstNone;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// For a set query, the hint goes into the first collected branch. Otherwise it goes into
        /// the statement itself, and in both cases the whole query is rendered.
        /// </summary>
        public static string GetPrimaryText(TCustomSqlStatement selectSqlStatement, string sqlHint)
        {
            TCustomSqlStatement currentSqlStatement;
            if (isCompleteStatement(selectSqlStatement))
            {
                currentSqlStatement = GetListOfSelectSqlStatement(selectSqlStatement as TSelectSqlStatement)[0];
            }
            else
            {
                currentSqlStatement = selectSqlStatement;
            }
            return GetSqlStatementFirstLine(selectSqlStatement, currentSqlStatement, sqlHint);
        }
        /// <summary>
        /// Parses the text, clears every hint in the tree, and renders the top statement again.
        /// </summary>
        public static string ClearHintsFromText(string rawSQlStatement)
        {
            SqlStatementParser parser = new SqlStatementParser();

            parser.Parse(rawSQlStatement);

            removeHints(parser.TopStatement);
            return parser.TopStatement.AsText;
        }

        /// <summary>
        /// Walks the tree depth first and clears the hint on each nested statement node.
        /// </summary>
        private static void removeHints(TCustomSqlStatement selectSqlStatement)
        {
            if (!string.IsNullOrEmpty(selectSqlStatement.OracleHint))
            {
                selectSqlStatement.OracleHint = string.Empty;
            }
            for (int index = 0; index < selectSqlStatement.ChildNodes.Count(); index += 1)
            {
                if (selectSqlStatement.ChildNodes[index] is TCustomSqlStatement)
                {
                    removeHints((TCustomSqlStatement)selectSqlStatement.ChildNodes[index]);
                }
            }
        }
        /// <summary>
        /// Parses the text, replaces each non-set statement's hint with a sequence number, and
        /// returns the rendered text along with the tree.
        /// </summary>
        public static string NumberHintsAndParse(string rawSQlStatement, out TCustomSqlStatement selectSqlStatement)
        {
            // Each numbered statement adds 5 before it is written, so the numbers go 15, 20, 25 in
            // depth-first order.
            int increment = 10;
            SqlStatementParser parser = new SqlStatementParser();

            parser.Parse(rawSQlStatement);

            AddNewHintFormated(parser.TopStatement, ref increment);
            selectSqlStatement = parser.TopStatement;
            return parser.TopStatement.AsText;
        }

        private static void AddNewHintFormated(TCustomSqlStatement selectSqlStatement, ref int increment)
        {
            // Set-query nodes get no number of their own, but their children are still visited and
            // numbered. Any hint already present is overwritten.
            if (!isCompleteStatement(selectSqlStatement))
            {
                increment = increment + 5;
                selectSqlStatement.OracleHint = string.Format("/*+ HINT_NO = {0} */", increment);
            }
            for (int index = 0; index < selectSqlStatement.ChildNodes.Count(); index += 1)
            {
                if (selectSqlStatement.ChildNodes[index] is TCustomSqlStatement)
                {
                    AddNewHintFormated((TCustomSqlStatement)selectSqlStatement.ChildNodes[index], ref increment);
                }
            }
        }
        /// <summary>
        /// Lists which of the five formatted clauses for this hint occur in the statement, each on
        /// its own CRLF-prefixed line in field order.
        /// </summary>
        public static string BuildHintClauses(string statement, string hint)
        {
            return GetStatement(statement, hint) + GetExecutionPlan(statement, hint);
        }

        private static string GetStatement(string statement, string hint)
        {
            string result = string.Empty;
            string sqlTrace = FormatFlagClause(hint, true);
            // A plain substring test, so a statement that contains "NO_INMEMORY(t)" also matches
            // "INMEMORY(t)", and both clauses are added for hint "t".
            if (statement.IndexOf(sqlTrace) > -1)
            {
                result = result + _newLine + sqlTrace;
            }
            string sqlMySqlTrace = FormatFlagClause(hint, false);
            if (statement.IndexOf(sqlMySqlTrace) > -1)
            {
                result = result + _newLine + sqlMySqlTrace;
            }
            string sqlReadableHint = FormatPlainClause(hint);
            if (statement.IndexOf(sqlReadableHint) > -1)
            {
                result = result + _newLine + sqlReadableHint;
            }
            return result;
        }
        /// <summary>
        /// True uses the INMEMORY format and false the NO_INMEMORY format, so hint "t" gives
        /// "INMEMORY(t)" or "NO_INMEMORY(t)".
        /// </summary>
        public static string FormatFlagClause(string hint , bool defaultLog)
        {
            if (defaultLog)
            {
                return string.Format(_hintFormatOracle_AnalyzeStatistics, hint);
            }
            else
            {
                return string.Format(_hintFormatOracle_ExecutionPlan, hint);
            }
        }
        public static string FormatPlainClause(string hint)
        {
            return string.Format(_hintFormatOracle_Trace, hint);
        }
        /// <summary>
        /// True gives "INMEMORY_PRUNING(t)" and false gives "NO_INMEMORY_PRUNING(t)" for hint "t".
        /// </summary>
        public static string FormatAltFlagClause(string hint, bool defaultLog)
        {
            if (defaultLog)
            {
                return string.Format(_hintFormatOracle_ElapsedTimeTrace, hint);
            }
            else
            {
                return string.Format(_hintFormatMysql_ExecutionPlan, hint);
            }
        }
        /// <summary>
        /// Same search as GetStatement, over the two pruning clauses. If only "FULL(t)" is in the
        /// statement, BuildHintClauses returns "\r\nFULL(t)".
        /// </summary>
        private static string GetExecutionPlan(string statement, string hint)
        {
            string result = string.Empty;
            string sqlTrace = FormatAltFlagClause(hint, true);
            if (statement.IndexOf(sqlTrace) > -1)
            {
                result = result + _newLine + sqlTrace;
            }
            string sqlMySqlTrace = FormatAltFlagClause(hint, false);
            if (statement.IndexOf(sqlMySqlTrace) > -1)
            {
                result = result + _newLine + sqlMySqlTrace;
            }
            return result;
        }
    }
}
