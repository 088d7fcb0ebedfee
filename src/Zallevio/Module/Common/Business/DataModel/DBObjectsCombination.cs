/*
 * A list of paths whose Clone makes a new list holding the same DBObjectPath references, so the
 * paths themselves are shared, not copied.
 */
using System;
using System.Collections.Generic;

namespace Zallevio.Module.Common.Business.DataModel
{
    public class DBObjectsCombination : List<DBObjectPath>, ICloneable
    {
        public DBObjectsCombination()
        {
        }
        public object Clone()
        {
            var retValue = new DBObjectsCombination();
            retValue.AddRange(this);
            return retValue;
        }
    }
}
