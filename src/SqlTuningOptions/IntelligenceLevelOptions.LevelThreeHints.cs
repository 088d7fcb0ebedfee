/*
 * Builds, once per instance, a lookup from hint property names to boolean flags read from embedded
 * data, as part of the nested OracleHintOptions inside IntelligenceLevelOptions.
 * GetHintConditions2 fills the mediumLevelHints field on its first call and returns that same
 * dictionary on every later call, so the field is the state shared between calls. Each entry pairs
 * the string ExpressionHelper.GetPropertyName returns for a property lambda with the result of
 * testing an Int32 from EmbeddedDataReader against zero. The reads walk fixed offsets in steps of
 * eight, from 2624 to 3360, in the order the entries are added.
 */
namespace SqlTuningOptions
{
   using System.Collections.Generic;
   using System.ComponentModel;
   using System.ComponentModel.Composition;

   using Zallevio.Infrastructure.Interface;
   using Zallevio.Interfaces;
   using Zallevio.Module.Common.Applications.DataModel.Options;

   using Zallevio.SQLTuning.Domain;
   using Zallevio.SQLTuning.Interfaces;

   internal partial class IntelligenceLevelOptions : Zallevio.Module.Common.Applications.DataModel.Options.BaseOption, Zallevio.SQLTuning.Interfaces.IIntelligenceLevelOption, System.ComponentModel.INotifyPropertyChanged, Zallevio.Infrastructure.Interface.IBaseOption
   {
      internal partial class OracleHintOptions : Zallevio.Module.Common.Applications.DataModel.Options.BaseOption, Zallevio.SQLTuning.Interfaces.ISQLTuningOracleHints, System.ComponentModel.INotifyPropertyChanged, Zallevio.Infrastructure.Interface.IBaseOption
      {
         /// <summary>
         /// Returns the cached dictionary itself rather than a copy, so a caller that adds, removes
         /// or changes an entry changes what every later call sees. Values are boxed bool stored as
         /// object, so a reader must unbox them as bool to use them.
         /// </summary>
         private System.Collections.Generic.Dictionary<string, object> GetHintConditions2()
         {
            // A non-null field means the table was already built in this instance, so the embedded
            // data is read only on the first call and never again.
            if (mediumLevelHints != null)
            {
               return mediumLevelHints;
            }
            // The field is assigned before any entry is added. If a read or an Add throws partway
            // through, the field stays non-null, and later calls return the partly filled
            // dictionary through the early return above instead of building it again.
            mediumLevelHints = new System.Collections.Generic.Dictionary<string, object>();

            // Every line follows one pattern. The lambda lets the compiler check the property
            // reference, so renaming the property updates the key. The Int32 read at the given
            // offset becomes true for any nonzero value and false only for zero; for example, a
            // stored 1 or -1 both give true. Dictionary.Add throws ArgumentException on a repeated
            // key, so two lines that yield the same name would stop the table from being
            // completed.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => APPEND), EmbeddedDataReader.ReadInt32(2624) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => APPEND_VALUES), EmbeddedDataReader.ReadInt32(2632) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => CLUSTERING), EmbeddedDataReader.ReadInt32(2640) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_APPEND), EmbeddedDataReader.ReadInt32(2648) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_CLUSTERING), EmbeddedDataReader.ReadInt32(2656) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PUSH_JOIN_PRED), EmbeddedDataReader.ReadInt32(2664) != 0);
            // Offsets advance by eight per entry in order, so the entry at position n reads 2624 +
            // 8n. This seventh entry (n = 6) therefore reads 2624 + 48 = 2672. A new entry needs
            // its own unused offset, because reusing one would give two keys the same flag.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => ALL_ROWS), EmbeddedDataReader.ReadInt32(2672) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => CPU_COSTING), EmbeddedDataReader.ReadInt32(2680) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_CPU_COSTING), EmbeddedDataReader.ReadInt32(2688) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => CHOOSE), EmbeddedDataReader.ReadInt32(2696) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => FIRST_ROWS), EmbeddedDataReader.ReadInt32(2704) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => RULE), EmbeddedDataReader.ReadInt32(2712) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => AUTO_REOPTIMIZE), EmbeddedDataReader.ReadInt32(2720) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_AUTO_REOPTIMIZE), EmbeddedDataReader.ReadInt32(2728) != 0);
            // ADAPTIVE_PLAN and NO_ADAPTIVE_PLAN read separate offsets, 2736 and 2744, and nothing
            // here ties them together. Both can come out true, or both false. The same holds for
            // every such pair further down.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => ADAPTIVE_PLAN), EmbeddedDataReader.ReadInt32(2736) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_ADAPTIVE_PLAN), EmbeddedDataReader.ReadInt32(2744) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => BIND_AWARE), EmbeddedDataReader.ReadInt32(2752) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_BIND_AWARE), EmbeddedDataReader.ReadInt32(2760) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => CURSOR_SHARING_EXACT), EmbeddedDataReader.ReadInt32(2768) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MODEL_COMPILE_SUBQUERY), EmbeddedDataReader.ReadInt32(2776) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MODEL_DONTVERIFY_UNIQUENESS), EmbeddedDataReader.ReadInt32(2784) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MODEL_DYNAMIC_SUBQUERY), EmbeddedDataReader.ReadInt32(2792) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MODEL_MIN_ANALYSIS), EmbeddedDataReader.ReadInt32(2800) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MODEL_NO_ANALYSIS), EmbeddedDataReader.ReadInt32(2808) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MODEL_PUSH_REF), EmbeddedDataReader.ReadInt32(2816) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_MODEL_PUSH_REF), EmbeddedDataReader.ReadInt32(2824) != 0);
            // Callers find entries by key only, so where a line sits in this list decides just
            // which offset it reads, not how it is looked up.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => COST_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(2832) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => FORCE_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(2840) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INLINE_XMLTYPE_NT), EmbeddedDataReader.ReadInt32(2848) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_COST_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(2856) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_XML_DML_REWRITE), EmbeddedDataReader.ReadInt32(2864) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_XML_QUERY_REWRITE), EmbeddedDataReader.ReadInt32(2872) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_XMLINDEX_REWRITE), EmbeddedDataReader.ReadInt32(2880) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_XMLINDEX_REWRITE_IN_SELECT), EmbeddedDataReader.ReadInt32(2888) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => XML_DML_RWT_STMT), EmbeddedDataReader.ReadInt32(2896) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => XMLINDEX_REWRITE), EmbeddedDataReader.ReadInt32(2904) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => XMLINDEX_REWRITE_IN_SELECT), EmbeddedDataReader.ReadInt32(2912) != 0);
            // The same stride continues here. CLUSTER is entry n = 37, so it reads 2624 + 296 =
            // 2920.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => CLUSTER), EmbeddedDataReader.ReadInt32(2920) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => FULL), EmbeddedDataReader.ReadInt32(2928) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => HASH), EmbeddedDataReader.ReadInt32(2936) != 0);
            // INDEX is entry n = 40, so it reads 2624 + 320 = 2944. Moving it up or down the list
            // without changing its literal offset would leave the value it gets unchanged.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX), EmbeddedDataReader.ReadInt32(2944) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX), EmbeddedDataReader.ReadInt32(2952) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_ASC), EmbeddedDataReader.ReadInt32(2960) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_DESC), EmbeddedDataReader.ReadInt32(2968) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_COMBINE), EmbeddedDataReader.ReadInt32(2976) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_JOIN), EmbeddedDataReader.ReadInt32(2984) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_FFS), EmbeddedDataReader.ReadInt32(2992) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_SS), EmbeddedDataReader.ReadInt32(3000) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_SS_ASC), EmbeddedDataReader.ReadInt32(3008) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_SS_DESC), EmbeddedDataReader.ReadInt32(3016) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX_FFS), EmbeddedDataReader.ReadInt32(3024) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX_SS), EmbeddedDataReader.ReadInt32(3032) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_RS), EmbeddedDataReader.ReadInt32(3040) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_INDEX_RS), EmbeddedDataReader.ReadInt32(3048) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_RS_ASC), EmbeddedDataReader.ReadInt32(3056) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => INDEX_RS_DESC), EmbeddedDataReader.ReadInt32(3064) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PX_JOIN_FILTER), EmbeddedDataReader.ReadInt32(3072) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_PX_JOIN_FILTER), EmbeddedDataReader.ReadInt32(3080) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PARALLEL_INDEX), EmbeddedDataReader.ReadInt32(3088) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_PARALLEL_INDEX), EmbeddedDataReader.ReadInt32(3096) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_PARALLEL), EmbeddedDataReader.ReadInt32(3104) != 0);
            // PARALLEL comes right after NO_PARALLEL, each with its own literal offset. Swapping
            // the two lines alone keeps each key with its own offset; swapping only the offsets
            // would swap the flags the two keys receive.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PARALLEL), EmbeddedDataReader.ReadInt32(3112) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => ENABLE_PARALLEL_DML), EmbeddedDataReader.ReadInt32(3120) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => DISABLE_PARALLEL_DML), EmbeddedDataReader.ReadInt32(3128) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PUSH_PRED), EmbeddedDataReader.ReadInt32(3136) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_PUSH_PRED), EmbeddedDataReader.ReadInt32(3144) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => REWRITE), EmbeddedDataReader.ReadInt32(3152) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_REWRITE), EmbeddedDataReader.ReadInt32(3160) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PUSH_SUBQ), EmbeddedDataReader.ReadInt32(3168) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_PUSH_SUBQ), EmbeddedDataReader.ReadInt32(3176) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_EXPAND), EmbeddedDataReader.ReadInt32(3184) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => USE_CONCAT), EmbeddedDataReader.ReadInt32(3192) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => UNNEST), EmbeddedDataReader.ReadInt32(3200) != 0);
            // Each value depends only on the embedded data at its offset, never on another entry
            // or on the current value of the named property.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_UNNEST), EmbeddedDataReader.ReadInt32(3208) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => STAR_TRANSFORMATION), EmbeddedDataReader.ReadInt32(3216) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_STAR_TRANSFORMATION), EmbeddedDataReader.ReadInt32(3224) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => PRECOMPUTE_SUBQUERY), EmbeddedDataReader.ReadInt32(3232) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => MERGE), EmbeddedDataReader.ReadInt32(3240) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_MERGE), EmbeddedDataReader.ReadInt32(3248) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => FACT), EmbeddedDataReader.ReadInt32(3256) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_FACT), EmbeddedDataReader.ReadInt32(3264) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_QUERY_TRANSFORMATION), EmbeddedDataReader.ReadInt32(3272) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => LEADING), EmbeddedDataReader.ReadInt32(3280) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => ORDERED), EmbeddedDataReader.ReadInt32(3288) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => USE_NL_WITH_INDEX), EmbeddedDataReader.ReadInt32(3296) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NATIVE_FULL_OUTER_JOIN), EmbeddedDataReader.ReadInt32(3304) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_NATIVE_FULL_OUTER_JOIN), EmbeddedDataReader.ReadInt32(3312) != 0);
            // NO_USE_HASH is added before USE_HASH and reads 3320, while USE_HASH reads 3328. Both
            // are independent flags like the other pairs.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_USE_HASH), EmbeddedDataReader.ReadInt32(3320) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => USE_HASH), EmbeddedDataReader.ReadInt32(3328) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_USE_MERGE), EmbeddedDataReader.ReadInt32(3336) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => USE_MERGE), EmbeddedDataReader.ReadInt32(3344) != 0);
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => NO_USE_NL), EmbeddedDataReader.ReadInt32(3352) != 0);
            // USE_NL is the last entry, n = 92, reading 2624 + 736 = 3360. The table ends up with
            // 93 entries, one for each offset from 2624 through 3360.
            mediumLevelHints.Add(ExpressionHelper.GetPropertyName(() => USE_NL), EmbeddedDataReader.ReadInt32(3360) != 0);

            // Hands back the instance now stored in the field. A repeat call in the same object
            // gets this exact dictionary from the early return without rereading anything.
            return mediumLevelHints;
         }
      }
   }
}
