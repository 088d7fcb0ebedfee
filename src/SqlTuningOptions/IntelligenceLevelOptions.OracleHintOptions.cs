/*
 * Holds one boolean switch per Oracle hint for the nested OracleHintOptions settings class of
 * IntelligenceLevelOptions. Each of the 48 properties has two attributes. OracleHint gives the
 * hint text and a category label, and Registry gives a key equal to the property name, with a null
 * default and refresh set to true. Reads return a private bool field directly; these are numbered
 * hintFlag01 to hintFlag48 in declaration order. Writes pass that field by reference, the new
 * value and a string from ResourceStringReader to BaseOption.SetProperty. No setter reads or
 * changes another flag, so a hint and its NO_ form are stored independently.
 */
using System.Runtime.CompilerServices;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.SQLTuning.Business.Attributes;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : BaseOption, IIntelligenceLevelOption
    {
        /// <summary>
        /// 오라클 힌트 Setting Class
        /// </summary>
        internal partial class OracleHintOptions : BaseOption, ISQLTuningOracleHints
        {
            #region BaseOption context

            /// <summary>
            /// FIRST_ROWS 힌트 Flag
            /// </summary>
            [OracleHint("FIRST_ROWS", "Optimization")]
            [Registry("FIRST_ROWS", defaultValue: null, refresh: true)]
            public bool FIRST_ROWS
            {
                // Returns hintFlag01 as it stands in memory; the getter never consults the
                // FIRST_ROWS registry key itself, so any stored value reaches callers only after
                // it has been written into the field.
                get
                {
                    return this.hintFlag01;
                }

                set
                {
                    // Passing hintFlag01 by ref lets SetProperty write the new value into the
                    // field itself. Assigning the field directly would skip whatever BaseOption
                    // does in that call. The third argument is the string ResourceStringReader
                    // returns for id 6891.
                    SetProperty(ref this.hintFlag01, value, ResourceStringReader.ReadString(6891));
                }
            }

            /// <summary>
            /// RULE 힌트 Flag
            /// </summary>
            [OracleHint("RULE", "Optimization")]
            [Registry("RULE", defaultValue: null, refresh: true)]
            public bool RULE
            {
                get
                {
                    return this.hintFlag02;
                }

                set
                {
                    // Same pattern as FIRST_ROWS but on hintFlag02 with resource id 6912. Setting
                    // RULE does not touch FIRST_ROWS, so both Optimization flags can be true
                    // together.
                    SetProperty(ref this.hintFlag02, value, ResourceStringReader.ReadString(6912));
                }
            }

            /// <summary>
            /// AUTO_REOPTIMIZE 힌트 Flag
            /// </summary>
            [OracleHint("AUTO_REOPTIMIZE", "Optimization")]
            [Registry("AUTO_REOPTIMIZE", defaultValue: null, refresh: true)]
            public bool AUTO_REOPTIMIZE
            {
                // Reads hintFlag03, the third of the nine flags tagged with the Optimization
                // category.
                get
                {
                    return this.hintFlag03;
                }

                set
                {
                    // Writes only hintFlag03. NO_AUTO_REOPTIMIZE keeps its own field, so turning
                    // this on leaves that flag as it was.
                    SetProperty(ref this.hintFlag03, value, ResourceStringReader.ReadString(6921));
                }
            }

            /// <summary>
            /// NO_AUTO_REOPTIMIZE 힌트 Flag
            /// </summary>
            [OracleHint("NO_AUTO_REOPTIMIZE", "Optimization")]
            [Registry("NO_AUTO_REOPTIMIZE", defaultValue: null, refresh: true)]
            public bool NO_AUTO_REOPTIMIZE
            {
                get
                {
                    return this.hintFlag04;
                }

                set
                {
                    // Stores into hintFlag04 with resource id 6952. Because AUTO_REOPTIMIZE is
                    // held in hintFlag03, both flags can be true at the same time, and this class
                    // does nothing to stop it.
                    SetProperty(ref this.hintFlag04, value, ResourceStringReader.ReadString(6952));
                }
            }

            /// <summary>
            /// ADAPTIVE_PLAN 힌트 Flag
            /// </summary>
            [OracleHint("ADAPTIVE_PLAN", "Optimization")]
            [Registry("ADAPTIVE_PLAN", defaultValue: null, refresh: true)]
            public bool ADAPTIVE_PLAN
            {
                // Reads hintFlag05; like every getter here it has no side effect and does no
                // registry lookup.
                get
                {
                    return this.hintFlag05;
                }

                set
                {
                    // Updates hintFlag05 through SetProperty with the string for id 6989;
                    // NO_ADAPTIVE_PLAN is unaffected.
                    SetProperty(ref this.hintFlag05, value, ResourceStringReader.ReadString(6989));
                }
            }

            /// <summary>
            /// NO_ADAPTIVE_PLAN 힌트 Flag
            /// </summary>
            [OracleHint("NO_ADAPTIVE_PLAN", "Optimization")]
            [Registry("NO_ADAPTIVE_PLAN", defaultValue: null, refresh: true)]
            public bool NO_ADAPTIVE_PLAN
            {
                get
                {
                    return this.hintFlag06;
                }

                set
                {
                    // Writes hintFlag06 with resource id 7016. It is the independent counterpart
                    // of ADAPTIVE_PLAN, with no check between the two.
                    SetProperty(ref this.hintFlag06, value, ResourceStringReader.ReadString(7016));
                }
            }

            /// <summary>
            /// BIND_AWARE 힌트 Flag
            /// </summary>
            [OracleHint("BIND_AWARE", "Optimization")]
            [Registry("BIND_AWARE", defaultValue: null, refresh: true)]
            public bool BIND_AWARE
            {
                // Reads hintFlag07, the BIND_AWARE switch.
                get
                {
                    return this.hintFlag07;
                }

                set
                {
                    // Passes hintFlag07 by ref with the string for id 7049. This setter never
                    // reads NO_BIND_AWARE, so it does not clear it.
                    SetProperty(ref this.hintFlag07, value, ResourceStringReader.ReadString(7049));
                }
            }

            /// <summary>
            /// NO_BIND_AWARE 힌트 Flag
            /// </summary>
            [OracleHint("NO_BIND_AWARE", "Optimization")]
            [Registry("NO_BIND_AWARE", defaultValue: null, refresh: true)]
            public bool NO_BIND_AWARE
            {
                get
                {
                    return this.hintFlag08;
                }

                set
                {
                    // Writes hintFlag08 using id 7070. It is paired in name only with BIND_AWARE;
                    // the two backing fields never interact.
                    SetProperty(ref this.hintFlag08, value, ResourceStringReader.ReadString(7070));
                }
            }

            /// <summary>
            /// CURSOR_SHARING_EXACT 힌트 Flag
            /// </summary>
            [OracleHint("CURSOR_SHARING_EXACT", "Optimization")]
            [Registry("CURSOR_SHARING_EXACT", defaultValue: null, refresh: true)]
            public bool CURSOR_SHARING_EXACT
            {
                get
                {
                    // Reads hintFlag09, the last flag in the Optimization category; hintFlag10
                    // onward belong to other categories.
                    return this.hintFlag09;
                }

                set
                {
                    // Sends hintFlag09, value and the string for id 7097 to SetProperty, following
                    // the same order of arguments as every other setter.
                    SetProperty(ref this.hintFlag09, value, ResourceStringReader.ReadString(7097));
                }
            }

            /// <summary>
            /// MODEL_COMPILE_SUBQUERY 힌트 Flag
            /// </summary>
            [OracleHint("MODEL_COMPILE_SUBQUERY", "Model Clause")]
            [Registry("MODEL_COMPILE_SUBQUERY", defaultValue: null, refresh: true)]
            public bool MODEL_COMPILE_SUBQUERY
            {
                // Reads hintFlag10, the first of the seven Model Clause flags, which run from
                // hintFlag10 to hintFlag16.
                get
                {
                    return this.hintFlag10;
                }

                set
                {
                    // Updates hintFlag10 with resource id 7138, following the same SetProperty
                    // route as the Optimization flags.
                    SetProperty(ref this.hintFlag10, value, ResourceStringReader.ReadString(7138));
                }
            }

            /// <summary>
            /// MODEL_DONTVERIFY_UNIQUENESS 힌트 Flag
            /// </summary>
            [OracleHint("MODEL_DONTVERIFY_UNIQUENESS", "Model Clause")]
            [Registry("MODEL_DONTVERIFY_UNIQUENESS", defaultValue: null, refresh: true)]
            public bool MODEL_DONTVERIFY_UNIQUENESS
            {
                // Reads hintFlag11; the OracleHint category string here is "Model Clause", exactly
                // as for the other six flags in the group.
                get
                {
                    return this.hintFlag11;
                }

                set
                {
                    // Writes hintFlag11 with the string for id 7183; no other Model Clause flag is
                    // read or changed.
                    SetProperty(ref this.hintFlag11, value, ResourceStringReader.ReadString(7183));
                }
            }

            /// <summary>
            /// MODEL_DYNAMIC_SUBQUERY 힌트 Flag
            /// </summary>
            [OracleHint("MODEL_DYNAMIC_SUBQUERY", "Model Clause")]
            [Registry("MODEL_DYNAMIC_SUBQUERY", defaultValue: null, refresh: true)]
            public bool MODEL_DYNAMIC_SUBQUERY
            {
                get
                {
                    return this.hintFlag12;
                }

                set
                {
                    // Updates hintFlag12 using id 7238. Enabling this alongside
                    // MODEL_COMPILE_SUBQUERY is not prevented, because each setter touches only
                    // its own field.
                    SetProperty(ref this.hintFlag12, value, ResourceStringReader.ReadString(7238));
                }
            }

            /// <summary>
            /// MODEL_MIN_ANALYSIS 힌트 Flag
            /// </summary>
            [OracleHint("MODEL_MIN_ANALYSIS", "Model Clause")]
            [Registry("MODEL_MIN_ANALYSIS", defaultValue: null, refresh: true)]
            public bool MODEL_MIN_ANALYSIS
            {
                get
                {
                    // Reads hintFlag13, the MODEL_MIN_ANALYSIS switch.
                    return this.hintFlag13;
                }

                set
                {
                    // Writes hintFlag13 with resource id 7283; MODEL_NO_ANALYSIS, in hintFlag14,
                    // is left untouched.
                    SetProperty(ref this.hintFlag13, value, ResourceStringReader.ReadString(7283));
                }
            }

            /// <summary>
            /// MODEL_NO_ANALYSIS 힌트 Flag
            /// </summary>
            [OracleHint("MODEL_NO_ANALYSIS", "Model Clause")]
            [Registry("MODEL_NO_ANALYSIS", defaultValue: null, refresh: true)]
            public bool MODEL_NO_ANALYSIS
            {
                get
                {
                    return this.hintFlag14;
                }

                set
                {
                    // Stores into hintFlag14 with id 7320, independently of MODEL_MIN_ANALYSIS.
                    SetProperty(ref this.hintFlag14, value, ResourceStringReader.ReadString(7320));
                }
            }

            /// <summary>
            /// MODEL_PUSH_REF 힌트 Flag
            /// </summary>
            [OracleHint("MODEL_PUSH_REF", "Model Clause")]
            [Registry("MODEL_PUSH_REF", defaultValue: null, refresh: true)]
            public bool MODEL_PUSH_REF
            {
                get
                {
                    // Reads hintFlag15, the MODEL_PUSH_REF switch.
                    return this.hintFlag15;
                }

                set
                {
                    // Writes hintFlag15 with the string for id 7355; NO_MODEL_PUSH_REF is not
                    // cleared.
                    SetProperty(ref this.hintFlag15, value, ResourceStringReader.ReadString(7355));
                }
            }

            /// <summary>
            /// NO_MODEL_PUSH_REF 힌트 Flag
            /// </summary>
            [OracleHint("NO_MODEL_PUSH_REF", "Model Clause")]
            [Registry("NO_MODEL_PUSH_REF", defaultValue: null, refresh: true)]
            public bool NO_MODEL_PUSH_REF
            {
                get
                {
                    return this.hintFlag16;
                }

                set
                {
                    // Updates hintFlag16, the last Model Clause flag, with id 7384. It is held
                    // apart from MODEL_PUSH_REF, so both can be true.
                    SetProperty(ref this.hintFlag16, value, ResourceStringReader.ReadString(7384));
                }
            }

            /// <summary>
            /// COST_XML_QUERY_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("COST_XML_QUERY_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("COST_XML_QUERY_REWRITE", defaultValue: null, refresh: true)]
            public bool COST_XML_QUERY_REWRITE
            {
                get
                {
                    // Reads hintFlag17, the first of eleven flags tagged "XML and
                    // XMLINDEX_REWRITE", which span hintFlag17 to hintFlag27.
                    return this.hintFlag17;
                }

                set
                {
                    // Writes hintFlag17 with id 7419; NO_COST_XML_QUERY_REWRITE, in hintFlag20, is
                    // unaffected.
                    SetProperty(ref this.hintFlag17, value, ResourceStringReader.ReadString(7419));
                }
            }

            /// <summary>
            /// FORCE_XML_QUERY_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("FORCE_XML_QUERY_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("FORCE_XML_QUERY_REWRITE", defaultValue: null, refresh: true)]
            public bool FORCE_XML_QUERY_REWRITE
            {
                get
                {
                    return this.hintFlag18;
                }

                set
                {
                    // Stores into hintFlag18 using the string for id 7464. Nothing here relates it
                    // to NO_XML_QUERY_REWRITE in hintFlag22.
                    SetProperty(ref this.hintFlag18, value, ResourceStringReader.ReadString(7464));
                }
            }

            /// <summary>
            /// INLINE_XMLTYPE_NT 힌트 Flag
            /// </summary>
            [OracleHint("INLINE_XMLTYPE_NT", "XML and XMLINDEX_REWRITE")]
            [Registry("INLINE_XMLTYPE_NT", defaultValue: null, refresh: true)]
            public bool INLINE_XMLTYPE_NT
            {
                get
                {
                    // Reads hintFlag19, the INLINE_XMLTYPE_NT switch.
                    return this.hintFlag19;
                }

                set
                {
                    // Writes hintFlag19 with resource id 7511, using the same by-ref SetProperty
                    // call as the other setters.
                    SetProperty(ref this.hintFlag19, value, ResourceStringReader.ReadString(7511));
                }
            }

            /// <summary>
            /// NO_COST_XML_QUERY_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("NO_COST_XML_QUERY_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("NO_COST_XML_QUERY_REWRITE", defaultValue: null, refresh: true)]
            public bool NO_COST_XML_QUERY_REWRITE
            {
                get
                {
                    return this.hintFlag20;
                }

                set
                {
                    // Updates hintFlag20 with id 7546. It is the NO_ form of
                    // COST_XML_QUERY_REWRITE, but the two are stored separately.
                    SetProperty(ref this.hintFlag20, value, ResourceStringReader.ReadString(7546));
                }
            }

            /// <summary>
            /// NO_XML_DML_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("NO_XML_DML_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("NO_XML_DML_REWRITE", defaultValue: null, refresh: true)]
            public bool NO_XML_DML_REWRITE
            {
                get
                {
                    return this.hintFlag21;
                }

                set
                {
                    // Writes hintFlag21 with the string for id 7597; XML_DML_RWT_STMT in
                    // hintFlag25 is a separate flag and is not reset.
                    SetProperty(ref this.hintFlag21, value, ResourceStringReader.ReadString(7597));
                }
            }

            /// <summary>
            /// NO_XML_QUERY_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("NO_XML_QUERY_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("NO_XML_QUERY_REWRITE", defaultValue: null, refresh: true)]
            public bool NO_XML_QUERY_REWRITE
            {
                get
                {
                    return this.hintFlag22;
                }

                set
                {
                    // Stores into hintFlag22 with id 7634, independently of
                    // FORCE_XML_QUERY_REWRITE.
                    SetProperty(ref this.hintFlag22, value, ResourceStringReader.ReadString(7634));
                }
            }

            /// <summary>
            /// NO_XMLINDEX_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("NO_XMLINDEX_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("NO_XMLINDEX_REWRITE", defaultValue: null, refresh: true)]
            public bool NO_XMLINDEX_REWRITE
            {
                get
                {
                    // Reads hintFlag23, the NO_XMLINDEX_REWRITE switch.
                    return this.hintFlag23;
                }

                set
                {
                    // Writes hintFlag23 with id 7675; XMLINDEX_REWRITE, in hintFlag26, is left as
                    // it was.
                    SetProperty(ref this.hintFlag23, value, ResourceStringReader.ReadString(7675));
                }
            }

            /// <summary>
            /// NO_XMLINDEX_REWRITE_IN_SELECT 힌트 Flag
            /// </summary>
            [OracleHint("NO_XMLINDEX_REWRITE_IN_SELECT", "XML and XMLINDEX_REWRITE")]
            [Registry("NO_XMLINDEX_REWRITE_IN_SELECT", defaultValue: null, refresh: true)]
            public bool NO_XMLINDEX_REWRITE_IN_SELECT
            {
                get
                {
                    return this.hintFlag24;
                }

                set
                {
                    // Updates hintFlag24 with the string for id 7714; its positive form,
                    // XMLINDEX_REWRITE_IN_SELECT, lives in hintFlag27.
                    SetProperty(ref this.hintFlag24, value, ResourceStringReader.ReadString(7714));
                }
            }

            /// <summary>
            /// XML_DML_RWT_STMT 힌트 Flag
            /// </summary>
            [OracleHint("XML_DML_RWT_STMT", "XML and XMLINDEX_REWRITE")]
            [Registry("XML_DML_RWT_STMT", defaultValue: null, refresh: true)]
            public bool XML_DML_RWT_STMT
            {
                get
                {
                    return this.hintFlag25;
                }

                set
                {
                    // Writes hintFlag25 with resource id 7773, again touching no other field.
                    SetProperty(ref this.hintFlag25, value, ResourceStringReader.ReadString(7773));
                }
            }

            /// <summary>
            /// XMLINDEX_REWRITE 힌트 Flag
            /// </summary>
            [OracleHint("XMLINDEX_REWRITE", "XML and XMLINDEX_REWRITE")]
            [Registry("XMLINDEX_REWRITE", defaultValue: null, refresh: true)]
            public bool XMLINDEX_REWRITE
            {
                get
                {
                    // Reads hintFlag26, the XMLINDEX_REWRITE switch.
                    return this.hintFlag26;
                }

                set
                {
                    // Stores into hintFlag26 using id 7806. Setting it true does not clear
                    // NO_XMLINDEX_REWRITE.
                    SetProperty(ref this.hintFlag26, value, ResourceStringReader.ReadString(7806));
                }
            }

            /// <summary>
            /// XMLINDEX_REWRITE_IN_SELECT 힌트 Flag
            /// </summary>
            [OracleHint("XMLINDEX_REWRITE_IN_SELECT", "XML and XMLINDEX_REWRITE")]
            [Registry("XMLINDEX_REWRITE_IN_SELECT", defaultValue: null, refresh: true)]
            public bool XMLINDEX_REWRITE_IN_SELECT
            {
                get
                {
                    return this.hintFlag27;
                }

                set
                {
                    // Writes hintFlag27, the last XML category flag, with id 7839.
                    SetProperty(ref this.hintFlag27, value, ResourceStringReader.ReadString(7839));
                }
            }

            /// <summary>
            /// CLUSTER 힌트 Flag
            /// </summary>
            [OracleHint("CLUSTER", "Access Method")]
            [Registry("CLUSTER", defaultValue: null, refresh: true)]
            public bool CLUSTER
            {
                get
                {
                    // Reads hintFlag28, the first of nineteen Access Method flags, which run from
                    // hintFlag28 through hintFlag46.
                    return this.hintFlag28;
                }

                set
                {
                    // Updates hintFlag28 with the string for id 7892, using the same SetProperty
                    // call as all the other setters.
                    SetProperty(ref this.hintFlag28, value, ResourceStringReader.ReadString(7892));
                }
            }

            /// <summary>
            /// FULL 힌트 Flag
            /// </summary>
            [OracleHint("FULL", "Access Method")]
            [Registry("FULL", defaultValue: null, refresh: true)]
            public bool FULL
            {
                get
                {
                    // Reads hintFlag29, the FULL switch. It is a plain bool, so it records only on
                    // or off; no table or index name is stored with it.
                    return this.hintFlag29;
                }

                set
                {
                    // Writing true here ends in SetProperty(ref hintFlag29, true, string for id
                    // 7907); no INDEX-family flag is changed.
                    SetProperty(ref this.hintFlag29, value, ResourceStringReader.ReadString(7907));
                }
            }

            /// <summary>
            /// HASH 힌트 Flag
            /// </summary>
            [OracleHint("HASH", "Access Method")]
            [Registry("HASH", defaultValue: null, refresh: true)]
            public bool HASH
            {
                get
                {
                    return this.hintFlag30;
                }

                set
                {
                    // Writes hintFlag30 with resource id 7916, on its own like every Access Method
                    // flag.
                    SetProperty(ref this.hintFlag30, value, ResourceStringReader.ReadString(7916));
                }
            }

            /// <summary>
            /// INDEX 힌트 Flag
            /// </summary>
            [OracleHint("INDEX", "Access Method")]
            [Registry("INDEX", defaultValue: null, refresh: true)]
            public bool INDEX
            {
                get
                {
                    // Reads hintFlag31, the INDEX switch; the other INDEX variants each have their
                    // own field.
                    return this.hintFlag31;
                }

                set
                {
                    // Stores into hintFlag31 with id 7925. Setting INDEX does not clear NO_INDEX
                    // in hintFlag32, so both can be true.
                    SetProperty(ref this.hintFlag31, value, ResourceStringReader.ReadString(7925));
                }
            }

            /// <summary>
            /// NO_INDEX 힌트 Flag
            /// </summary>
            [OracleHint("NO_INDEX", "Access Method")]
            [Registry("NO_INDEX", defaultValue: null, refresh: true)]
            public bool NO_INDEX
            {
                get
                {
                    return this.hintFlag32;
                }

                set
                {
                    // Writes hintFlag32 with the string for id 7936, independently of INDEX.
                    SetProperty(ref this.hintFlag32, value, ResourceStringReader.ReadString(7936));
                }
            }

            /// <summary>
            /// INDEX_ASC 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_ASC", "Access Method")]
            [Registry("INDEX_ASC", defaultValue: null, refresh: true)]
            public bool INDEX_ASC
            {
                get
                {
                    return this.hintFlag33;
                }

                set
                {
                    // Updates hintFlag33 with id 7953; INDEX_DESC in hintFlag34 is not reset.
                    SetProperty(ref this.hintFlag33, value, ResourceStringReader.ReadString(7953));
                }
            }

            /// <summary>
            /// INDEX_DESC 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_DESC", "Access Method")]
            [Registry("INDEX_DESC", defaultValue: null, refresh: true)]
            public bool INDEX_DESC
            {
                get
                {
                    return this.hintFlag34;
                }

                set
                {
                    // Writes hintFlag34 with id 7972. Both ordering flags can be on together,
                    // because neither setter reads the other.
                    SetProperty(ref this.hintFlag34, value, ResourceStringReader.ReadString(7972));
                }
            }

            /// <summary>
            /// INDEX_COMBINE 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_COMBINE", "Access Method")]
            [Registry("INDEX_COMBINE", defaultValue: null, refresh: true)]
            public bool INDEX_COMBINE
            {
                get
                {
                    return this.hintFlag35;
                }

                set
                {
                    // Stores into hintFlag35 using the string for id 7993.
                    SetProperty(ref this.hintFlag35, value, ResourceStringReader.ReadString(7993));
                }
            }

            /// <summary>
            /// INDEX_JOIN 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_JOIN", "Access Method")]
            [Registry("INDEX_JOIN", defaultValue: null, refresh: true)]
            public bool INDEX_JOIN
            {
                get
                {
                    return this.hintFlag36;
                }

                set
                {
                    // Writes hintFlag36 with resource id 8020.
                    SetProperty(ref this.hintFlag36, value, ResourceStringReader.ReadString(8020));
                }
            }

            /// <summary>
            /// INDEX_FFS 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_FFS", "Access Method")]
            [Registry("INDEX_FFS", defaultValue: null, refresh: true)]
            public bool INDEX_FFS
            {
                get
                {
                    return this.hintFlag37;
                }

                set
                {
                    // Updates hintFlag37 with id 8041; NO_INDEX_FFS in hintFlag41 is not affected.
                    SetProperty(ref this.hintFlag37, value, ResourceStringReader.ReadString(8041));
                }
            }

            /// <summary>
            /// INDEX_SS 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_SS", "Access Method")]
            [Registry("INDEX_SS", defaultValue: null, refresh: true)]
            public bool INDEX_SS
            {
                get
                {
                    return this.hintFlag38;
                }

                set
                {
                    // Writes hintFlag38 with id 8060, separate from the ASC and DESC skip-scan
                    // variants in hintFlag39 and hintFlag40.
                    SetProperty(ref this.hintFlag38, value, ResourceStringReader.ReadString(8060));
                }
            }

            /// <summary>
            /// INDEX_SS_ASC 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_SS_ASC", "Access Method")]
            [Registry("INDEX_SS_ASC", defaultValue: null, refresh: true)]
            public bool INDEX_SS_ASC
            {
                get
                {
                    return this.hintFlag39;
                }

                set
                {
                    // Stores into hintFlag39 with the string for id 8077.
                    SetProperty(ref this.hintFlag39, value, ResourceStringReader.ReadString(8077));
                }
            }

            /// <summary>
            /// INDEX_SS_DESC 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_SS_DESC", "Access Method")]
            [Registry("INDEX_SS_DESC", defaultValue: null, refresh: true)]
            public bool INDEX_SS_DESC
            {
                get
                {
                    return this.hintFlag40;
                }

                set
                {
                    // Writes hintFlag40 with id 8102; INDEX_SS_ASC keeps its own value.
                    SetProperty(ref this.hintFlag40, value, ResourceStringReader.ReadString(8102));
                }
            }

            /// <summary>
            /// NO_INDEX_FFS 힌트 Flag
            /// </summary>
            [OracleHint("NO_INDEX_FFS", "Access Method")]
            [Registry("NO_INDEX_FFS", defaultValue: null, refresh: true)]
            public bool NO_INDEX_FFS
            {
                get
                {
                    return this.hintFlag41;
                }

                set
                {
                    // Updates hintFlag41 with id 8129, independently of INDEX_FFS.
                    SetProperty(ref this.hintFlag41, value, ResourceStringReader.ReadString(8129));
                }
            }

            /// <summary>
            /// NO_INDEX_SS 힌트 Flag
            /// </summary>
            [OracleHint("NO_INDEX_SS", "Access Method")]
            [Registry("NO_INDEX_SS", defaultValue: null, refresh: true)]
            public bool NO_INDEX_SS
            {
                get
                {
                    return this.hintFlag42;
                }

                set
                {
                    // Writes hintFlag42 with id 8154; INDEX_SS in hintFlag38 is not cleared.
                    SetProperty(ref this.hintFlag42, value, ResourceStringReader.ReadString(8154));
                }
            }

            /// <summary>
            /// INDEX_RS 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_RS", "Access Method")]
            [Registry("INDEX_RS", defaultValue: null, refresh: true)]
            public bool INDEX_RS
            {
                get
                {
                    return this.hintFlag43;
                }

                set
                {
                    // Stores into hintFlag43 using the string for id 8177; NO_INDEX_RS in
                    // hintFlag44 is left alone.
                    SetProperty(ref this.hintFlag43, value, ResourceStringReader.ReadString(8177));
                }
            }

            /// <summary>
            /// NO_INDEX_RS 힌트 Flag
            /// </summary>
            [OracleHint("NO_INDEX_RS", "Access Method")]
            [Registry("NO_INDEX_RS", defaultValue: null, refresh: true)]
            public bool NO_INDEX_RS
            {
                get
                {
                    return this.hintFlag44;
                }

                set
                {
                    // Writes hintFlag44 with id 8194, independently of INDEX_RS.
                    SetProperty(ref this.hintFlag44, value, ResourceStringReader.ReadString(8194));
                }
            }

            /// <summary>
            /// INDEX_RS_ASC 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_RS_ASC", "Access Method")]
            [Registry("INDEX_RS_ASC", defaultValue: null, refresh: true)]
            public bool INDEX_RS_ASC
            {
                get
                {
                    return this.hintFlag45;
                }

                set
                {
                    // Updates hintFlag45 with id 8217.
                    SetProperty(ref this.hintFlag45, value, ResourceStringReader.ReadString(8217));
                }
            }

            /// <summary>
            /// INDEX_RS_DESC 힌트 Flag
            /// </summary>
            [OracleHint("INDEX_RS_DESC", "Access Method")]
            [Registry("INDEX_RS_DESC", defaultValue: null, refresh: true)]
            public bool INDEX_RS_DESC
            {
                get
                {
                    // Reads hintFlag46, the last Access Method flag.
                    return this.hintFlag46;
                }

                set
                {
                    // Writes hintFlag46 with the string for id 8242; INDEX_RS_ASC is not touched.
                    SetProperty(ref this.hintFlag46, value, ResourceStringReader.ReadString(8242));
                }
            }

            /// <summary>
            /// PX_JOIN_FILTER 힌트 Flag
            /// </summary>
            [OracleHint("PX_JOIN_FILTER", "General")]
            [Registry("PX_JOIN_FILTER", defaultValue: null, refresh: true)]
            public bool PX_JOIN_FILTER
            {
                get
                {
                    // Reads hintFlag47; this flag and the next are the only two tagged with the
                    // General category.
                    return this.hintFlag47;
                }

                set
                {
                    // Writes hintFlag47 with id 8269; NO_PX_JOIN_FILTER keeps its own value.
                    SetProperty(ref this.hintFlag47, value, ResourceStringReader.ReadString(8269));
                }
            }

            /// <summary>
            /// NO_PX_JOIN_FILTER 힌트 Flag
            /// </summary>
            [OracleHint("NO_PX_JOIN_FILTER", "General")]
            [Registry("NO_PX_JOIN_FILTER", defaultValue: null, refresh: true)]
            public bool NO_PX_JOIN_FILTER
            {
                get
                {
                    return this.hintFlag48;
                }

                set
                {
                    // Stores into hintFlag48, the last flag, with id 8298. It is held apart from
                    // PX_JOIN_FILTER, so the pair is not made mutually exclusive here.
                    SetProperty(ref this.hintFlag48, value, ResourceStringReader.ReadString(8298));
                }
            }

            #endregion BaseOption context
        }
    }
}
