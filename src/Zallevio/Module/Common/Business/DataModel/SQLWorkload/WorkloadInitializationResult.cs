/*
 * Carries the two lists produced by a workload initialization: the SQL objects and the unique DB
 * segments. It holds the caller's list instances directly, so later changes to those lists show
 * through the properties.
 */
using System.Collections.Generic;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    public class WorkloadInitializationResult
    {
        readonly List<SQLObjectItem> FSQLObjects;
        readonly List<DBSegment> FUniqueDBSegments;

        public WorkloadInitializationResult(List<SQLObjectItem> aSQLObjects, List<DBSegment> aUniqueDBSegments)
        {
            FSQLObjects = aSQLObjects;
            FUniqueDBSegments = aUniqueDBSegments;
        }

        public List<SQLObjectItem> SQLObjects => FSQLObjects;
        public List<DBSegment> UniqueDBSegments => FUniqueDBSegments;
    }
}
