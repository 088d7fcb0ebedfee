/*
 * Keeps a snapshot range selector in step with a SnapshotRangeSelectionModel data context, and
 * sets the range grid from the width of the visible window. A new data context, or a SnapshotList
 * change on it, runs SelectedRange. SelectedRange disables the range control when there are no
 * snapshots. Otherwise it takes the period selected in PeriodComboBox, copies it into
 * SelectionStart/SelectionEnd, and opens the visible range to it. Any later change to either
 * visible bound re-runs AdjustRangeControlGrid.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Charts.RangeControlClient;
using DevExpress.Xpf.Editors.RangeControl;
using System.Windows.Controls;
using System;
using System.Windows.Markup;
using System.Waf.Foundation;
using Zallevio.Module.Common.Domain.DataModel.ExtractSQL;
using DevExpress.Xpf.Editors;
using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
using System.Linq.Expressions;
using System.Windows.Threading;

namespace Zallevio.Module.Common.Presentation.UControl
{
    /// <summary>
    /// AWRSnapshotControl.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class AWRSnapshotControl : UserControl
    {
        public AWRSnapshotControl()
        {
            this.InitializeComponent();

            // Dependency property descriptors watch VisibleRangeStart and VisibleRangeEnd on this
            // control only, so a change to either bound triggers AdjustRangeControlGrid with the
            // control as sender.
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(RangeControl.VisibleRangeStartProperty, typeof(RangeControl)).AddValueChanged(this.SnapshotRange, delegate(object sender, EventArgs e) { AdjustRangeControlGrid((RangeControl)sender); });
            System.ComponentModel.DependencyPropertyDescriptor.FromProperty(RangeControl.VisibleRangeEndProperty, typeof(RangeControl)).AddValueChanged(this.SnapshotRange, delegate(object sender, EventArgs e) { AdjustRangeControlGrid((RangeControl)sender); });

            this.SnapshotRange.DataContextChanged += AWRSnapshotRangeControl_DataContextChanged;
        }

        /// <summary>
        /// Defaults to DateTime.MinValue.
        /// </summary>
        public static readonly DependencyProperty SelectionStartProperty =
            DependencyProperty.Register("SelectionStart", typeof(DateTime), typeof(AWRSnapshotControl), new PropertyMetadata(DateTime.MinValue));

        /// <summary>
        /// Registered without metadata, so its default is default(DateTime), which equals
        /// DateTime.MinValue, like SelectionStart.
        /// </summary>
        public static readonly DependencyProperty SelectionEndProperty =
            DependencyProperty.Register("SelectionEnd", typeof(DateTime), typeof(AWRSnapshotControl));

        public DateTime SelectionStart
        {
            get { return (DateTime)GetValue(SelectionStartProperty); }
            set { SetValue(SelectionStartProperty, value); }
        }

        public DateTime SelectionEnd
        {
            get { return (DateTime)GetValue(SelectionEndProperty); }
            set { SetValue(SelectionEndProperty, value); }
        }

        /// <summary>
        /// The new data context is cast straight to SnapshotRangeSelectionModel, so any other
        /// non-null type throws. A null context goes to SelectedRange(null), which disables the
        /// control.
        /// </summary>
        private void AWRSnapshotRangeControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != null)
            {
                var viewModel = (SnapshotRangeSelectionModel)e.NewValue;
                SelectedRange((SnapshotRangeSelectionModel)e.NewValue);

                // Subscribing keeps the control following later SnapshotList replacements on this
                // model.
                viewModel.PropertyChanged += Obj_PropertyChanged;
            }
            else
                SelectedRange(null);
        }


        private void Obj_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var viewModel = (SnapshotRangeSelectionModel)sender;
            // Only a change to SnapshotList rebuilds the range; all other property changes are
            // ignored.
            if (e.PropertyName == ExpressionInfo<SnapshotRangeSelectionModel>.PropertyName(m => m.SnapshotList))
            {
                SelectedRange(viewModel);
            }
        }

        /// <summary>
        /// A null model or an empty SnapshotList disables the control and clears its client.
        /// Otherwise a new DateTimeChartRangeControlClient is attached and the selected period
        /// becomes the visible range.
        /// </summary>
        private void SelectedRange(SnapshotRangeSelectionModel viewModel)
        {
            if (viewModel == null || viewModel.SnapshotList.Count == 0)
            {
                // Dispatcher.Invoke runs the delegate on the UI thread and blocks the caller until
                // it finishes.
                Dispatcher.Invoke(new Action(delegate
                {
                    this.SnapshotRange.IsEnabled = false;
                    this.SnapshotRange.Client = null;
                }));

                return;
            }

            // The UI work waits until ApplicationIdle priority, and the calling thread blocks
            // until then.
            Dispatcher.Invoke(new Action(delegate
            {
                this.SnapshotRange.IsEnabled = true;
                this.SnapshotRange.Client = new DateTimeChartRangeControlClient();

                if (viewModel.SnapshotList.Count > 0)
                {
                    // If no period is selected, the method returns here with the control enabled
                    // and the new client attached, but no visible range set.
                    SnapshotListViewItem vModel = (SnapshotListViewItem)this.PeriodComboBox.SelectedItem;

                    if (vModel != null)
                    {
                        this.SelectionStart = vModel.BeginInterval;
                        this.SelectionEnd = vModel.EndInterval;
                    }
                    else
                        return;

                    ChartClient.MinRange = viewModel.FormatMinRange;

                    // The selected span is rounded to whole hours. For example, 09:00 to 21:30 is
                    // 12.5 hours, which Math.Round's default to-even rounding makes 12.
                    double cellCount = Math.Round((this.SelectionEnd - this.SelectionStart).TotalHours);

                    ChartClient.GridSpacing = cellCount;

                    // The visible range is set only when the start comes before the end.
                    if (SelectionStart >= DateTime.MinValue && SelectionEnd <= DateTime.MaxValue
                        && SelectionStart < SelectionEnd)
                    {
                        // Setting these bounds fires the value-changed handlers registered in the
                        // constructor, which run AdjustRangeControlGrid.
                        this.SnapshotRange.VisibleRangeStart = SelectionStart;
                        this.SnapshotRange.VisibleRangeEnd = SelectionEnd;
                    }

                    this.SnapshotRange.Height = 70;

                    // The period the control used is written back to the model.
                    viewModel.ISelectedItem = vModel;
                }

            }), DispatcherPriority.ApplicationIdle);
        }

        /// <summary>
        /// Picks grid alignment, spacing and label format from the width of the visible window.
        /// Nothing changes if either bound is null.
        /// </summary>
        private static void AdjustRangeControlGrid(RangeControl rangeControl)
        {
            DateTimeChartRangeControlClient client = (DateTimeChartRangeControlClient)rangeControl.Client;

            if (rangeControl.VisibleRangeEnd != null && rangeControl.VisibleRangeStart != null)
            {
                var interval = (DateTime)rangeControl.VisibleRangeEnd - (DateTime)rangeControl.VisibleRangeStart;

                // A window wider than 23 hours, for example 30 hours, gets minute alignment,
                // spacing 5 and minute labels. A 12-hour window gets hour alignment, spacing 1 and
                // labels ending in ":00".
                if (interval.TotalHours > 23)
                {
                    client.GridAlignment = DateTimeGridAlignment.Minute;
                    client.ArgumentLabelFormatString = "{0:yyyy-MM-dd HH:mm}";
                    client.GridSpacing = 5;
                }
                else
                {
                    client.GridAlignment = DateTimeGridAlignment.Hour;
                    client.ArgumentLabelFormatString = "{0:yyyy-MM-dd HH:00}";
                    client.GridSpacing = 1;
                }
            }
        }
	}
}
