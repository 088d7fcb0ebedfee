/*
 * Builds a plan file name from a statement's serial number followed by the numbered changed
 * objects it holds, each entry marked with its in-memory flag.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [System.Serializable]
    public class SQLObjectChangedItem : SQLObjectItemBase
    {
        #region Field(s)
        /// <summary>
        /// Public and static, so any change to this separator alters every name built afterwards.
        /// </summary>
        public static char SplitSQLIDWinthObjectSetting = ';';
        #endregion




        #region Constructor(s)
        public SQLObjectChangedItem(int aSerialNumber, List<DBObjectItemWithSerialNumber> aChangedObjectsID, PlanCosts aPlanCosts) : base(aSerialNumber, aPlanCosts)
        {
            ChangedDBObjectsID = aChangedObjectsID;
        }
        #endregion




        #region Property (ies)
        public IReadOnlyList<DBObjectItemWithSerialNumber> ChangedDBObjectsID { get; }
        #endregion




        #region Method(s)
        protected override string GetPlanFileName()
        {
            // An empty object list yields the bare serial number, with no separator.
            if (!ChangedDBObjectsID.Any())
                return SerialNumber.ToString();

            // Entries are sorted by serial number and joined with commas; for serial 5 with
            // objects 2 (in memory) and 0 (not in memory), the name is 5;[0]:[0],[2]:[1].
            return SerialNumber.ToString() + SplitSQLIDWinthObjectSetting + string.Join(",", ChangedDBObjectsID.OrderBy(_cp => _cp.SerialNumber).Select(_cp => GetPlanFileName(_cp)).ToArray());
        }



        private string GetPlanFileName(DBObjectItemWithSerialNumber anObjectItem)
        {
            return string.Format(@"[{0}]:[{1}]", anObjectItem.SerialNumber, anObjectItem.IsInmemory ? 1 : 0);
        }
        #endregion
    }
}
