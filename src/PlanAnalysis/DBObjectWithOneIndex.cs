using Zallevio.Module.Common.Business.Parser;
using Zallevio.Common.Business;
using System.Collections.Generic;

namespace PlanAnalysis
{
  public class IndexedObjectGroup
  {
    private int id;

    private List<DBObjectWithIndex> dbObjects;

    public IndexedObjectGroup(int aId, IReadOnlyList<DBObjectWithIndex> aDBObjects)
    {
      ID = aId;
      DBObjects = [];
      DBObjects.AddRange(aDBObjects);
    }

    public int ID
    {
      get => id;
      private set => id = value;
    }

    public List<DBObjectWithIndex> DBObjects
    {
      get => dbObjects;
      private set => dbObjects = value;
    }

    /// <summary>
    /// The name of the query block in hints (Oracle names them SEL$1, SEL$2 … in the order of the statement).
    /// </summary>
    public string Alias => "@SEL$" + (ID + 1);

    public string DisplayLabel => string.Format(ResourceStrings.DecodeString(44035), ResourceStrings.DecodeString(44048), ID);
  }
}
