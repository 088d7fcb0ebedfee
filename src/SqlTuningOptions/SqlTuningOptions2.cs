/*
 * Holds SQL tuning settings, namely the best-SQL criteria and the full-power flag, stored through
 * the BaseOption registry mechanism under a sub key of its own. It also holds a nested
 * intelligence-level option, which Save, Load, Clone, Update and ResetDefault handle after the
 * base settings. Only Load or the IntelligenceLevelOption setter provide that nested option. It
 * must exist before Save, Clone or UpdateOptionsEnable are called, while Update and ResetDefault
 * skip it when it is null.
 */
using System.Xml.Serialization;

using Zallevio.Infrastructure.Business.Options;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal class SqlTuningOptions2 : BaseOption, ISQLTuningOptions
    {

        private BestSQLCriteria mCriteria;
        private bool mEnableFullPower;
        private IntelligenceLevelOptions mIntelligenceLevelOption;

        private static readonly string SUB_XML_REGISTRY_KEY = "_SQLTuningExtended.xml";

        /// <summary>
        /// Get sub registry key to add with file name in registry structure
        /// File Name, Sub Registry Key
        /// </summary>
        protected override string SubRegistryKey
        {
            get
            {
                return SUB_XML_REGISTRY_KEY;
            }
        }


        #region ISQLTuningOptions Members
        /// <summary>
        /// Property Value about what is Best SQL. Best cost or time or estimated time.
        /// </summary>
        [RegistryAttribute("Best SQL Criteria", BestSQLCriteria.ElapsedTime, false)]
        public BestSQLCriteria Criteria
        {
            get { return mCriteria; }
            set
            {
                bool b = SetProperty(ref mCriteria, value, "Criteria");
            }
        }

        [RegistryAttribute("Enable Full Power", true, false)]
        public bool EnableFullPower
        {
            get { return mEnableFullPower; }
            set { SetProperty(ref mEnableFullPower, value, "EnableFullPower"); }
        }

        public void SaveEnableFullPower()
        {
            Save("EnableFullPower");
        }

        public IIntelligenceLevelOption IntelligenceLevelOption
        {
            get { return mIntelligenceLevelOption; }
            // The value is cast to the concrete IntelligenceLevelOptions type, so any other
            // implementation of the interface causes an InvalidCastException.
            set { SetProperty(ref mIntelligenceLevelOption, (IntelligenceLevelOptions)value, "IntelligenceLevelOption"); }
        }
        #endregion

 

        public override bool IsFullFilled
        {
            // Always reports itself as complete; no setting is checked.
            get { return true; }
        }

        public void UpdateOptionsEnable(bool isEnable)
        {
            IsEnable = isEnable;
            // Passes the enabled state on to the nested option, which must already exist.
            mIntelligenceLevelOption.SetEnabled(isEnable);
        }

        #region IBaseOption Members

        public override void Save()
        {
            base.Save();
            // The nested option is saved separately after the base settings.
            mIntelligenceLevelOption.Save();
        }

        public override void Load()
        {
            base.Load();
            // Each Load creates a fresh nested instance and replaces any earlier one before it
            // loads.
            mIntelligenceLevelOption = new IntelligenceLevelOptions();
            mIntelligenceLevelOption.Load();
        }

        #endregion

        public override object Clone()
        {
            SqlTuningOptions2 lNewOption = (SqlTuningOptions2)base.Clone();
            // The nested option is cloned and set through the setter, so the copy gets its own
            // instance.
            lNewOption.IntelligenceLevelOption = (IntelligenceLevelOptions)mIntelligenceLevelOption.Clone();
            return lNewOption;
        }

        public override void Update(IBaseOption aObj)
        {
            base.Update(aObj);
            if (mIntelligenceLevelOption != null)
                mIntelligenceLevelOption.Update((IBaseOption)(aObj as ISQLTuningOptions).IntelligenceLevelOption);
        }

        public override void ResetDefault()
        {
            base.ResetDefault();
            // When the nested option has not been created yet, only the base settings are reset.
            if (mIntelligenceLevelOption != null)
                mIntelligenceLevelOption.ResetDefault();
        }

    }
}
