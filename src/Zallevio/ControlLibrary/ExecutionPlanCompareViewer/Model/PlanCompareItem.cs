/*
 * Holds one SQL statement with its estimated and actual execution plan sources for the plan
 * comparison view, and raises a change notification when a property takes a new value.
 * VisiblePlanType chooses which of the two sources GetVisiblePlanSource returns. Equals compares
 * items by key, name, SQL text and both plan sources, and leaves VisiblePlanType out.
 */
using System;


using Zallevio.ControlLibrary.Common;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;

namespace Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model
{
    public class PlanCompareItem : BaseNotifyPropertyChanged, IEquatable<PlanCompareItem>
    {
        #region Constructures

        /// <summary>
        /// The side name is stored as ItemName; VisiblePlanType is not set here, so it keeps the
        /// enum's default value.
        /// </summary>
        public PlanCompareItem(object key, string aSideName, string aSQLText, PlanViewerSource aEstimatePlanSource, PlanViewerSource aActualPlanSource)
        {
            Key = key;
            SQLText = aSQLText;
            EstimatePlanSource = aEstimatePlanSource;
            ActualPlanSource = aActualPlanSource;
            ItemName = aSideName;
        }

        #endregion Constructures

        #region Public Fields

        private object mKey;
        public object Key
        {
            get
            {
                return mKey;
            }
            set
            {
                // The property type is object, so this comparison is by reference: storing an
                // equal but separately boxed value, such as a second boxed 5, still counts as a
                // change and notifies.
                if (value != mKey)
                {
                    mKey = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }


        private string mItemName;
        public string ItemName
        {
            get
            {
                return mItemName;
            }
            set
            {
                if (value != mItemName)
                {
                    mItemName = value;
                    NotifyPropertyChanged("ItemName");
                }
            }
        }

        private string mSQLText;
        public string SQLText
        {
            get { return mSQLText; }
            set
            {
                if (value != mSQLText)
                {
                    mSQLText = value;
                    NotifyPropertyChanged("SQLText");
                }
            }
        }

        private PlanViewerSource mActualPlanSource;
        public PlanViewerSource ActualPlanSource
        {
            get { return mActualPlanSource; }
            set
            {
                // Only a non-null value equal to the current source is skipped; assigning null
                // always stores and notifies, even when the field is already null.
                if (value != null && value.Equals(mActualPlanSource))
                    return;
                mActualPlanSource = value;
                NotifyPropertyChanged("ActualPlanSource");
            }
        }

        private PlanViewerSource mEstimatePlanSource;
        public PlanViewerSource EstimatePlanSource
        {
            get { return mEstimatePlanSource; }
            set
            {
                // Same rule as ActualPlanSource: a null value is never treated as unchanged.
                if (value != null && value.Equals(mEstimatePlanSource))
                    return;
                mEstimatePlanSource = value;
                NotifyPropertyChanged("EstimatePlanSource");
            }
        }

        private PlanTypes mVisiblePlanType;
        public PlanTypes VisiblePlanType
        {
            get { return mVisiblePlanType; }
            set
            {
                if (mVisiblePlanType == value)
                    return;

                mVisiblePlanType = value;
                NotifyPropertyChanged("VisiblePlanType");
            }
        }

        #endregion Public Fields

        public PlanViewerSource GetVisiblePlanSource()
        {
            switch (VisiblePlanType)
            {
                case PlanTypes.Estimate:
                    return EstimatePlanSource;
                // Original maps to the actual plan source; there is no separate field for it.
                case PlanTypes.Original:
                    return ActualPlanSource;
                // Any other PlanTypes value throws, so VisiblePlanType must hold Estimate or
                // Original before this is called.
                default:
                    throw new Exception("not support VisiblePlanType");
            }
        }

        public bool Equals(PlanCompareItem other)
        {
            if (other == null)
                return false;

            // Key must not be null, because Equals is called on it directly; keys use their own
            // Equals, so two boxed 5s match.
            if (Key.Equals(other.Key) == false)
                return false;
            if (ItemName != other.ItemName)
                return false;
            if (SQLText != other.SQLText)
                return false;
            // Two null plan sources count as equal; a non-null source delegates to
            // PlanViewerSource.Equals, which is passed the other item's source even when that is
            // null.
            if (ActualPlanSource == null && other.ActualPlanSource != null)
                return false;
            if (ActualPlanSource != null && ActualPlanSource.Equals(other.ActualPlanSource) == false)
                return false;
            if (EstimatePlanSource == null && other.EstimatePlanSource != null)
                return false;
            if (EstimatePlanSource != null && !EstimatePlanSource.Equals(other.EstimatePlanSource))
                return false;
            return true;
        }
    }
}
