namespace BuildSupport
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;

    using DevExpress.Xpf.Docking;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.LayoutControl;

    using Zallevio.ControlLibrary.ExecutionPlanCompareViewer;
    using Zallevio.ControlLibrary.ExecutionPlanCompareViewer.Model;
    using Zallevio.SQLTuning.Domain.DataModels;
    using Zallevio.SQLTuning.Presentation.Properties;

    using Licensing;

    /// <summary>
    /// The selection attached properties.
    /// </summary>
    internal static class SelectionAttachedProperties
    {
        /// <summary>
        /// The selected sql simulation property.
        /// </summary>
        public static readonly DependencyProperty SelectedSQLSimulationProperty =
            DependencyProperty.RegisterAttached(
                "SelectedSQLSimulation",
                typeof(SQLSimulation),
                typeof(SelectionAttachedProperties),
                new PropertyMetadata(
                    default(SQLSimulation),
                    new PropertyChangedCallback(SelectionAttachedProperties.OnSelectedSQLSimulationChanged)));

        /// <summary>
        /// The selected compare item property.
        /// </summary>
        public static readonly DependencyProperty SelectedCompareItemProperty =
            DependencyProperty.RegisterAttached(
                "SelectedCompareItem",
                typeof(PlanCompareItem),
                typeof(SelectionAttachedProperties),
                new PropertyMetadata(
                    default(PlanCompareItem),
                    new PropertyChangedCallback(SelectionAttachedProperties.OnSelectedCompareItemPropertyChanged)));

        /// <summary>
        /// The get selected sql simulation.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="SQLSimulation"/>.
        /// </returns>
        public static SQLSimulation GetSelectedSQLSimulation(DependencyObject obj)
        {
            return (SQLSimulation)obj.GetValue(SelectionAttachedProperties.SelectedSQLSimulationProperty);
        }

        /// <summary>
        /// The set selected sql simulation.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void SetSelectedSQLSimulation(DependencyObject obj, SQLSimulation value)
        {
            obj.SetValue(SelectionAttachedProperties.SelectedSQLSimulationProperty, value);
        }

        /// <summary>
        /// The on selected sql simulation changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnSelectedSQLSimulationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PlanCompareViewer control = (PlanCompareViewer)d;

            string newValue = null;

            if (e.NewValue is SQLSimulation)
            {
                newValue = ((SQLSimulation)e.NewValue).Name;

                if (newValue == null
                    || (control.CompareSource?.LeftCompareItemsSource).IsNullOrEmpty()
                    || (control.CompareSource?.RightCompareItemsSource).IsNullOrEmpty())
                {
                    return;
                }

                control.CompareSource.RightCompareItem = control.CompareSource.RightCompareItemsSource.SingleOrDefault(
                    item => item.Key.Equals(newValue));
            }
        }

        /// <summary>
        /// The get selected compare item.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <returns>
        /// The <see cref="PlanCompareItem"/>.
        /// </returns>
        public static PlanCompareItem GetSelectedCompareItem(DependencyObject obj)
        {
            return (PlanCompareItem)obj.GetValue(SelectionAttachedProperties.SelectedCompareItemProperty);
        }

        /// <summary>
        /// The set selected compare item.
        /// </summary>
        /// <param name="obj">
        /// The obj.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        public static void SetSelectedCompareItem(DependencyObject obj, PlanCompareItem value)
        {
            obj.SetValue(SelectionAttachedProperties.SelectedCompareItemProperty, value);
        }

        /// <summary>
        /// The on selected compare item property changed.
        /// </summary>
        /// <param name="d">
        /// The d.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private static void OnSelectedCompareItemPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            GridControl gridControl = (GridControl)d;

            PlanCompareItem newValue = e.NewValue as PlanCompareItem;

            if (gridControl.ItemsSource is IEnumerable<SQLSimulation>)
            {
                var itemsSource = gridControl.ItemsSource as IEnumerable<SQLSimulation>;
                if (newValue == null || itemsSource.IsNullOrEmpty() == true)
                {
                    return;
                }
                gridControl.SelectedItem = itemsSource.SingleOrDefault(sql => newValue.Key.Equals(sql.Name));
            }
        }
    }
}
