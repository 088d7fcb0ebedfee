using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Licensing;
using Oracle.ManagedDataAccess.Client;
using Zallevio.Common.Business;
using Zallevio.Module.Common.Business;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Business.Parser;

namespace PlanAnalysis
{
    /// <summary>Enum names, descriptions and parsing by name, [Description] or [StringValue].</summary>
    public static class EnumParser
    {
        public static string GetDescription<T>(T value) where T : struct => Licensing.DefaultValues.ToDescription(value);

        public static IList<string> GetNames<T>() where T : struct => Licensing.DefaultValues.GetNames<T>();

        public static string GetName<T>(T value) where T : struct => Licensing.DefaultValues.GetName(value);

        /// <summary>The text an Oracle dictionary uses for the value ([StringValue], else the name).</summary>
        public static string ToEnumString<T>(T value) where T : struct => Licensing.DefaultValues.ToStringValue(value);

        public static T Parse<T>(string text) where T : struct => (T)Enum.Parse(typeof(T), text.Trim(), true);

        /// <summary>Finds the member whose name, [StringValue] or [Description] is the text (any case).</summary>
        public static T ConvertTo<T>(string text) where T : struct
        {
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (string.Equals(field.Name, text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(field.GetCustomAttribute<StringValueAttribute>()?.StringValue, text, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(field.GetCustomAttribute<DescriptionAttribute>()?.Description, text, StringComparison.OrdinalIgnoreCase))
                {
                    return (T)field.GetValue(null);
                }
            }
            throw new ArgumentException(string.Format("'{0}' is no {1}", text, typeof(T).Name));
        }

        public static T ParseEnum<T>(this string text) where T : struct => ConvertTo<T>(text);
    }

    /// <summary>The name of the member a lambda reads, for change notifications and parameter names.</summary>
    public static class ExpressionUtility
    {
        public static string Eval<T>(Expression<Func<T>> expression) => Zallevio.Infrastructure.Interface.ExpressionHelper.GetPropertyName(expression);
    }

    internal static class ExpressionHelper
    {
        public static string GetPropertyName<T>(Expression<Func<T>> expression) => Zallevio.Infrastructure.Interface.ExpressionHelper.GetPropertyName(expression);
    }

    public static class CollectionChecks
    {
        public static bool IsNullOrEmpty(IEnumerable collection) => CollectionHelpers.IsNullOrEmpty(collection);

        public static bool IsEmpty(IEnumerable collection) => CollectionHelpers.IsNullOrEmpty(collection);
    }

    public static class HintExtensions
    {
        /// <summary>Owner, table, partition and kind of an in-memory DDL (ALTER TABLE … [NO] INMEMORY).</summary>
        public static void ResolveHintType(this string query, out string owner, out string name, out string subName, out DBObjectType type)
        {
            bool createMode = query.IndexOf("NO INMEMORY", StringComparison.OrdinalIgnoreCase) < 0;
            HintFormatter.ResolveHintType(query, createMode, out owner, out name, out subName, out type);
        }

        public static List<DBObjectWithHint> Clone(this List<DBObjectWithHint> objects) => objects.DeepClone();
    }

    /// <summary>Statements run while the workload is read, and the session's cache of touched objects.</summary>
    public static class TableStatsGatherer
    {
        public static int ExecuteNonQueryWithYield(DatabaseSession session, string sql)
        {
            int count = session.ExecuteNonQuery(sql);
            Thread.Yield();
            return count;
        }

        public static void ClearCache(DatabaseSession session)
        {
            session.ObjectNames.Clear();
        }
    }

    /// <summary>Reads a table's segment (type, size, in-memory settings) from the dictionary.</summary>
    public static class DbSegmentLoader
    {
        private const string SegmentQuery =
            "SELECT SEGMENT_TYPE, NVL(SUM(BYTES),0) AS BYTES FROM DBA_SEGMENTS WHERE OWNER = :aOwner AND SEGMENT_NAME = :aName GROUP BY SEGMENT_TYPE";

        public static DBSegment FindSegment(DatabaseSession session, string owner, string name)
        {
            var parameters = new[]
            {
                new OracleParameter("aOwner", OracleDbType.Varchar2, owner, ParameterDirection.Input),
                new OracleParameter("aName", OracleDbType.Varchar2, name, ParameterDirection.Input)
            };
            string type;
            long size;
            using (OracleDataReader reader = session.ExecuteReader(SegmentQuery, parameters))
            {
                if (reader == null || !reader.Read())
                {
                    return null;
                }
                type = reader.GetString(0);
                size = Convert.ToInt64(reader.GetValue(1));
            }
            var options = new InmemoryOptions();
            options.EnableInmemory = ModuleDataHeper.IsInmemoryTable(session, owner, name, out List<Partition> partitions);
            return new DBSegment(owner, name, null, type, 0, 0, size, options);
        }
    }

    /// <summary>A registry store whose root key a subclass opens.</summary>
    public abstract class RegistryStoreBase : RegistryRootBase
    {
    }

    public enum ItemStep
    {
        Step0,
        Step1,
        Step2,
        Step3,
        Step4
    }
}

namespace Zallevio.Common.Business.Helpers
{
    using System.Text.RegularExpressions;

    public static class SqlTextComparer
    {
        /// <summary>Same statement apart from case and white space.</summary>
        public static bool AreEquivalentSql(string first, string second)
        {
            if (first == null || second == null)
            {
                return first == second;
            }
            return string.Equals(Normalize(first), Normalize(second), StringComparison.OrdinalIgnoreCase);
        }

        private static string Normalize(string sql) => Regex.Replace(sql.Trim().TrimEnd(';'), @"\s+", " ");
    }
}

namespace PlanAnalysis
{
    /// <summary>Dictionary queries of the SQL rules.</summary>
    public static class RuleConstants
    {
        /// <summary>Type of a table, view or synonym; in-memory columns are empty before Oracle 12c.</summary>
        public const string QueryObjectType =
            "SELECT OBJECT_TYPE, 'NO' AS ENABLE_IM, NULL AS IC_INMEMORY_QUERY, NULL AS IC_INMEMORY_POPULATE, NULL AS IC_INMEMORY_PRUNING " +
            "FROM ALL_OBJECTS WHERE OWNER = :aOwner AND OBJECT_NAME = :aTableName AND OBJECT_TYPE IN ('TABLE','VIEW','SYNONYM','MATERIALIZED VIEW')";

        /// <summary>As <see cref="QueryObjectType"/>, with the table's INMEMORY setting (Oracle 12c and later).</summary>
        public const string QueryObjectTypeOracle12c =
            "SELECT o.OBJECT_TYPE, CASE WHEN t.INMEMORY = 'ENABLED' THEN 'YES' ELSE 'NO' END AS ENABLE_IM, " +
            "NULL AS IC_INMEMORY_QUERY, NULL AS IC_INMEMORY_POPULATE, NULL AS IC_INMEMORY_PRUNING " +
            "FROM ALL_OBJECTS o LEFT JOIN ALL_TABLES t ON t.OWNER = o.OWNER AND t.TABLE_NAME = o.OBJECT_NAME " +
            "WHERE o.OWNER = :aOwner AND o.OBJECT_NAME = :aTableName AND o.OBJECT_TYPE IN ('TABLE','VIEW','SYNONYM','MATERIALIZED VIEW')";
    }
}

namespace PlanAnalysis
{
    public static class ModuleConstants
    {
        /// <summary>ALL_OBJECTS.OBJECT_TYPE of a materialized view.</summary>
        public const string MATERIALIZED_VIEW = "MATERIALIZED VIEW";
    }
}
