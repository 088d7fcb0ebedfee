using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Reflection;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// ORACLE HINTS RELATED   
    /// </summary>
    public interface ISQLTuningOracleHints : IBaseOption,INotifyPropertyChanged
    {
        #region DIRECTIVE

        /// <summary>
        /// Direct loader 
        /// </summary>
        bool APPEND { get; }

        /// <summary>
        /// Array load 
        /// </summary>
        bool APPEND_VALUES { get; }

        /// <summary>
        /// Direct loader 
        /// </summary>
        bool CLUSTERING { get; }

        /// <summary>
        /// Conventional
        /// </summary>
        bool NO_APPEND { get; }

        /// <summary>
        /// Conventional
        /// </summary>
        bool NO_CLUSTERING { get; }

        /// <summary>
        /// Enables push join predicates
        /// </summary>
        bool PUSH_JOIN_PRED { get; }

        /// <summary>
        /// Throughput
        /// </summary>
        bool ALL_ROWS { get; }

        /// <summary>
        /// Cost-based optimization
        /// </summary>
        bool CPU_COSTING { get; }

        /// <summary>
        /// Cost-based optimization
        /// </summary>
        bool NO_CPU_COSTING { get; }

        /// <summary>
        /// Rule-based or cost-based
        /// </summary>
        bool CHOOSE { get; }

        /// <summary>
        /// Response time
        /// </summary>
        bool FIRST_ROWS { get; }

        /// <summary>
        /// Rule-based optimization
        /// </summary>
        bool RULE { get; }

        /// <summary>
        /// Controls automatic query re-optimization
        /// </summary>
        bool AUTO_REOPTIMIZE { get; }

        /// <summary>
        /// Controls automatic query re-optimization
        /// </summary>
        bool NO_AUTO_REOPTIMIZE { get; }

        /// <summary>
        /// Controls whether a plan can adapt at runtime
        /// </summary>
        bool ADAPTIVE_PLAN { get; }

        /// <summary>
        /// Controls whether a plan can adapt at runtime
        /// </summary>
        bool NO_ADAPTIVE_PLAN { get; }

        /// <summary>
        /// Enables bind-aware cursor sharing
        /// </summary>
        bool BIND_AWARE { get; }

        /// <summary>
        /// Disables bind-aware cursor sharing
        /// </summary>
        bool NO_BIND_AWARE { get; }

        /// <summary>
        /// Disables bind-aware cursor sharing
        /// </summary>
        bool CURSOR_SHARING_EXACT { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool MODEL_COMPILE_SUBQUERY { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool MODEL_DONTVERIFY_UNIQUENESS { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool MODEL_DYNAMIC_SUBQUERY { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool MODEL_MIN_ANALYSIS { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool MODEL_NO_ANALYSIS { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool MODEL_PUSH_REF { get; }

        /// <summary>
        /// Applies a subset of SQL rules to the SQL model clause
        /// </summary>
        bool NO_MODEL_PUSH_REF { get; }

        /// <summary>
        /// Controls rewrite of XML queries
        /// </summary>
        bool COST_XML_QUERY_REWRITE { get; }

        /// <summary>
        /// Controls rewrite of XML queries
        /// </summary>
        bool FORCE_XML_QUERY_REWRITE { get; }

        /// <summary>
        /// Controls inlining of XMLType row objects
        /// </summary>
        bool INLINE_XMLTYPE_NT { get; }

        /// <summary>
        /// Controls rewrite of XML queries
        /// </summary>
        bool NO_COST_XML_QUERY_REWRITE { get; }

        /// <summary>
        /// Controls XML rewrite capabilities
        /// </summary>
        bool NO_XML_DML_REWRITE { get; }

        /// <summary>
        /// Controls rewrite of XML queries
        /// </summary>
        bool NO_XML_QUERY_REWRITE { get; }

        /// <summary>
        /// Controls XML rewrite capabilities
        /// </summary>
        bool NO_XMLINDEX_REWRITE { get; }

        /// <summary>
        /// Controls XML rewrite capabilities
        /// </summary>
        bool NO_XMLINDEX_REWRITE_IN_SELECT { get; }

        /// <summary>
        /// Controls XML rewrite capabilities
        /// </summary>
        bool XML_DML_RWT_STMT { get; }

        /// <summary>
        /// Controls XML rewrite capabilities
        /// </summary>
        bool XMLINDEX_REWRITE { get; }

        /// <summary>
        /// Controls XML rewrite capabilities
        /// </summary>
        bool XMLINDEX_REWRITE_IN_SELECT { get; }

        #endregion
        #region ACCESS PATH

        /// <summary>
        /// Clustering
        /// </summary>
        bool CLUSTER { get; }

        /// <summary>
        /// Full table scan
        /// </summary>
        bool FULL { get; }

        /// <summary>
        /// Hash
        /// </summary>
        bool HASH { get; }

        /// <summary>
        /// Index
        /// </summary>
        bool INDEX { get; }

        /// <summary>
        /// Index
        /// </summary>
        bool NO_INDEX { get; }

        /// <summary>
        /// Descending index
        /// </summary>
        bool INDEX_ASC { get; }

        /// <summary>
        /// Descending index
        /// </summary>
        bool INDEX_DESC { get; }

        /// <summary>
        /// Index talbe access combination
        /// </summary>
        bool INDEX_COMBINE { get; }

        /// <summary>
        /// Index merge joins
        /// </summary>
        bool INDEX_JOIN { get; }

        /// <summary>
        /// Index fast full scan
        /// </summary>
        bool INDEX_FFS { get; }

        /// <summary>
        /// Index skip scan
        /// </summary>
        bool INDEX_SS { get; }

        /// <summary>
        /// Index skip scan
        /// </summary>
        bool INDEX_SS_ASC { get; }

        /// <summary>
        /// Index skip scan
        /// </summary>
        bool INDEX_SS_DESC { get; }

        /// <summary>
        /// Index fast full scan
        /// </summary>
        bool NO_INDEX_FFS { get; }

        /// <summary>
        /// Index skip scan
        /// </summary>
        bool NO_INDEX_SS { get; }

        /// <summary>
        /// Index range scan
        /// </summary>
        bool INDEX_RS { get; }

        /// <summary>
        /// Index range scan
        /// </summary>
        bool NO_INDEX_RS { get; }

        /// <summary>
        /// Index range scan
        /// </summary>
        bool INDEX_RS_ASC { get; }

        /// <summary>
        /// Index range scan
        /// </summary>
        bool INDEX_RS_DESC { get; }

        /// <summary>
        /// Parallel join filtering
        /// </summary>
        bool PX_JOIN_FILTER { get; }

        /// <summary>
        /// Parallel join filtering
        /// </summary>
        bool NO_PX_JOIN_FILTER { get; }

        /// <summary>
        /// Parallel index scan
        /// </summary>
        bool PARALLEL_INDEX { get; }

        /// <summary>
        /// Parallel index scan
        /// </summary>
        bool NO_PARALLEL_INDEX { get; }
        #endregion

        #region PARALLEL EXECUTION

        /// <summary>
        /// Cancel query parallelization
        /// </summary>
        bool NO_PARALLEL { get; }

        /// <summary>
        /// Select parallel query
        /// </summary>
        bool PARALLEL { get; }

        /// <summary>
        /// Parallel DML-serialize DML operations
        /// </summary>
        bool ENABLE_PARALLEL_DML { get; }

        /// <summary>
        /// Parallel DML-serialize DML operations
        /// </summary>
        bool DISABLE_PARALLEL_DML { get; }

        #endregion
        #region JOIN OPERATION OPTIMIZATION

        /// <summary>
        /// Delaying join predicate evaluation
        /// </summary>
        bool PUSH_PRED { get; }

        /// <summary>
        /// Delaying join predicate evaluation
        /// </summary>
        bool NO_PUSH_PRED { get; }

        /// <summary>
        /// Materialized views
        /// </summary>
        bool REWRITE { get; }

        /// <summary>
        /// Materialized views
        /// </summary>
        bool NO_REWRITE { get; }

        /// <summary>
        /// Evaluating subqueries ealy
        /// </summary>
        bool PUSH_SUBQ { get; }

        /// <summary>
        /// Evaluating subqueries ealy
        /// </summary>
        bool NO_PUSH_SUBQ { get; }

        /// <summary>
        /// Expansion of OR-expansion operations
        /// </summary>
        bool NO_EXPAND { get; }

        /// <summary>
        /// Expansion of OR-expansion operations
        /// </summary>
        bool USE_CONCAT { get; }

        /// <summary>
        /// Subquery unnesting
        /// </summary>
        bool UNNEST { get; }

        /// <summary>
        /// Subquery unnesting
        /// </summary>
        bool NO_UNNEST { get; }

        /// <summary>
        /// Enough to star queries
        /// </summary>
        bool STAR_TRANSFORMATION { get; }

        /// <summary>
        /// Enough to star queries
        /// </summary>
        bool NO_STAR_TRANSFORMATION { get; }

        /// <summary>
        /// Subquery factoring from join predicates
        /// </summary>
        bool PRECOMPUTE_SUBQUERY { get; }

        /// <summary>
        /// View merging
        /// </summary>
        bool MERGE { get; }

        /// <summary>
        /// View merging
        /// </summary>
        bool NO_MERGE { get; }

        /// <summary>
        /// Fact table identification
        /// </summary>
        bool FACT { get; }

        /// <summary>
        /// Fact table identification
        /// </summary>
        bool NO_FACT { get; }

        /// <summary>
        /// Disable all query transformations(bypass query transformaer)
        /// </summary>
        bool NO_QUERY_TRANSFORMATION { get; }

        /// <summary>
        /// Establishing driving table join order
        /// </summary>
        bool LEADING { get; }

        /// <summary>
        /// Join order in write in FROM clause
        /// </summary>
        bool ORDERED { get; }

        /// <summary>
        /// Index nested loops
        /// </summary>
        bool USE_NL_WITH_INDEX { get; }

        /// <summary>
        /// Tabel must support native full outer join
        /// </summary>
        bool NATIVE_FULL_OUTER_JOIN { get; }

        /// <summary>
        /// Tabel must support native full outer join
        /// </summary>
        bool NO_NATIVE_FULL_OUTER_JOIN { get; }

        /// <summary>
        /// USE HASH JOIN
        /// </summary>
        bool NO_USE_HASH { get; }

        /// <summary>
        /// USE HASH JOIN
        /// </summary>
        bool USE_HASH { get; }

        /// <summary>
        /// Sort-merge joins
        /// </summary>
        bool NO_USE_MERGE { get; }

        /// <summary>
        /// Sort-merge joins
        /// </summary>
        bool USE_MERGE { get; }

        /// <summary>
        /// Nested loop join method
        /// </summary>
        bool NO_USE_NL { get; }

        /// <summary>
        /// Nested loop join method
        /// </summary>
        bool USE_NL { get; }

        #endregion
        #region Utilities

        /// <summary>
        /// Returns the hint members as reflection metadata, so callers can go over every hint
        /// without naming each property in code. Each item is meant to be passed to
        /// GetOracleHintInfo, which gives back the hint name and the group it belongs to. Callers
        /// that hold only a PropertyInfo read a hint's current value through reflection on the
        /// implementing object rather than through the typed property. Many hints come in opposing
        /// pairs, such as INDEX and NO_INDEX or USE_HASH and NO_USE_HASH, and nothing in this
        /// interface ties the two members of a pair together. This interface does not define the
        /// order of the returned sequence.
        /// </summary>
        IEnumerable<PropertyInfo> GetOracleHintsProperty();

        /// <summary>
        /// Get the info of a property of oracle hint
        /// </summary>
        /// <param name="aOracleHint">A property of oracle hint</param>
        /// <param name="aOracleHintName">full name, like APPEND_VALUES</param>
        /// <param name="aGroupName">group name, like DEFAULT, ACCESS_PATH</param>
        void GetOracleHintInfo(PropertyInfo aOracleHint, out string aOracleHintName, out string aGroupName);

        #endregion
    }
}
