using System.Collections.Generic;

namespace PlanAnalysis
{
  public class IndexedObjectGroupList : List<IndexedObjectGroup> { }
}
