using System.Collections.Generic;
using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;

namespace Zallevio.Module.Common.Applications.DataModel
{
    /// <summary>
    /// The source of the plan-compare dialog built from a module's SQL items: the compare items of all of them,
    /// with the given left and right items chosen at the start.
    /// </summary>
    public abstract class BaseSQLCompareSourceModel<T>
    {
        protected BaseSQLCompareSourceModel(IEnumerable<T> aItems, T aDefaultLeftCompareItem, T aDefaultRightCompareItem)
        {
            Items = aItems;
            List<PlanCompareItem> leftItems, rightItems;
            BuildPlanCompareSources(aItems, out leftItems, out rightItems);
            var left = GetDefaultItem(leftItems, aDefaultLeftCompareItem);
            var right = GetDefaultItem(rightItems, aDefaultRightCompareItem);
            CompareSource = new PlanCompareSource(leftItems, rightItems, left.Key, right.Key);
        }

        public PlanCompareSource CompareSource { get; private set; }

        /// <summary>The SQL items compared (the compare dialog lists them).</summary>
        public IEnumerable<T> Items { get; private set; }

        protected abstract PlanCompareItem BuildCompareItem(T aSQLItem, out PlanCompareItem aRightCompareItem);

        protected abstract void BuildPlanCompareSources(IEnumerable<T> aItems, out List<PlanCompareItem> aLeftCompareItems, out List<PlanCompareItem> aRightCompareItems);

        protected abstract PlanCompareItem GetDefaultItem(List<PlanCompareItem> aAllCompareItems, T aItem);
    }
}
