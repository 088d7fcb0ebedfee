/*
 * Keeps a DevExpress tree list's columns sized to their content. It refits when the control loads,
 * when its visibility or items source changes, and when the bound FitTreeListViewTrigger value
 * changes. Every event goes through BestFitColumns, which queues the fit on the dispatcher instead
 * of running it at once. A shared flag makes a burst of events queued before the dispatcher runs
 * produce only one fit.
 */
using System.Windows;
using DevExpress.Xpf.Grid;
using System.Windows.Interactivity;

namespace AntiDebug
{
    internal class FitTreeListViewBehavior : Behavior<TreeListControl>
    {
        #region Fields
        /// <summary>
        /// True while a fit is queued and not yet run. The first queued callback clears it, so
        /// later callbacks from the same burst do nothing.
        /// </summary>
        private bool _bInitTrigger = false;
        #endregion
        
        #region DependencyProperties

        /// <summary>Тригер для подгонки размера колонок в дереве</summary>
        public static readonly DependencyProperty FitTreeListViewTriggerProperty = DependencyProperty.Register("FitTreeListViewTrigger", typeof(object), typeof(FitTreeListViewBehavior), new PropertyMetadata(null));

        #endregion

        #region Methods
        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.IsVisibleChanged +=
                FParentTreeList_IsVisibleChanged;
            AssociatedObject.Loaded +=
                AssociatedObject_Loaded;
            AssociatedObject.ItemsSourceChanged +=
                AssociatedObject_ItemsSourceChanged;
            
            // The property is registered without a change callback, so a descriptor watches this
            // instance instead. Only the change matters, not the value, so any new value bound to
            // the trigger causes a refit.
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                FitTreeListViewTriggerProperty, typeof(FitTreeListViewBehavior))
                .AddValueChanged(this, OnFitTreeListViewTriggerChanged);
        }

        void AssociatedObject_ItemsSourceChanged(object sender,
            ItemsSourceChangedEventArgs e)
        {
            BestFitColumns(((TreeListControl)sender).View);
        }

        void AssociatedObject_Loaded(object sender,
            RoutedEventArgs e)
        {
            BestFitColumns(((TreeListControl)sender).View);
        }

        private void FParentTreeList_IsVisibleChanged(object sender,
            DependencyPropertyChangedEventArgs e)
        {
            BestFitColumns(((TreeListControl)sender).View);
        }

        private void OnFitTreeListViewTriggerChanged(object sender, System.EventArgs e)
        {
            // The sender here is the behavior itself, not the control, so the view is reached
            // through its AssociatedObject.
            BestFitColumns(((FitTreeListViewBehavior)sender).AssociatedObject.View);
        }

        /// <summary>
        /// Removes exactly the handlers added in OnAttached, including the descriptor subscription,
        /// so a detached behavior no longer reacts to the control or the trigger.
        /// </summary>
        protected override void OnDetaching()
        {
            base.OnDetaching();
            AssociatedObject.IsVisibleChanged -=
                FParentTreeList_IsVisibleChanged;
            AssociatedObject.Loaded -=
                AssociatedObject_Loaded;
            AssociatedObject.ItemsSourceChanged -=
                AssociatedObject_ItemsSourceChanged;
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(
                FitTreeListViewTriggerProperty, typeof(FitTreeListViewBehavior))
                .RemoveValueChanged(this, OnFitTreeListViewTriggerChanged);
        }
        #endregion
        
        #region Properties
        /// <summary>Тригер для подгонки размера колонок в дереве</summary>
        public object FitTreeListViewTrigger
        {
            get { return GetValue(FitTreeListViewTriggerProperty); }
            set { SetValue(FitTreeListViewTriggerProperty, value); }
        }
        #endregion

        #region Methods

        /// <summary>
        /// A null view is ignored. Example: if Loaded and ItemsSourceChanged both fire before
        /// rendering, two callbacks are queued and the flag is set twice. The first runs the fit
        /// and clears the flag, and the second returns early.
        /// </summary>
        private void BestFitColumns(TreeListView listViewBase)
        {
            if (listViewBase == null)
                return;

            InitTrigger();
            // The callback runs later at Render priority and uses the view captured when it was
            // queued.
            Dispatcher.BeginInvoke(new System.Action(() =>
                                                         {
                                                             if (IsInitedTrigger() == false)
                                                                 return;

                                                             // Resizing is switched on only for the fit.
                                                             // Afterwards it is always set to false, whatever its
                                                             // value was before.
                                                             listViewBase.AllowResizing = true;
                                                             listViewBase.BestFitColumns();
                                                             listViewBase.AllowResizing = false;
                                                             FinitTrigger();
                                                         }), System.Windows.Threading.DispatcherPriority.Render,
                                   null);
        }

        private void InitTrigger()
        {
            _bInitTrigger = 1 == 1;
        }

        private void FinitTrigger()
        {
            _bInitTrigger = 1 == 0;
        }

        private bool IsInitedTrigger()
        {
            return _bInitTrigger;
        }
        #endregion

    }
}
