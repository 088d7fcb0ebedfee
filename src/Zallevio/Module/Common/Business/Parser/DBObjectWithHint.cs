using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.Common.Business;

namespace Zallevio.Module.Common.Business.Parser
{
  [Serializable]
  public class DBObjectWithHint : DBObject
  {
    public DBObjectWithHint() { }

    public DBObjectWithHint(int aId, string aOwner, string aName, string aAlias, DBObjectType aType, bool aIsInmemory, List<Partition> aPartitions)
      : base(aId, aOwner, aName, aAlias, aType, aIsInmemory, aPartitions)
    {
    }

    public new IReadOnlyCollection<DBObjectWithHint> BaseObjects => FBaseObjects.Cast<DBObjectWithHint>().ToList();

    public override void AddToBaseObjects<DBObjectWithHint>(List<DBObjectWithHint> aDBObjects)
    {
      base.AddToBaseObjects(aDBObjects);
    }

    public override void AddToBaseObjects<DBObjectWithHint>(DBObjectWithHint aDBObject)
    {
      base.AddToBaseObjects(aDBObject);
    }

    public string Hint { get; set; }

    public bool IsInmemoryChanged { get; set; }
  }
}
