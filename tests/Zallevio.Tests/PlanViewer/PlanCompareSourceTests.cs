using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;

namespace Zallevio.Tests.PlanViewer
{
    public class PlanCompareSourceTests
    {
        static PlanViewerSource Plan(string operation)
        {
            return new PlanViewerSource(operation, new[] { new PlanStep { ID = 0, ParentID = 0, Operation = operation } });
        }

        [Fact]
        public void BothSidesShowTheItemsOfTheirKeysAndTheChosenPlanOfEach()
        {
            var original = new PlanCompareItem("Original", "Original SQL", "select * from emp", Plan("ESTIMATE 1"), Plan("ACTUAL 1"));
            var hinted = new PlanCompareItem("Alt 1", "Alternative 1", "select /*+ FULL(emp) */ * from emp", Plan("ESTIMATE 2"), null);

            var source = new PlanCompareSource(new[] { original, hinted }, "Original", "Alt 1");

            Assert.Same(original, source.LeftCompareItem);
            Assert.Same(hinted, source.RightCompareItem);
            Assert.Equal("ESTIMATE 1", source.LeftCompareItem.GetVisiblePlanSource().TextPlan);
            source.LeftCompareItem.VisiblePlanType = PlanTypes.Original;
            Assert.Equal("ACTUAL 1", source.LeftCompareItem.GetVisiblePlanSource().TextPlan);
        }
    }
}
