/*
 * Keeps a plan-compare viewer and the grids listing SQL rows on the same item, matched by key,
 * through three attached properties whose change callbacks push the new selection across. Setting
 * SelectedSQLSimulation on a PlanCompareViewer picks the left and right compare items whose Key
 * equals the row's CompareItemKey. Setting SelectedLeftCompareItem or SelectedRightCompareItem on
 * a GridControl selects the row whose CompareItemKey equals the item's Key. Each callback runs
 * only when the property's value changes. It returns without touching the target when the new
 * value is null or the collections it needs are null or empty.
 */
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Zallevio.ControlLibrary.ExecutionPlanCompareViewer;
using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Presentation.Extensions
{
    public static class ComparePlanInteractivityExtensions
    {
        public static readonly DependencyProperty SelectedSQLSimulationProperty = DependencyProperty.RegisterAttached("SelectedSQLSimulation",
            typeof(IComparePlanSQLDataModel), typeof(ComparePlanInteractivityExtensions), new PropertyMetadata(null, (d, e) =>
            {
                // The cast throws InvalidCastException if this property is attached to anything
                // other than a PlanCompareViewer.
                var gridControl = (PlanCompareViewer)d;
                var itemKey = (e.NewValue as IComparePlanSQLDataModel)?.CompareItemKey;

                // Both sides must hold at least one item; if either is null or empty, neither side
                // changes, so the viewer keeps its previous pair.
                if (itemKey == null || IsNullOrEmpty(gridControl.CompareSource?.LeftCompareItemsSource) || IsNullOrEmpty(gridControl.CompareSource?.RightCompareItemsSource))
                {
                    return;
                }

                // SingleOrDefault sets a side to null when no item has the key and throws if two
                // items share it; for example, key 7 missing on the right leaves Left on item 7
                // and Right null.
                gridControl.CompareSource.LeftCompareItem = gridControl.CompareSource.LeftCompareItemsSource.SingleOrDefault(c => c.Key.Equals(itemKey));
                gridControl.CompareSource.RightCompareItem = gridControl.CompareSource.RightCompareItemsSource.SingleOrDefault(c => c.Key.Equals(itemKey));
            }));

        public static IComparePlanSQLDataModel GetSelectedSQLSimulation(DependencyObject obj)
        {
            return (IComparePlanSQLDataModel)obj.GetValue(SelectedSQLSimulationProperty);
        }

        public static void SetSelectedSQLSimulation(DependencyObject obj, IComparePlanSQLDataModel value)
        {
            obj.SetValue(SelectedSQLSimulationProperty, value);
        }


        public static readonly DependencyProperty SelectedLeftCompareItemProperty = DependencyProperty.RegisterAttached("SelectedLeftCompareItem",
            typeof(PlanCompareItem), typeof(ComparePlanInteractivityExtensions), new PropertyMetadata(null, (d, e) =>
            {
                // Here the target must be a GridControl whose ItemsSource exposes
                // IComparePlanSQLDataModel rows, or the callback returns.
                var gridControl = (GridControl)d;
                var itemKey = e.NewValue as PlanCompareItem;

                if (!(gridControl.ItemsSource is System.Collections.Generic.IEnumerable<IComparePlanSQLDataModel>))
                {
                    return;
                }

                var itemSource = gridControl.ItemsSource as System.Collections.Generic.IEnumerable<IComparePlanSQLDataModel>;
                // Setting the compare item to null leaves the grid's current selection as it is
                // rather than clearing it.
                if (itemKey == null || IsNullOrEmpty(itemSource))
                {
                    return;
                }

                // The result is null when no row carries the item's Key, and the call throws if
                // several rows do.
                gridControl.SelectedItem = itemSource.SingleOrDefault(c => c.CompareItemKey.Equals(itemKey.Key));
            }));

        public static PlanCompareItem GetSelectedLeftCompareItem(DependencyObject obj)
        {
            return (PlanCompareItem)obj.GetValue(SelectedLeftCompareItemProperty);
        }

        public static void SetSelectedLeftCompareItem(DependencyObject obj, PlanCompareItem value)
        {
            obj.SetValue(SelectedLeftCompareItemProperty, value);
        }


        /// <summary>
        /// Same steps as the left-side property, driven by the right-hand compare item.
        /// </summary>
        public static readonly DependencyProperty SelectedRightCompareItemProperty = DependencyProperty.RegisterAttached("SelectedRightCompareItem",
            typeof(PlanCompareItem), typeof(ComparePlanInteractivityExtensions), new PropertyMetadata(null, (d, e) =>
            {
                var gridControl = (GridControl)d;
                var itemKey = e.NewValue as PlanCompareItem;

                if (!(gridControl.ItemsSource is System.Collections.Generic.IEnumerable<IComparePlanSQLDataModel>))
                {
                    return;
                }

                var itemSource = gridControl.ItemsSource as System.Collections.Generic.IEnumerable<IComparePlanSQLDataModel>;
                if (itemKey == null || IsNullOrEmpty(itemSource))
                {
                    return;
                }

                gridControl.SelectedItem = itemSource.SingleOrDefault(c => c.CompareItemKey.Equals(itemKey.Key));
            }));

        public static PlanCompareItem GetSelectedRightCompareItem(DependencyObject obj)
        {
            return (PlanCompareItem)obj.GetValue(SelectedRightCompareItemProperty);
        }

        public static void SetSelectedRightCompareItem(DependencyObject obj, PlanCompareItem value)
        {
            obj.SetValue(SelectedRightCompareItemProperty, value);
        }

        /// <summary>
        /// Works on any non-generic sequence by asking its enumerator for a first element, so only
        /// that one element is read.
        /// </summary>
        private static bool IsNullOrEmpty(System.Collections.IEnumerable source)
        {
            return source == null || !source.GetEnumerator().MoveNext();
        }
    }
}
