using System.Collections.Generic;
using System.Linq;
using Zallevio.Common.Business;

namespace Zallevio.Module.Common.Business.Parser
{
  public class DBObjectWithIndex : DBObject
  {
    private List<DBObjectWithIndex> indexes;

    public DBObjectWithIndex(string aOwner, string aName, string aAlias, DBObjectType aType, IReadOnlyList<DBObjectWithIndex> aIndexes)
      : base(aOwner, aName, aType)
    {
      Alias = aAlias;
      Indexes = [];
      Indexes.AddRange(aIndexes);
    }

    public DBObjectWithIndex(string aOwner, string aName, string aAlias, DBObjectType aType)
      : base(aOwner, aName, aType)
    {
      Alias = aAlias;
      Indexes = [];
    }

    public List<DBObjectWithIndex> Indexes
    {
      get => indexes;
      private set => indexes = value;
    }

    public IReadOnlyCollection<DBObjectWithIndex> BaseObjects => FBaseObjects.Cast<DBObjectWithIndex>().ToList();

    public override void AddToBaseObjects<DBObjectWithIndex>(List<DBObjectWithIndex> aDBObjects)
    {
      base.AddToBaseObjects(aDBObjects);
    }

    public override void AddToBaseObjects<DBObjectWithIndex>(DBObjectWithIndex aDBObject)
    {
      base.AddToBaseObjects(aDBObject);
    }
  }
}
