/*
 * Holds a statement's serial number, costs and database objects, and numbers each distinct object
 * once in the constructor. GetChangedObjectIDs uses that numbering to turn a set of changed
 * objects into numbered entries, the form SQLObjectChangedItem takes.
 */
using System.Collections.Generic;
using System.Linq;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Common.Business;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [System.Serializable]
    public class SQLObjectItem : SQLObjectItemBase
    {
        #region Field(s)
        private List<DBObjectItemWithSerialNumber> FMappingObject;
        #endregion




        #region Constructor(s)
        public SQLObjectItem(int aSerialNumber, List<DBObjectBase> aDBObjects, PlanCosts aPlanCosts) : base(aSerialNumber, aPlanCosts)
        {
            DBObjects = aDBObjects;
            FMappingObject = new List<DBObjectItemWithSerialNumber>();

            // Distinct relies on DBObjectBase equality, and numbering follows first occurrence:
            // objects A, B, A give A the number 0 and B the number 1.
            List<DBObjectBase> DBObjectsTemp = DBObjects.Distinct().ToList();

            for (int index = 0; index < DBObjectsTemp.Count; index++)
                FMappingObject.Add(new DBObjectItemWithSerialNumber(index, DBObjectsTemp[index].UniqueIdentifierString, DBObjectsTemp[index].IsInmemory));
        }
        #endregion




        #region Property (ies)
        public List<DBObjectBase> DBObjects { get; }
        #endregion




        #region Method(s)
        public List<DBObjectItemWithSerialNumber> GetChangedObjectIDs(IEnumerable<DBObjectBase> aChangedDBObjects)
        {
            List<DBObjectItemWithSerialNumber> tResults = new List<DBObjectItemWithSerialNumber>();
            foreach (var tChangedObject in aChangedDBObjects)
            {
                // Changed objects absent from DBObjects are skipped, and a changed object listed
                // twice yields two entries.
                if (DBObjects.Any(_cp => _cp.UniqueIdentifierString == tChangedObject.UniqueIdentifierString))
                {
                    // Single throws unless exactly one mapping entry carries this key.
                    var tChangedMappingObject = FMappingObject.Single(_cp => _cp.DBObjectKey == tChangedObject.UniqueIdentifierString);
                    // Adds a new entry with the stored serial number, key and in-memory flag
                    // rather than the stored entry itself.
                    tResults.Add(new DBObjectItemWithSerialNumber(tChangedMappingObject.SerialNumber, tChangedMappingObject.DBObjectKey, tChangedMappingObject.IsInmemory));
                }
            }

            return tResults;
        }
        #endregion
    }
}
