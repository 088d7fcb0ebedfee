/*
 * Base for SQL workload items that carry a serial number and plan costs, and that find their
 * execution plan through a key handed to load and save delegates supplied by the caller. The key
 * defaults to the serial number as text, subclasses may override it, and it is cached on first
 * use. Equality compares keys while the hash code is the serial number.
 */
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using System;




namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [System.Serializable]
    public abstract class SQLObjectItemBase
    {
        #region Field(s)
        /// <summary>
        /// Not serialized, so after deserialization it starts empty and Key recomputes it on first
        /// access.
        /// </summary>
        [NonSerialized]
        private string mPlanFileName;
        #endregion




        #region Constructor(s)
        public SQLObjectItemBase(int aSerialNumber, PlanCosts aPlanCosts)
        {
            SerialNumber = aSerialNumber;
            PlanCosts = aPlanCosts;
        }
        #endregion




        #region Property (ies)
        private string Key
        {
            get
            {
                if(string.IsNullOrEmpty(mPlanFileName))
                    mPlanFileName = GetPlanFileName();

                return mPlanFileName;
            }
        }

        public int SerialNumber { get; }

        public PlanCosts PlanCosts { get; set; }
        #endregion




        #region Method(s)
        protected virtual string GetPlanFileName()
        {
            return SerialNumber.ToString();
        }



        public PlanViewerSource GetPlanStatistic(Func<string, PlanViewerSource> aGetPlanFromLocal = null)
        {
            // With no loader supplied, no plan is returned.
            if (aGetPlanFromLocal == null)
                return null;

            return aGetPlanFromLocal(Key);
        }



        public void SavePlanStatisticToLocal(Action<string> aSavePlanToLocal = null)
        {
            aSavePlanToLocal?.Invoke(Key);
        }



        public override int GetHashCode()
        {
            return SerialNumber;
        }



        public override bool Equals(object obj)
        {
            SQLObjectItemBase ItemBase = obj as SQLObjectItemBase;
            if (ItemBase == null)
                return false;

            return Key.Equals(ItemBase.Key);
        }
        #endregion
    }
}
