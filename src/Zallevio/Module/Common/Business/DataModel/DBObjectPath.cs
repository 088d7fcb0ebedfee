/*
 * An ordered list of integers with value equality: two paths are equal when they hold the same
 * numbers in the same order, and Clone copies the numbers into a new list.
 */
using System;
using System.Collections.Generic;

namespace Zallevio.Module.Common.Business.DataModel
{
    [Serializable]
    public class DBObjectPath : List<int>, ICloneable
    {
        public DBObjectPath()
        {
        }
        public object Clone()
        {
            var retValue = new DBObjectPath();
            retValue.AddRange(this);
            return retValue;
        }
        /// <summary>
        /// Equal paths have equal counts, so this hash stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Count;
        }
        public override bool Equals(object obj)
        {
            var aObj = obj as DBObjectPath;
            if (aObj == null) return false;
            if (Count != aObj.Count) return false;
            for (var i = 0; i < Count; i += 1)
            {
                if (this[i] != aObj[i]) return false;
            }

            return true;
        }
    }
}
