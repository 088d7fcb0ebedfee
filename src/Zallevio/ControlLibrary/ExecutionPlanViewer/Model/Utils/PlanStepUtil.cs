namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Utils
{
    using System.Collections.Generic;
    using System.Linq;

    public static class PlanStepUtil
    {
        /// <summary>
        /// Gets or sets the step order. Indicate the order that from parent step to its child steps.
        /// </summary>
        private static int FStepOrder = 1;

        /// <summary>
        /// Update the children and the order of plan steps.
        /// </summary>
        /// <param name="aSteps">The plan supply steps.</param>
        public static void UpdateStepInnerProperties(ref IEnumerable<PlanStep> aSteps)
        {
            InitStepTree(ref aSteps);
            UpdateStepOrder(ref aSteps);
        }

        /// <summary>
        /// Update the order of all steps.
        /// </summary>
        /// <param name="aSteps"></param>
        private static void UpdateStepOrder(ref IEnumerable<PlanStep> aSteps)
        {
            // Declare and initialize stack collection.
            var stepStack = new Stack<PlanStep>();

            // Get root step.
            var rootStep = aSteps.SingleOrDefault(step => step.IsRoot);
            if (rootStep == null)
            {
                return;
            }

            // Init step order.
            FStepOrder = 0;

            // Update the order for each down steps that from root step.
            UpdateCurrentStepOrder(rootStep, stepStack, aSteps);
        }

        /// <summary>
        /// Update the order for current step, then call this method recursive to
        /// update its children.
        /// </summary>
        /// <param name="aCurrentStep">The current step.</param>
        /// <param name="aStepStack">The step stack collection.</param>
        /// <param name="aSteps">The plan supply steps.</param>
        private static void UpdateCurrentStepOrder(PlanStep aCurrentStep, Stack<PlanStep> aStepStack, IEnumerable<PlanStep> aSteps)
        {
            aStepStack.Push(aCurrentStep);

            if (aCurrentStep.Children != null)
            {
                foreach (var step in aCurrentStep.Children.OrderBy(s => s.Position))
                {
                    UpdateCurrentStepOrder(step, aStepStack, aSteps.Where(s => s.ParentID != aCurrentStep.ID));
                }
            }

            aCurrentStep.StepOrder= FStepOrder;
            FStepOrder += 2;

            var ignore = aStepStack.Pop();
        }

        /// <summary>
        /// Initialize steps tree.
        /// </summary>
        /// <param name="aSteps">The plan supply steps.</param>
        private static void InitStepTree(ref IEnumerable<PlanStep> aSteps)
        {
            foreach (var step in aSteps)
            {
                var children = aSteps.Where(s => s.ParentID == step.ID && s.IsRoot==false);
                step.AddChildren(children);
            }
        }
    }
}
