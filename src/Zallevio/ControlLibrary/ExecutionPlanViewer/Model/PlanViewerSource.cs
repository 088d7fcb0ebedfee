namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Zallevio.ControlLibrary.Common;
    using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Utils;
    #endregion

    /// <summary>
    /// A binding content of a PlanViewer collection.
    /// </summary>
    [Serializable]
    public class PlanViewerSource : BaseNotifyPropertyChanged, IEquatable<PlanViewerSource>
    {
        #region Field Defines

        /// <summary>
        /// The text execution plan.
        /// </summary>
        private string FTextPlan;

        /// <summary>
        /// The steps transfor by TextPlan
        /// </summary>
        private ObservableCollection<PlanStep> FSteps;
        #endregion

        #region Ctor Defines

        /// <summary>
        /// Initialize a new isntance of the <see cref="PlanViewerSource"/> class.
        /// </summary>
        /// <param name="aTextPlan">The transform source.</param>
        /// <param name="aSteps">The transform target.</param>
        public PlanViewerSource(string aTextPlan, IEnumerable<PlanStep> aSteps)
        {
            // Goes through the setter, so PropertyChanged is raised during construction for a
            // non-null text.
            this.TextPlan = aTextPlan;

            // Must run before the collection is built. The ref lets it replace the sequence, and
            // Steps is created from whatever aSteps holds afterwards.
            PlanStepUtil.UpdateStepInnerProperties(ref aSteps);

            Steps = new ObservableCollection<PlanStep>(aSteps);
        }
        #endregion

        #region Property Defines

        /// <summary>
        /// Gets or sets the execution plan in plan text.
        /// </summary>
        public string TextPlan
        {
            get { return FTextPlan; }
            private set
            {
                // String comparison is by value, so assigning equal text raises no notification.
                if (value != FTextPlan)
                {
                    FTextPlan = value;
                    NotifyPropertyChanged("TextPlan");
                }
            }
        }

        /// <summary>
        /// Gets or sets the execution plan in step framework.
        /// </summary>
        public ObservableCollection<PlanStep> Steps
        {
            get { return FSteps; }
            private set
            {
                // Collections are compared by reference. Replacing Steps with another collection
                // holding the same items still notifies.
                if (value != FSteps)
                {
                    FSteps = value;
                    NotifyPropertyChanged("Steps");
                }
            }
        }
        #endregion

        #region Method Defines
        #region Equals

        /// <summary>
        /// Indicate the source is equal to another.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>Returns TRUE is equals and FALSE otherwise.</returns>
        public bool Equals(PlanViewerSource other)
        {
            if ((object)other == null)
                return false;

            // Delegates to the overload below, so a match on either the text or the steps is
            // enough.
            return Equals(other.TextPlan, other.Steps);
        }

        /// <summary>
        /// Indicates the source is equal to another.
        /// </summary>
        /// <param name="aTxtPlan">The text execution plan.</param>
        /// <param name="aSteps">The step framework execution plan.</param>
        /// <returns>Returns TRUE is equals and FALSE otherwise.</returns>
        public bool Equals(string aTxtPlan, IEnumerable<PlanStep> aSteps)
        {
            // Matching text alone returns true without looking at the steps. Two null texts count
            // as a match.
            if (aTxtPlan == this.TextPlan)
                return true;

            if (this.AreStepsEqual(aSteps))
                return true;

            return false;
        }

        /// <summary>
        /// Indicate the source is quals to a specified target source.
        /// </summary>
        /// <param name="aSteps">The step framework execution plan.</param>
        /// <returns>Returns TRUE is equals, and FALSE otherwise</returns>
        public bool Equals(IEnumerable<PlanStep> aSteps)
        {
            return AreStepsEqual(aSteps);
        }

        /// <summary>
        /// Indicate the steps of the source are equal to the specified steps.
        /// </summary>
        /// <param name="aSteps">The step framework execution plan.</param>
        /// <returns>Returns TRUE is equals, and FALSE otherwise</returns>
        private bool AreStepsEqual(IEnumerable<PlanStep> aSteps)
        {
            // A null on either side never matches, even null against null. Two empty step lists do
            // match, because the loop never runs.
            if (Steps == null
                || aSteps == null
                || Steps.Count != aSteps.Count())
                return false;

            // aSteps is enumerated twice, once by Count() and once here, so a lazy sequence is
            // evaluated twice.
            var stepAry = aSteps.ToArray();

            for (int i = 0; i < Steps.Count; ++i)
            {
                // Steps are compared pairwise by position, so the same steps in a different order
                // are unequal.
                if (!Steps[i].Equals(stepAry[i]))
                    return false;
            }

            return true;
        }
        #endregion
        #region IsEmpty

        /// <summary>
        /// Indicate the current source is empty or not.
        /// </summary>
        /// <returns>Returns TRUE both TextPlan and Steps are empty. Returns FALSE otherwise.</returns>
        public bool IsEmpty()
        {
            // A null Steps makes this false even when TextPlan is empty. Both text and steps must
            // be empty for true.
            return string.IsNullOrEmpty(this.TextPlan)
                && (this.Steps != null && this.Steps.Count < 1);
        }
        #endregion
        #endregion
    }
}
