/*
 * Finds the bind variables in a SQL statement and works out a value type for each from the
 * database columns they are tied to. Parse extracts the variables, keeps every occurrence's name
 * in AllBindVariableNames, then builds one BindVariable per distinct name in UniqueBindVariables.
 * Column metadata is fetched once per referenced owner and table through the fetch wrapper and
 * connection profile, then matched per variable. The last parsed text is kept so that parsing
 * equivalent SQL again leaves both results untouched.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PlanAnalysis;
using Zallevio.Common.Business.Helpers;
using Zallevio.Connection.Oracle;
using Zallevio.DatabaseFeatureWrapper.Oracle.Interfaces;
using Zallevio.DatabaseFeatureWrapper.Oracle.Models;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Business.DataModel
{
    public class TestRunBindVariableParser
    {
        private readonly ITableInfoFetchWrapper _tableInfoFetchWrapper;
        private readonly ConnectionProfile _profile;

        /// <summary>
        /// Last text handed to Parse, compared against the next call to skip repeated work.
        /// </summary>
        private string _parsedSQLText;

        public TestRunBindVariableParser(ITableInfoFetchWrapper aTableInfoFetchWrapper, ConnectionProfile aProfile)
        {
            _tableInfoFetchWrapper = aTableInfoFetchWrapper;
            _profile = aProfile;
        }

        /// <summary>
        /// Holds one entry per occurrence as returned by the extractor, so a name used twice
        /// appears twice; null when the text has no bind variables.
        /// </summary>
        public IReadOnlyList<string> AllBindVariableNames { get; private set; }
        public IReadOnlyList<BindVariable> UniqueBindVariables { get; private set; }

        public void Parse(string aSchema, string aSQLText)
        {
            if (SqlTextComparer.AreEquivalentSql(aSQLText, _parsedSQLText))
            {
                return;
            }

            // Results are cleared first, so text without bind variables leaves both properties
            // null instead of keeping the previous statement's values.
            AllBindVariableNames = null;
            UniqueBindVariables = null;

            // Recorded before the empty check, so a later equivalent text with no variables also
            // returns early.
            _parsedSQLText = aSQLText;
            var variablesWithTable = SqlUtil.ExtractBindVariables(aSQLText);

            if (CollectionChecks.IsEmpty(variablesWithTable))
            {
                return;
            }

            var allBindVariableNames = variablesWithTable.Select(x => x.BindVarName).ToList();
            AllBindVariableNames = allBindVariableNames;

            UniqueBindVariables = ParseBindVariableNameInformation(aSchema, variablesWithTable);
        }

        private List<BindVariable> ParseBindVariableNameInformation(string aSchema, IList<SqlUtil.BindVariableInfo> parsedVariablesWithTable)
        {
            var allBindVariables = new List<BindVariable>();

            var columnInfos = GetColumnInformations(aSchema, parsedVariablesWithTable);

            foreach (var variablesWithTable in parsedVariablesWithTable.GroupBy(x => x.BindVarName))
            {
                // Only the first occurrence flagged as a table reference supplies the table and
                // column for a name; later references under the same name are ignored.
                var anyTableInfo = variablesWithTable.FirstOrDefault(x => x.IsTableReference);
                // An empty owner means an unqualified table, which is resolved against the schema
                // passed to Parse.
                var owner = string.IsNullOrEmpty(anyTableInfo?.OwnerName) ? aSchema : anyTableInfo?.OwnerName;
                var tableName = anyTableInfo?.TableName;
                var columnName = anyTableInfo?.ColumnName;

                var bVariable = new BindVariable { Name = variablesWithTable.Key };

                // Without a full owner, table and column, or without a matching column, the
                // variable is still added but its Type keeps its default.
                if (!string.IsNullOrEmpty(owner) && !string.IsNullOrEmpty(tableName) && !string.IsNullOrEmpty(columnName))
                {
                    if (!CollectionChecks.IsEmpty(columnInfos))
                    {
                        // Names are compared case-insensitively, so a column returned as
                        // CUSTOMER_ID matches a reference written as customer_id.
                        var columnInfo = columnInfos.FirstOrDefault(c => String.Equals(c.OWNER, owner, StringComparison.CurrentCultureIgnoreCase) &&
                                                                        String.Equals(c.TABLE_NAME, tableName, StringComparison.CurrentCultureIgnoreCase) &&
                                                                        String.Equals(c.COLUMN_NAME, columnName, StringComparison.CurrentCultureIgnoreCase));

                        if (columnInfo != null)
                        {
                            bVariable.Type = FindVariableType(columnInfo.DATA_TYPE);
                        }
                    }
                }

                allBindVariables.Add(bVariable);
            }

            return allBindVariables;
        }

        private static VariableType FindVariableType(string type)
        {
            // Folds variants such as "TIMESTAMP(6) WITH TIME ZONE" into the single TIMESTAMP
            // member; this prefix check is case-sensitive.
            if (type.StartsWith("TIMESTAMP", false, CultureInfo.CurrentCulture))
            {
                type = "TIMESTAMP";
            }

            return type.ParseEnum<VariableType>();
        }

        private IList<TableColumnModel> GetColumnInformations(string aSchema, IEnumerable<SqlUtil.BindVariableInfo> aVariablesWithTable)
        {
            var columnInfos = new List<TableColumnModel>();

            // Groups by owner and table so each table's columns are requested once, however many
            // variables refer to it.
            foreach (var ownerNameTableNameGroup in aVariablesWithTable.Where(x => x.IsTableReference)
                                                        .GroupBy(x => new { x.OwnerName, x.TableName }))
            {
                var tempColumns = _tableInfoFetchWrapper.GetTableColumnInfos(_profile,
                                                                                string.IsNullOrEmpty(ownerNameTableNameGroup.Key.OwnerName) ? aSchema : ownerNameTableNameGroup.Key.OwnerName,
                                                                                ownerNameTableNameGroup.Key.TableName);

                // Tables that return no columns are skipped, so their variables later find no
                // match.
                if (!CollectionChecks.IsEmpty(tempColumns))
                {
                    columnInfos.AddRange(tempColumns);
                }
            }

            return columnInfos;
        }
    }
}
