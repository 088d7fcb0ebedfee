/*
 * Adapts SQL simulations into plan-comparison items for a compare view in which the left and right
 * sides offer the same choices. BuildPlanCompareSources turns each simulation into one item with
 * BuildCompareItem, using its key, name, script and estimated and actual plan data. GetDefaultItem
 * then looks up the preselected item for a given simulation by matching its key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;
using Zallevio.Module.Common.Applications.DataModel;
using Zallevio.SQLTuning.Domain.DataModels;

namespace SqlTuningOptions
{
    internal class SimulationCompareSource : BaseSQLCompareSourceModel<SQLSimulation>
    {
        public SimulationCompareSource(IEnumerable<SQLSimulation> aItems, SQLSimulation aDefaultLeftCompareItem, SQLSimulation aDefaultRightCompareItem)
            : base(aItems, aDefaultLeftCompareItem, aDefaultRightCompareItem) { }

        protected override PlanCompareItem BuildCompareItem(SQLSimulation aSQLItem, out PlanCompareItem aRightCompareItem)
        {
            // No separate right-side item is produced; the right list reuses the left items.
            aRightCompareItem = null;
            return new PlanCompareItem(aSQLItem.CompareItemKey, aSQLItem.Name, aSQLItem.SQLScript, aSQLItem.EstimatePlanViewData, aSQLItem.ActualPlanViewData);
        }

        protected override void BuildPlanCompareSources(IEnumerable<SQLSimulation> aSimulationList, out List<PlanCompareItem> aLeftCompareItems, out List<PlanCompareItem> aRightCompareItems)
        {
            var aLstCompareSource = new List<PlanCompareItem>();
            foreach (SQLSimulation item in aSimulationList)
            {
                PlanCompareItem aRightCompareItem;
                PlanCompareItem aLeftCompareItem = BuildCompareItem(item, out aRightCompareItem);
                aLstCompareSource.Add(aLeftCompareItem);
            }
            aLeftCompareItems = aLstCompareSource;
            // Both outputs point to one list instance, so any change to one side's list also
            // appears on the other.
            aRightCompareItems = aLstCompareSource;
        }

        protected override PlanCompareItem GetDefaultItem(List<PlanCompareItem> aAllCompareItems, SQLSimulation aItem)
        {
            // An empty list is rejected before the search, so no default can be looked up in it.
            if (CollectionHelper.IsEmpty(aAllCompareItems))
                throw new ArgumentNullException("aAllCompareItems");

            // Keys are matched with object.Equals, so two null keys count as equal;
            // SingleOrDefault throws InvalidOperationException if more than one item has the key.
            PlanCompareItem aDefaultLeftCompareItem = aAllCompareItems.SingleOrDefault(c => object.Equals(c.Key, aItem.CompareItemKey));
            if (aDefaultLeftCompareItem == null)
                throw new ArgumentException("Can not find SQL simulation for " + aItem.Name + ".");

            return aDefaultLeftCompareItem;
        }
    }
}
