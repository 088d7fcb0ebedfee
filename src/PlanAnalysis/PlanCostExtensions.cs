/*
 * Turns the plan steps of an execution plan into a cost summary and a viewer source, and picks one
 * cost figure from a summary by target. The step with ID 0 supplies all the cost values, which
 * GetCostByTarget then selects between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;

namespace PlanAnalysis
{
    public static class PlanCostExtensions
    {
        /// <summary>
        /// Only the four listed targets map to a cost field; any other MajorTarget value throws
        /// ArgumentException.
        /// </summary>
        public static double GetCostByTarget(this PlanCosts planCosts, MajorTarget majorTarget)
        {
            switch (majorTarget)
            {
                case MajorTarget.Cost:
                    return planCosts.Cost;
                case MajorTarget.CPUCost:
                    return planCosts.CPU_Cost;
                case MajorTarget.EstimatedElapsedTime:
                    return planCosts.ElapsedTime_s;
                case MajorTarget.IOCost:
                    return planCosts.IO_Cost;
                default:
                    throw new ArgumentException("PlanCosts cannot be a major target, Use OTHER!");
            }
        }

        /// <summary>
        /// A null step sequence sets both outputs to null rather than throwing, so callers must
        /// check either output.
        /// </summary>
        public static void BuildPlanSummary(string planTableType, IEnumerable<PlanStep> planSteps, out PlanCosts planCosts, out PlanViewerSource planViewerSource)
        {
            if (planSteps == null)
            {
                planCosts = null;
                planViewerSource = null;
            }
            else
            {
                // First throws InvalidOperationException when no step has ID 0. Costs come from
                // that single root step and are not summed over the other steps.
                PlanStep planStep = (from current in planSteps
                                     where current.ID == 0m
                                     select current).First<PlanStep>();
                planCosts = new PlanCosts
                {
                    Cost = Convert.ToDouble(planStep.Cost),
                    CPU_Cost = Convert.ToDouble(planStep.CPU_COST),
                    IO_Cost = Convert.ToDouble(planStep.IO_COST),
                    ElapsedTime_s = Convert.ToDouble(planStep.Time_s)
                };
                // The viewer gets the full step sequence, not only the root step.
                planViewerSource = new PlanViewerSource(planTableType, planSteps);
            }
        }
    }
}
