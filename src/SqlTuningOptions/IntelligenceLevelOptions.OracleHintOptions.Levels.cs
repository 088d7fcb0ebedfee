/*
 * Holds one intelligence level's Oracle optimizer hint switches as boolean properties, each tagged
 * with the hint's name and a display group through OracleHintAttribute. Every setter passes its
 * backing field, the new value and a text argument to SetProperty instead of assigning the field
 * directly. Reflection ties the parts together: GetOracleHintsProperty finds the tagged
 * properties, GetOracleHintInfo reads their hint and group names, and ApplyOracleHintValues writes
 * a name-keyed dictionary back through those properties' setters. GetLevelHints picks one of five
 * dictionaries, of the same type ApplyOracleHintValues takes, for a PredefinedLevels value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.SQLTuning.Business.Attributes;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : BaseOption, IIntelligenceLevelOption
    {
        internal partial class OracleHintOptions : BaseOption, ISQLTuningOracleHints
        {
            #region Parallel Execution

            /// <summary>
            /// Each hint property carries a RegistryAttribute and an OracleHintAttribute that
            /// repeat its name. The OracleHintAttribute is what makes the property visible to
            /// GetOracleHintsProperty. The C# property name itself, not the attribute text, is the
            /// key that ApplyOracleHintValues must find in its dictionary, so renaming a property
            /// changes the key callers have to supply.
            /// </summary>
            [RegistryAttribute("PARALLEL_INDEX", null, true)]
            [OracleHintAttribute("PARALLEL_INDEX", "Parallel Execution")]
            public bool PARALLEL_INDEX
            {
                // The getter and setter choose the backing field; the hintFlag numbers do not
                // follow property order. For example, USE_NL_WITH_INDEX uses hintFlag75 and
                // NO_USE_HASH uses hintFlag78. When adding or moving a hint, check that both
                // accessors name the same field and that no other property already uses it.
                get { return hintFlag49; }
                // The third SetProperty argument comes from ResourceStringReader by a numeric id.
                // Each hint property in this file uses a different id, except
                // NATIVE_FULL_OUTER_JOIN, which passes a literal.
                set { SetProperty(ref hintFlag49, value, ResourceStringReader.ReadString(8333)); }
            }

            /// <summary>
            /// This flag has its own field, separate from PARALLEL_INDEX, so setting one does not
            /// change the other. The same holds for every hint and its NO_ counterpart in this
            /// file, and nothing here keeps both of a pair from being true at once.
            /// </summary>
            [RegistryAttribute("NO_PARALLEL_INDEX", null, true)]
            [OracleHintAttribute("NO_PARALLEL_INDEX", "Parallel Execution")]
            public bool NO_PARALLEL_INDEX
            {
                get { return hintFlag50; }
                set { SetProperty(ref hintFlag50, value, ResourceStringReader.ReadString(8362)); }
            }

            /// <summary>
            /// Specifies that the SQL statement will not use parallelism.
            /// </summary>
            [RegistryAttribute("NO_PARALLEL", null, true)]
            [OracleHintAttribute("NO_PARALLEL", "Parallel Execution")]
            public bool NO_PARALLEL
            {
                get { return hintFlag51; }
                set { SetProperty(ref hintFlag51, value, ResourceStringReader.ReadString(8397)); }
            }

            /// <summary>
            /// Enables parallelism.
            /// </summary>
            [RegistryAttribute("PARALLEL", null, true)]
            [OracleHintAttribute("PARALLEL", "Parallel Execution")]
            public bool PARALLEL
            {
                get { return hintFlag52; }
                set { SetProperty(ref hintFlag52, value, ResourceStringReader.ReadString(8420)); }
            }

            /// <summary>
            /// Enables parallel DML.
            /// </summary>
            [RegistryAttribute("ENABLE_PARALLEL_DML", null, true)]
            [OracleHintAttribute("ENABLE_PARALLEL_DML", "Parallel Execution")]
            public bool ENABLE_PARALLEL_DML
            {
                // This pair uses descriptively named fields instead of the hintFlag numbering, but
                // the accessors follow the same getter and SetProperty pattern as every other
                // hint.
                get { return enableParallelDmlFlag; }
                set { SetProperty(ref enableParallelDmlFlag, value, ResourceStringReader.ReadString(8437)); }
            }

            /// <summary>
            /// Disables parallel DML.
            /// </summary>
            [RegistryAttribute("DISABLE_PARALLEL_DML", null, true)]
            [OracleHintAttribute("DISABLE_PARALLEL_DML", "Parallel Execution")]
            public bool DISABLE_PARALLEL_DML
            {
                get { return disableParallelDmlFlag; }
                set { SetProperty(ref disableParallelDmlFlag, value, ResourceStringReader.ReadString(8476)); }
            }

            #endregion Parallel Execution

            #region Query Rewrite and Transformation

            /// <summary>
            /// Pushes predicates into views/subqueries and other criteria predicates.
            /// </summary>
            [RegistryAttribute("PUSH_PRED", null, true)]
            [OracleHintAttribute("PUSH_PRED", "Query Rewrite")]
            public bool PUSH_PRED
            {
                // PUSH_PRED, NO_PUSH_PRED, REWRITE and NO_REWRITE declare the group "Query
                // Rewrite". The rest of this region declares "Query Transformation", so
                // GetOracleHintInfo reports two different groups for hints that share one region.
                get { return hintFlag55; }
                set { SetProperty(ref hintFlag55, value, ResourceStringReader.ReadString(8517)); }
            }

            [RegistryAttribute("NO_PUSH_PRED", null, true)]
            [OracleHintAttribute("NO_PUSH_PRED", "Query Rewrite")]
            public bool NO_PUSH_PRED
            {
                // Stored apart from PUSH_PRED; both flags can be set at once.
                get { return hintFlag56; }
                set { SetProperty(ref hintFlag56, value, ResourceStringReader.ReadString(8536)); }
            }

            /// <summary>
            /// Enables query rewrite.
            /// </summary>
            [RegistryAttribute("REWRITE", null, true)]
            [OracleHintAttribute("REWRITE", "Query Rewrite")]
            public bool REWRITE
            {
                get { return hintFlag57; }
                set { SetProperty(ref hintFlag57, value, ResourceStringReader.ReadString(8561)); }
            }

            /// <summary>
            /// Disables query rewrite.
            /// </summary>
            [RegistryAttribute("NO_REWRITE", null, true)]
            [OracleHintAttribute("NO_REWRITE", "Query Rewrite")]
            public bool NO_REWRITE
            {
                get { return hintFlag58; }
                set { SetProperty(ref hintFlag58, value, ResourceStringReader.ReadString(8576)); }
            }

            /// <summary>
            /// Evaluates subqueries ASAP.
            /// </summary>
            [RegistryAttribute("PUSH_SUBQ", null, true)]
            [OracleHintAttribute("PUSH_SUBQ", "Query Transformation")]
            public bool PUSH_SUBQ
            {
                // Unlike the four rewrite hints above it, this property declares the group "Query
                // Transformation", which is the value GetOracleHintInfo returns as aGroupName.
                get { return hintFlag59; }
                set { SetProperty(ref hintFlag59, value, ResourceStringReader.ReadString(8597)); }
            }

            /// <summary>
            /// Evaluates subqueries as the last step.
            /// </summary>
            [RegistryAttribute("NO_PUSH_SUBQ", null, true)]
            [OracleHintAttribute("NO_PUSH_SUBQ", "Query Transformation")]
            public bool NO_PUSH_SUBQ
            {
                get { return hintFlag60; }
                set { SetProperty(ref hintFlag60, value, ResourceStringReader.ReadString(8616)); }
            }

            /// <summary>
            /// Disables cost-based query rewrite for OR/IN filter.
            /// </summary>
            [RegistryAttribute("NO_EXPAND", null, true)]
            [OracleHintAttribute("NO_EXPAND", "Query Transformation")]
            public bool NO_EXPAND
            {
                get { return hintFlag61; }
                set { SetProperty(ref hintFlag61, value, ResourceStringReader.ReadString(8641)); }
            }

            /// <summary>
            /// Composite predicate into union all.
            /// </summary>
            [RegistryAttribute("USE_CONCAT", null, true)]
            [OracleHintAttribute("USE_CONCAT", "Query Transformation")]
            public bool USE_CONCAT
            {
                get { return hintFlag62; }
                set { SetProperty(ref hintFlag62, value, ResourceStringReader.ReadString(8660)); }
            }

            /// <summary>
            /// Enables subquery unnesting.
            /// </summary>
            [RegistryAttribute("UNNEST", null, true)]
            [OracleHintAttribute("UNNEST", "Query Transformation")]
            public bool UNNEST
            {
                get { return hintFlag63; }
                set { SetProperty(ref hintFlag63, value, ResourceStringReader.ReadString(8681)); }
            }

            /// <summary>
            /// Disables subquery unnesting.
            /// </summary>
            [RegistryAttribute("NO_UNNEST", null, true)]
            [OracleHintAttribute("NO_UNNEST", "Query Transformation")]
            public bool NO_UNNEST
            {
                get { return hintFlag64; }
                set { SetProperty(ref hintFlag64, value, ResourceStringReader.ReadString(8694)); }
            }

            /// <summary>
            /// Enables star transformation and allows the optimizer to consider star transformation.
            /// </summary>
            [RegistryAttribute("STAR_TRANSFORMATION", null, true)]
            [OracleHintAttribute("STAR_TRANSFORMATION", "Query Transformation")]
            public bool STAR_TRANSFORMATION
            {
                get { return hintFlag65; }
                set { SetProperty(ref hintFlag65, value, ResourceStringReader.ReadString(8713)); }
            }

            /// <summary>
            /// Disables star transformation.
            /// </summary>
            [RegistryAttribute("NO_STAR_TRANSFORMATION", null, true)]
            [OracleHintAttribute("NO_STAR_TRANSFORMATION", "Query Transformation")]
            public bool NO_STAR_TRANSFORMATION
            {
                get { return hintFlag66; }
                set { SetProperty(ref hintFlag66, value, ResourceStringReader.ReadString(8752)); }
            }

            /// <summary>
            /// Evaluates subqueries early.
            /// </summary>
            [RegistryAttribute("PRECOMPUTE_SUBQUERY", null, true)]
            [OracleHintAttribute("PRECOMPUTE_SUBQUERY", "Query Transformation")]
            public bool PRECOMPUTE_SUBQUERY
            {
                get { return hintFlag67; }
                set { SetProperty(ref hintFlag67, value, ResourceStringReader.ReadString(8797)); }
            }

            /// <summary>
            /// Merges complex views.
            /// </summary>
            [RegistryAttribute("MERGE", null, true)]
            [OracleHintAttribute("MERGE", "Query Transformation")]
            public bool MERGE
            {
                get { return hintFlag68; }
                set { SetProperty(ref hintFlag68, value, ResourceStringReader.ReadString(8836)); }
            }

            /// <summary>
            /// Disables view merging.
            /// </summary>
            [RegistryAttribute("NO_MERGE", null, true)]
            [OracleHintAttribute("NO_MERGE", "Query Transformation")]
            public bool NO_MERGE
            {
                get { return hintFlag69; }
                set { SetProperty(ref hintFlag69, value, ResourceStringReader.ReadString(8847)); }
            }

            [RegistryAttribute("FACT", null, true)]
            [OracleHintAttribute("FACT", "Query Transformation")]
            public bool FACT
            {
                // FACT is backed by factFlag rather than a numbered field, while its counterpart
                // NO_FACT uses hintFlag71.
                get { return factFlag; }
                set { SetProperty(ref factFlag, value, ResourceStringReader.ReadString(8864)); }
            }

            [RegistryAttribute("NO_FACT", null, true)]
            [OracleHintAttribute("NO_FACT", "Query Transformation")]
            public bool NO_FACT
            {
                get { return hintFlag71; }
                set { SetProperty(ref hintFlag71, value, ResourceStringReader.ReadString(8873)); }
            }

            /// <summary>
            /// Disables query transformation.
            /// </summary>
            [RegistryAttribute("NO_QUERY_TRANSFORMATION", null, true)]
            [OracleHintAttribute("NO_QUERY_TRANSFORMATION", "Query Transformation")]
            public bool NO_QUERY_TRANSFORMATION
            {
                // Only a boolean is kept here. This property does not change any other
                // transformation flag when it is set.
                get { return hintFlag72; }
                set { SetProperty(ref hintFlag72, value, ResourceStringReader.ReadString(8888)); }
            }

            #endregion Query Rewrite and Transformation

            #region Join Order
            /// <summary>
            /// Specifies the table to be used as the start table in the driving clause which follows the order of tables.
            /// </summary>
            [RegistryAttribute("LEADING", null, true)]
            [OracleHintAttribute("LEADING", "Join Order")]
            public bool LEADING
            {
                // The Join Order group has only LEADING and ORDERED; each is a plain on/off flag
                // with no table list stored alongside it.
                get { return hintFlag73; }
                set { SetProperty(ref hintFlag73, value, ResourceStringReader.ReadString(8935)); }
            }
            /// <summary>
            /// Joins tables in the order in which they appear in the FROM clause.
            /// </summary>
            [RegistryAttribute("ORDERED", null, true)]
            [OracleHintAttribute("ORDERED", "Join Order")]
            public bool ORDERED
            {
                get { return hintFlag74; }
                set { SetProperty(ref hintFlag74, value, ResourceStringReader.ReadString(8950)); }
            }
            #endregion Join Order

            #region Join Operations

            /// <summary>
            /// Avoids Hash Join.
            /// </summary>
            [RegistryAttribute("NO_USE_HASH", null, true)]
            [OracleHintAttribute("NO_USE_HASH", "Join Operations")]
            public bool NO_USE_HASH
            {
                // Each avoid/use join pair (NO_USE_HASH and USE_HASH, and so on) is declared in
                // separate places within this region, but the pairing has no effect on behaviour
                // because every property is an independent field.
                get { return hintFlag78; }
                set { SetProperty(ref hintFlag78, value, ResourceStringReader.ReadString(9096)); }
            }

            /// <summary>
            /// Avoids Sort Merge Join.
            /// </summary>
            [RegistryAttribute("NO_USE_MERGE", null, true)]
            [OracleHintAttribute("NO_USE_MERGE", "Join Operations")]
            public bool NO_USE_MERGE
            {
                get { return hintFlag80; }
                set { SetProperty(ref hintFlag80, value, ResourceStringReader.ReadString(9136)); }
            }

            /// <summary>
            /// Avoids Nested Loop Join.
            /// </summary>
            [RegistryAttribute("NO_USE_NL", null, true)]
            [OracleHintAttribute("NO_USE_NL", "Join Operations")]
            public bool NO_USE_NL
            {
                get { return hintFlag82; }
                set { SetProperty(ref hintFlag82, value, ResourceStringReader.ReadString(9180)); }
            }

            /// <summary>
            /// Uses native full outer join.
            /// </summary>
            [RegistryAttribute("NATIVE_FULL_OUTER_JOIN", null, true)]
            [OracleHintAttribute("NATIVE_FULL_OUTER_JOIN", "Join Operations")]
            public bool NATIVE_FULL_OUTER_JOIN
            {
                get { return hintFlag76; }
                // The hint name is passed to SetProperty as a literal string rather than read
                // through ResourceStringReader as the other setters do.
                set { SetProperty(ref hintFlag76, value, "NATIVE_FULL_OUTER_JOIN"); }
            }

            /// <summary>
            /// Avoids native full outer join.
            /// </summary>
            [RegistryAttribute("NO_NATIVE_FULL_OUTER_JOIN", null, true)]
            [OracleHintAttribute("NO_NATIVE_FULL_OUTER_JOIN", "Join Operations")]
            public bool NO_NATIVE_FULL_OUTER_JOIN
            {
                get { return hintFlag77; }
                set { SetProperty(ref hintFlag77, value, ResourceStringReader.ReadString(9045)); }
            }

            /// <summary>
            /// Use Hash Join.
            /// </summary>
            [RegistryAttribute("USE_HASH", null, true)]
            [OracleHintAttribute("USE_HASH", "Join Operations")]
            public bool USE_HASH
            {
                get { return hintFlag79; }
                set { SetProperty(ref hintFlag79, value, ResourceStringReader.ReadString(9119)); }
            }

            /// <summary>
            /// Use Sort Merge Join.
            /// </summary>
            [RegistryAttribute("USE_MERGE", null, true)]
            [OracleHintAttribute("USE_MERGE", "Join Operations")]
            public bool USE_MERGE
            {
                get { return hintFlag81; }
                set { SetProperty(ref hintFlag81, value, ResourceStringReader.ReadString(9161)); }
            }

            /// <summary>
            /// Use Nested Loop Join.
            /// </summary>
            [RegistryAttribute("USE_NL", null, true)]
            [OracleHintAttribute("USE_NL", "Join Operations")]
            public bool USE_NL
            {
                get { return hintFlag83; }
                set { SetProperty(ref hintFlag83, value, ResourceStringReader.ReadString(9199)); }
            }

            /// <summary>
            /// Use Nested Loop Join.
            /// </summary>
            [RegistryAttribute("USE_NL_WITH_INDEX", null, true)]
            [OracleHintAttribute("USE_NL_WITH_INDEX", "Join Operations")]
            public bool USE_NL_WITH_INDEX
            {
                // Backed by hintFlag75, which sits numerically before the fields of the hints
                // declared above it in this region.
                get { return hintFlag75; }
                set { SetProperty(ref hintFlag75, value, ResourceStringReader.ReadString(8965)); }
            }

            #endregion Join Operations

            /// <summary>
            /// Returns the reflected PropertyInfo of every hint switch. It is the shared source for
            /// both GetOracleHintInfo callers and ApplyOracleHintValues.
            /// </summary>
            public IEnumerable<PropertyInfo> GetOracleHintsProperty()
            {
                // GetType() uses the runtime type, and GetProperties() returns only public
                // properties. The attribute must be declared on the property itself because
                // inherit is false. Properties without OracleHintAttribute, such as IsFullFilled,
                // are left out. Reflection does not promise declaration order, so callers should
                // not rely on the sequence.
                return GetType().GetProperties().Where(v => v.GetCustomAttribute<OracleHintAttribute>(false) != null);
            }
            public void GetOracleHintInfo(PropertyInfo aOracleHint, out string aOracleHintName, out string aGroupName)
            {
                // Reads the hint and group names from a property's OracleHintAttribute. Any
                // PropertyInfo returned by GetOracleHintsProperty has the attribute, so this
                // lookup succeeds for those.
                OracleHintAttribute attr = aOracleHint.GetCustomAttribute<OracleHintAttribute>(false);
                // A property without the attribute makes the method throw ArgumentNullException
                // with a resource-read message, and the out parameters are never assigned.
                if (attr == null)
                {
                    throw new ArgumentNullException(ResourceStringReader.ReadString(9212));
                }
                // Both out values come straight from the attribute. For PUSH_PRED, for example,
                // aOracleHintName is "PUSH_PRED" and aGroupName is "Query Rewrite".
                aOracleHintName = attr.HintName;
                aGroupName = attr.GroupName;
            }
            #region IBaseOption 

            /// <summary>
            /// Reports the option as complete for any combination of hint flags, including all
            /// false.
            /// </summary>
            public override bool IsFullFilled => true;

            #endregion

            #region Intelligence Levels

            /// <summary>
            /// Sets every hint property from aPair. The dictionary must contain a key for each
            /// property GetOracleHintsProperty returns. Keys that match no hint property are
            /// ignored.
            /// </summary>
            public void ApplyOracleHintValues(Dictionary<string, object> aPair)
            {
                // The reflected list is built once, before any setter runs. Properties are
                // assigned one at a time, so if a later lookup or assignment throws, the earlier
                // properties keep their new values.
                foreach (var prop in GetOracleHintsProperty().ToList())
                {
                    OracleHintOptions target = this;
                    // Single scans the entries with ordinal string equality instead of using the
                    // dictionary's own lookup, so the dictionary's comparer plays no part. If no
                    // key equals prop.Name, Single throws InvalidOperationException. For example,
                    // a dictionary without "USE_NL" fails when that property is reached.
                    object value = aPair.Single(v => v.Key == prop.Name).Value;
                    // SetValue calls the public setter, so SetProperty runs for each hint just as
                    // it does for a direct assignment. A value whose type cannot be assigned to
                    // bool, such as the string "true", makes SetValue throw ArgumentException.
                    prop.SetValue(target, value);
                }
            }

            /// <summary>
            /// 옵션에서 사용하는 레벨별 설정을 반티한다.
            /// </summary>
            public Dictionary<string, object> GetLevelHints(PredefinedLevels aLevels)
            {
                // Each predefined level maps to its own dictionary builder; LevelOne through
                // LevelFive are the only values this switch handles.
                switch (aLevels)
                {
                    case PredefinedLevels.LevelOne:
                        return GetHintFlags();
                    case PredefinedLevels.LevelTwo:
                        return GetHintConditions();
                    case PredefinedLevels.LevelThree:
                        return GetHintConditions2();
                    case PredefinedLevels.LevelFour:
                        return BuildHintConditions();
                    case PredefinedLevels.LevelFive:
                        return BuildHintConditions2();
                    default:
                        // Any other PredefinedLevels value, including an integer cast to the enum,
                        // throws ArgumentOutOfRangeException whose parameter-name argument is read
                        // from resources.
                        throw new ArgumentOutOfRangeException(ResourceStringReader.ReadString(6555));
                }
            }
            #endregion
        }
    }
}
