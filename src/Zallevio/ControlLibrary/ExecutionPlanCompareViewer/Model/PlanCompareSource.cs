/*
 * Holds the item lists and current selections for the left and right sides of a plan comparison.
 * The constructors copy the given items into a separate ObservableCollection per side and then
 * pick each side's starting selection by key. The single-list constructor passes the same sequence
 * to both sides, so both sides get copies of one list. Changing a selection detaches sub-property
 * handling from the old item before the swap and attaches it to the new item afterwards, with the
 * selection's change notification in between.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.ControlLibrary.Common;
using System.Collections.ObjectModel;
using App.Runtime;

namespace Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model
{
    [AssemblyInfo("2015.10.05 KDH 단일 ComboItems만 사용하여 좌우 플랜을 표시하던 기존 기능을 Left, Right로 분리해도 동작하도록 수정함.")]
    public class PlanCompareSource : BaseNotifyPropertyChanged
    {
        #region Constructures

        /// <summary>
        /// 좌측과 우측 실행계획을 별도로 보여줄 때 사용
        /// </summary>
        public PlanCompareSource(IEnumerable<PlanCompareItem> aLeftCompareItems, IEnumerable<PlanCompareItem> aRightCompareItems, object aLeftKey, object aRightKey)
        {
            // A null sequence leaves that side's collection null, and then no selection is looked
            // up for that side.
            if (aLeftCompareItems != null)
                LeftCompareItemsSource = new ObservableCollection<PlanCompareItem>(aLeftCompareItems);
            if (aRightCompareItems != null)
                RightCompareItemsSource = new ObservableCollection<PlanCompareItem>(aRightCompareItems);

            // SingleOrDefault yields null when no key matches and throws when two items share the
            // key; each item's Key must be non-null because Equals is called on it.
            if (LeftCompareItemsSource != null)
                LeftCompareItem = LeftCompareItemsSource.SingleOrDefault(c => c.Key.Equals(aLeftKey) == true);
            if (RightCompareItemsSource != null)
                RightCompareItem = RightCompareItemsSource.SingleOrDefault(c => c.Key.Equals(aRightKey) == true);
        }

        /// <summary>
        /// 하나의 컨트롤 ComboBox로 좌우 실행계획을 표시할 때 사용
        /// </summary>
        public PlanCompareSource(IEnumerable<PlanCompareItem> aCompareItems, object aLeftKey, object aRightKey)
            : this(aCompareItems, aCompareItems, aLeftKey, aRightKey)
        {
        }

        #endregion Constructures

        #region Public Fields

        private ObservableCollection<PlanCompareItem> mLeftCompareItemsSource;
        public ObservableCollection<PlanCompareItem> LeftCompareItemsSource
        {
            get { return mLeftCompareItemsSource; }
            // Replacing the whole collection always notifies, with no equality check, and leaves
            // the current selection unchanged.
            set
            {
                mLeftCompareItemsSource = value;
                NotifyPropertyChanged("LeftCompareItemsSource");
            }
        }

        private ObservableCollection<PlanCompareItem> mRightCompareItemsSource;
        public ObservableCollection<PlanCompareItem> RightCompareItemsSource
        {
            get { return mRightCompareItemsSource; }
            set
            {
                mRightCompareItemsSource = value;
                NotifyPropertyChanged("RightCompareItemsSource");
            }
        }

        private PlanCompareItem mLeftCompareItem;
        public PlanCompareItem LeftCompareItem
        {
            get { return mLeftCompareItem; }
            set
            {
                // Uses PlanCompareItem.Equals, so a different instance with the same key, name,
                // SQL and plan sources is ignored and the old instance stays selected.
                if ((value == null && mLeftCompareItem == null) || (value != null && value.Equals(mLeftCompareItem)))
                    return;

                // Detaching has to happen before the field is overwritten, because after that the
                // old item is no longer reachable from here.
                DettachSubPropertyChanged(mLeftCompareItem);
                mLeftCompareItem = value;
                NotifyPropertyChanged("LeftCompareItem");
                AttachSubPropertyChanged(mLeftCompareItem);
            }
        }

        private PlanCompareItem mRightCompareItem;
        public PlanCompareItem RightCompareItem
        {
            get { return mRightCompareItem; }
            set
            {
                // Same skip rule as LeftCompareItem: going from null to null, or to a value-equal
                // item, changes nothing.
                if ((value == null && mRightCompareItem == null) || (value != null && value.Equals(mRightCompareItem)))
                    return;

                DettachSubPropertyChanged(mRightCompareItem);
                mRightCompareItem = value;
                NotifyPropertyChanged("RightCompareItem");
                AttachSubPropertyChanged(mRightCompareItem);
            }
        }

        #endregion Public Fields
    }
}
