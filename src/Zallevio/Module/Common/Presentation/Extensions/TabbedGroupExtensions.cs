/*
 * Adds two attached properties to DevExpress TabbedGroup controls. SelectedTabItemKey picks the
 * visible child tab whose key matches the given value. If that property is bound two-way, the
 * group also handles SelectedItemChanged. ListenItemVisibility, once set to true, waits for the
 * group's Initialized event and then selects each page newly added to VisiblePages.
 */
using System;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Docking;

namespace Zallevio.Module.Common.Presentation.Extensions
{
    /// <summary>
    /// TabbedGroup 컨트롤의 확장 속성 제공한다.
    /// </summary>
    public partial class TabbedGroupExtensions
    {
        #region Static Fields

        /// <summary>
        /// Changes go to SelectedTabItemKeyPropertyChanged. BindsTwoWayByDefault makes a binding
        /// that names no mode act as two-way.
        /// </summary>
        public static readonly DependencyProperty SelectedTabItemKeyProperty =
            DependencyProperty.RegisterAttached("SelectedTabItemKey", typeof (object),
                typeof (TabbedGroupExtensions),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    SelectedTabItemKeyPropertyChanged));

        public static readonly DependencyProperty ListenItemVisibilityProperty =
            DependencyProperty.RegisterAttached("ListenItemVisibility", typeof (bool),
                typeof (TabbedGroupExtensions),
                new PropertyMetadata(true, ListenItemVisibilityChanged));

        #endregion

        #region Constructors

        #endregion

        #region Static Methods

        #region SelectedTabItemKey

        public static object GetSelectedTabItemKey(DependencyObject obj)
        {
            return obj.GetValue(SelectedTabItemKeyProperty);
        }

        public static void SetSelectedTabItemKey(DependencyObject obj, object value)
        {
            obj.SetValue(SelectedTabItemKeyProperty, value);
        }

        /// <summary>
        /// Checks that the sender is a TabbedGroup and that every child has a key. It may attach
        /// the selection-change handler, then sets SelectedTabIndex from the new key.
        /// </summary>
        private static void SelectedTabItemKeyPropertyChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            if (sender is TabbedGroup == false)
                throw new ArgumentException("sender must be a TabbedGroup.");

            var tabControl = (TabbedGroup) sender;

            if (tabControl.Items == null)
                return;

            var items = tabControl.Items;
            // Every child must carry a non-null key; FindItemByKeyValue calls Equals on each
            // child's key.
            if (HasKeyValue(items) == false)
                throw new ArgumentException("All child items of TabbedGroup must have the SelectedTabItemKey value");

            var bindingExpression = tabControl.GetBindingExpression(SelectedTabItemKeyProperty);
            // Default is accepted along with TwoWay because this property's metadata makes a
            // Default binding behave as two-way.
            if (bindingExpression != null &&
                (bindingExpression.ParentBinding.Mode == BindingMode.TwoWay ||
                 bindingExpression.ParentBinding.Mode == BindingMode.Default)
                )
            {
                // Removing the handler before adding it keeps exactly one subscription when the
                // key changes many times.
                tabControl.SelectedItemChanged -= TabControlTargetUpdated;
                tabControl.SelectedItemChanged += TabControlTargetUpdated;
            }

            // Example: the keys are A, B, C and B is collapsed. A new key of B gives -1; a new key
            // of C gives 2.
            tabControl.SelectedTabIndex = FindItemByKeyValue(e.NewValue, items);
        }

        /// <summary>
        /// Returns the first index whose key equals keyValue and whose element is Visible. A hidden
        /// match is skipped and the search goes on, so a later visible duplicate can win. With no
        /// match the result is -1.
        /// </summary>
        private static int FindItemByKeyValue(object keyValue, System.Collections.IList items)
        {
            for (var i = 0; i < items.Count; i += 1)
            {
                var child = items[i] as FrameworkElement;
                if (child.GetValue(TabbedGroupChildrenExtensions.KeyProperty).Equals(keyValue))
                {
                    if (child.Visibility == Visibility.Visible)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Items that are not FrameworkElements throw InvalidCastException in this foreach. An
        /// empty list returns true.
        /// </summary>
        private static bool HasKeyValue(System.Collections.IList items)
        {
            foreach (FrameworkElement item in items)
            {
                if (item.GetValue(TabbedGroupChildrenExtensions.KeyProperty) == null)
                    return false;
            }
            return true;
        }

        #endregion

        #region ListenItemVisibility

        public static bool GetListenItemVisibility(DependencyObject obj)
        {
            return (bool) obj.GetValue(ListenItemVisibilityProperty);
        }

        public static void SetListenItemVisibility(DependencyObject obj, object value)
        {
            obj.SetValue(ListenItemVisibilityProperty, value);
        }

        /// <summary>
        /// Only a change to true attaches the Initialized handler. A change to false detaches
        /// nothing.
        /// </summary>
        private static void ListenItemVisibilityChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            var tabControl = (TabbedGroup) sender;
            if ((bool) e.NewValue)
            {
                tabControl.Initialized += TabbedGroup_VisiblePages_CollectionChanged;
            }
        }

        /// <summary>
        /// VisiblePages is hooked after initialization, not at the time the property changes.
        /// </summary>
        private static void TabbedGroup_VisiblePages_CollectionChanged(object sender, EventArgs e)
        {
            ((TabbedGroup) sender).VisiblePages.CollectionChanged += TabbedGroupExtensions_CollectionChanged;
        }

        private static void TabbedGroupExtensions_CollectionChanged(object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                // Only the last added page is selected. Its Parent must be a TabbedGroup;
                // otherwise the cast throws. If the page was appended as the fourth item,
                // SelectedTabIndex becomes 3.
                var page = e.NewItems[e.NewItems.Count - 1] as BaseLayoutItem;
                var tabControl =
                    (TabbedGroup) ((FrameworkElement) page).Parent;
                tabControl.SelectedTabIndex = tabControl.Items.IndexOf(page);
            }
        }

        #endregion

        #endregion
    }
}
