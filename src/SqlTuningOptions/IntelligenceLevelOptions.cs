using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Infrastructure.Interface;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.Attributes;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions : BaseOption, IIntelligenceLevelOption
    {
        private const PredefinedLevels DefaultLevel = PredefinedLevels.LevelThree;

        private static readonly String registryKeyName = "SQLTUNING";

        protected override string SubRegistryKey
        {
            get { return registryKeyName; }
        }

        PredefinedLevels predefinedLevel = PredefinedLevels.LevelThree;
        [Registry("PredefinedLevel", PredefinedLevels.LevelThree)]
        public PredefinedLevels PredefinedLevel
        {
            get
            { return predefinedLevel; }
            set
            { SetProperty(ref predefinedLevel, value, "PredefinedLevel"); }
        }

        Boolean isUserDefine = false;
        [Registry("IsUserDefine", false)]
        public bool IsUserDefine
        {
            get
            { return isUserDefine; }
            set
            { SetProperty(ref isUserDefine, value, "IsUserDefine"); }
        }

        Int32 quota = 0;
        [Registry("SQL Tuning Quta", null, true)]
        public Int32 Quota
        {
            get
            { return quota; }
            set
            { SetProperty(ref quota, value, "Quota"); }
        }

        public Range<Int32> QuotaRange
        {
            get
            { return new Range<Int32>(0, 100); }
        }

        IntelligenceLevelOptions.OracleHintOptions hints;
        public ISQLTuningOracleHints Hints
        {
            get
            { return hints; }
            private set
            { SetProperty(ref hints, (IntelligenceLevelOptions.OracleHintOptions) value, "Hints"); }
        }

        public override bool IsFullFilled
        {
            get
            { return 0 != 0; }
        }

        public void SetEnabled(bool enabled)
        {
            IsEnable = enabled;
        }

        private void ApplyPredefinedLevel(PredefinedLevels level)
        {
            if (hints == null)
                return;

            var levelDefaults = GetLevelDefaults(level);
            ApplyQuota(levelDefaults);

            var levelHints = hints.GetLevelHints(level);
            hints.ApplyOracleHintValues(levelHints);
        }

        private void ResetQuota()
        {
            if (hints == null)
                return;

            var levelDefaults = GetLevelDefaults(PredefinedLevels.LevelThree);
            ApplyQuota(levelDefaults);
        }

        private Dictionary<String, Object> GetLevelDefaults(PredefinedLevels level)
        {
            var defaults = new Dictionary<String, Object>();
            switch (level)
            {
                case PredefinedLevels.LevelOne:
                    {
                        return CreateAutoDefaults();
                    }
                case PredefinedLevels.LevelTwo:
                    {
                        return CreateLowDefaults();
                    }
                case PredefinedLevels.LevelThree:
                    {
                        return CreateMediumDefaults();
                    }
                case PredefinedLevels.LevelFour:
                    {
                        return CreateHighDefaults();
                    }
                case PredefinedLevels.LevelFive:
                    {
                        return CreateMaxDefaults();
                    }
                default:
                    {
                        throw new ArgumentOutOfRangeException("predefinedLevels");
                    }
            }
        }

        private void ApplyQuota(Dictionary<String, Object> values)
        {
            Quota = (Int32)values.Single(pair =>
                String.Equals(pair.Key, ExpressionHelper.PropertyName<int>(() => Quota), StringComparison.Ordinal)).Value;
        }

        private Dictionary<String, Object> CreateAutoDefaults()
        {
            var defaults = new Dictionary<String, Object>();
            defaults.Add((ExpressionHelper.PropertyName<int>(() => Quota)), 1);

            return defaults;
        }

        private Dictionary<String, Object> CreateLowDefaults()
        {
            var defaults = new Dictionary<String, Object>();
            defaults.Add((ExpressionHelper.PropertyName<int>(() => Quota)), 3);

            return defaults;
        }

        private Dictionary<String, Object> CreateMediumDefaults()
        {
            var defaults = new Dictionary<String, Object>();
            defaults.Add((ExpressionHelper.PropertyName<int>(() => Quota)), 5);

            return defaults;
        }

        private Dictionary<String, Object> CreateHighDefaults()
        {
            var defaults = new Dictionary<String, Object>();
            defaults.Add((ExpressionHelper.PropertyName<int>(() => Quota)), 5);

            return defaults;
        }

        private Dictionary<String, Object> CreateMaxDefaults()
        {
            var defaults = new Dictionary<String, Object>();
            defaults.Add((ExpressionHelper.PropertyName<int>(() => Quota)), 5);

            return defaults;
        }

        protected override Dictionary<String, Object> GetDynamicDefaultVaules()
        {
            return GetLevelDefaults(PredefinedLevels.LevelTwo);
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            if (e.PropertyName == ExpressionHelper.PropertyName<PredefinedLevels>(() => PredefinedLevel))

            {
                if (IsUserDefine)
                {
                    return;
                }
                ApplyPredefinedLevel(PredefinedLevel);
            }
            else if (e.PropertyName == ExpressionHelper.PropertyName<bool>(() => IsUserDefine))

            {

                if (!IsUserDefine)
                {
                    ApplyPredefinedLevel(PredefinedLevel);
                }
            }
        }

        public override void Save()
        {
            base.Save();
            hints.Save();
        }

        public override void Load()
        {
            base.Load();
            hints = new IntelligenceLevelOptions.OracleHintOptions();
            hints.Load();

            if (!IsUserDefine)
            {
                ApplyPredefinedLevel(PredefinedLevel);
            }
        }

        public override object Clone()
        {
            IntelligenceLevelOptions tgt = (IntelligenceLevelOptions)base.Clone();
            tgt.Hints = (IntelligenceLevelOptions.OracleHintOptions)hints.Clone();

            return tgt;
        }

        public override void Update(IBaseOption aObj)
        {
            base.Update(aObj);
            var currentHints = hints;
            if (currentHints == null)
            {
                return;
            }

            currentHints.Update((IBaseOption)(aObj as IIntelligenceLevelOption).Hints);
        }

        internal partial class OracleHintOptions : BaseOption, ISQLTuningOracleHints
        {
            #region Подзаголовок для ключа реестра.

            private static readonly String registryKeyName = "Optimization\\";

            protected override string SubRegistryKey
            {
                get { return registryKeyName; }
            }
            #endregion

            bool appendEnabled = false;
            [Registry("APPEND", null, true), OracleHint("APPEND", "Miscellaneous")]
            public bool APPEND
            {
                get
                { return appendEnabled; }
                set
                { SetProperty(ref appendEnabled, value, "APPEND"); }
            }

            Boolean appendValuesEnabled = false;
            [Registry("APPEND_VALUES", null, true), OracleHint("APPEND_VALUES", "Miscellaneous")]
            public Boolean APPEND_VALUES
            {
                get
                { return appendValuesEnabled; }
                set
                { SetProperty(ref appendValuesEnabled, value, "APPEND_VALUES"); }
            }

            bool clusteringEnabled = false;
            [Registry("CLUSTERING", null, true), OracleHint("CLUSTERING", "Miscellaneous")]
            public bool CLUSTERING
            {
                get
                { return clusteringEnabled; }
                set
                { SetProperty(ref clusteringEnabled, value, "CLUSTERING"); }
            }


            bool noAppendEnabled = false;
            [Registry("NO_APPEND", null, true), OracleHint("NO_APPEND", "Miscellaneous")]
            public bool NO_APPEND
            {
                get
                { return noAppendEnabled; }
                set
                { SetProperty(ref noAppendEnabled, value, "NO_APPEND"); }
            }

            bool noClusteringEnabled = false;
            [Registry("NO_CLUSTERING", null, true), OracleHint("NO_CLUSTERING", "Miscellaneous")]
            public bool NO_CLUSTERING
            {
                get
                { return noClusteringEnabled; }
                set
                { SetProperty(ref noClusteringEnabled, value, "NO_CLUSTERING"); }
            }

            bool pushJoinPredEnabled = false;
            [Registry("PUSH_JOIN_PRED", null, true), OracleHint("PUSH_JOIN_PRED", "Miscellaneous")]
            public bool PUSH_JOIN_PRED
            {
                get
                { return pushJoinPredEnabled; }
                set
                { SetProperty(ref pushJoinPredEnabled, value, "PUSH_JOIN_PRED"); }
            }

            bool allRowsEnabled = false;
            [Registry("ALL_ROWS", null, true), OracleHint("ALL_ROWS", "Optimization")]
            public bool ALL_ROWS
            {
                get
                { return allRowsEnabled; }
                set
                { SetProperty(ref allRowsEnabled, value, "ALL_ROWS"); }
            }


            bool cpuCostingEnabled = false;
            [Registry("CPU_COSTING", null, true), OracleHint("CPU_COSTING", "Optimization")]
            public bool CPU_COSTING
            {
                get
                { return cpuCostingEnabled; }
                set
                { SetProperty(ref cpuCostingEnabled, value, "CPU_COSTING"); }
            }

            bool noCpuCostingEnabled = false;
            [Registry("NO_CPU_COSTING", null, true), OracleHint("NO_CPU_COSTING", "Optimization")]
            public bool NO_CPU_COSTING
            {
                get
                { return noCpuCostingEnabled; }
                set
                { SetProperty(ref noCpuCostingEnabled, value, "NO_CPU_COSTING"); }
            }

            bool chooseEnabled = false;
            [Registry("CHOOSE", null, true), OracleHint("CHOOSE", "Optimization")]
            public bool CHOOSE
            {
                get
                { return chooseEnabled; }
                set
                { SetProperty(ref chooseEnabled, value, "CHOOSE"); }
            }

            bool hintFlag01;
            bool hintFlag02;
            bool hintFlag03;
            bool hintFlag04;
            bool hintFlag05;
            bool hintFlag06;
            bool hintFlag07;
            bool hintFlag08;
            bool hintFlag09;
            bool hintFlag10;
            bool hintFlag11;
            bool hintFlag12;
            bool hintFlag13;
            bool hintFlag14;
            bool hintFlag15;
            bool hintFlag16;
            bool hintFlag17;
            bool hintFlag18;
            bool hintFlag19;
            bool hintFlag20;
            bool hintFlag21;
            bool hintFlag22;
            bool hintFlag23;
            bool hintFlag24;
            bool hintFlag25;
            bool hintFlag26;
            bool hintFlag27;
            bool hintFlag28;
            bool hintFlag29;
            bool hintFlag30;
            bool hintFlag31;
            bool hintFlag32;
            bool hintFlag33;
            bool hintFlag34;
            bool hintFlag35;
            bool hintFlag36;
            bool hintFlag37;
            bool hintFlag38;
            bool hintFlag39;
            bool hintFlag40;
            bool hintFlag41;
            bool hintFlag42;
            bool hintFlag43;
            bool hintFlag44;
            bool hintFlag45;
            bool hintFlag46;
            bool hintFlag47;
            bool hintFlag48;
            bool hintFlag49;
            bool hintFlag50;
            bool hintFlag51;
            bool hintFlag52;
            bool enableParallelDmlFlag;
            bool disableParallelDmlFlag;
            bool hintFlag55;
            bool hintFlag56;
            bool hintFlag57;
            bool hintFlag58;
            bool hintFlag59;
            bool hintFlag60;
            bool hintFlag61;
            bool hintFlag62;
            bool hintFlag63;
            bool hintFlag64;
            bool hintFlag65;
            bool hintFlag66;
            bool hintFlag67;
            bool hintFlag68;
            bool hintFlag69;
            bool factFlag;
            bool hintFlag71;
            bool hintFlag72;
            bool hintFlag73;
            bool hintFlag74;
            bool hintFlag75;
            bool hintFlag76;
            bool hintFlag77;
            bool hintFlag78;
            bool hintFlag79;
            bool hintFlag80;
            bool hintFlag81;
            bool hintFlag82;
            bool hintFlag83;

            Dictionary<String, Object> allLevelHints;
            Dictionary<String, Object> lowLevelHints;
            Dictionary<String, Object> mediumLevelHints;
            Dictionary<String, Object> highLevelHints;
            Dictionary<String, Object> maxLevelHints;
        }
    }
}
