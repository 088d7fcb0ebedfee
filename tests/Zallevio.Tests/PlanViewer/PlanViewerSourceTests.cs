using System.Linq;
using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;

namespace Zallevio.Tests.PlanViewer
{
    public class PlanViewerSourceTests
    {
        // PLAN_TABLE rows as OraclePlanHelper reads them: the root's PARENT_ID is NULL, so it keeps 0 = its ID.
        static PlanStep Row(int id, int parentId, int position, string operation, string options = null, string objectName = null)
        {
            return new PlanStep { ID = id, ParentID = parentId, Position = position, Operation = operation, Options = options, ObjectName = objectName };
        }

        [Fact]
        public void PlanTableRowsGiveTheStepTreeAndTheExecutionOrder()
        {
            var rows = new[]
            {
                Row(0, 0, 1, "SELECT STATEMENT"),
                Row(1, 0, 1, "HASH JOIN"),
                Row(2, 1, 2, "TABLE ACCESS", "FULL", "DEPT"),
                Row(3, 1, 1, "TABLE ACCESS", "FULL", "EMP"),
            };

            var source = new PlanViewerSource("plan text", rows);

            var root = source.Steps.Single(s => s.IsRoot);
            Assert.Equal(new decimal[] { 1 }, root.Children.Select(c => c.ID));
            Assert.Equal(new decimal[] { 2, 3 }, root.Children[0].Children.Select(c => c.ID));
            // children run before their parent, siblings by POSITION: EMP, DEPT, the join, the statement
            Assert.Equal(new decimal[] { 3, 2, 1, 0 }, source.Steps.OrderBy(s => s.StepOrder).Select(s => s.ID));
            Assert.True(source.Steps.Single(s => s.ID == 3).IsFullTableScanStep);
        }

        [Fact]
        public void PlansAreTheSameWhenTheirStepsAreWhateverTheirCosts()
        {
            PlanStep[] Plan(string options, string objectName, decimal cost, string owner = "SCOTT", string type = "TABLE")
            {
                return new[]
                {
                    Row(0, 0, 1, "SELECT STATEMENT"),
                    new PlanStep { ID = 1, ParentID = 0, Position = 1, Operation = "TABLE ACCESS", Options = options, ObjectOwner = owner, ObjectType = type, ObjectName = objectName, Cost = cost },
                };
            }

            var full = new PlanViewerSource("full", Plan("FULL", "EMP", 3));

            Assert.True(full.Equals(Plan("FULL", "EMP", 5)));
            Assert.False(full.Equals(Plan("BY INDEX ROWID", "EMP", 3)));
            Assert.False(full.Equals(Plan("FULL", "DEPT", 3)));
            // dictionary views of SYS count as one object
            var sysView = new PlanViewerSource("sys", Plan("FULL", "V$SESSION", 1, "SYS", "VIEW"));
            Assert.True(sysView.Equals(Plan("FULL", "V$SQL", 1, "SYS", "VIEW")));
        }
    }
}
