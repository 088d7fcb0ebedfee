/*
 * Attached properties for DevExpress grids and progress display. A GridControl carries
 * ColorBarColumnVisibleIndex. A GridColumn flagged with IsColorBarColumn reads that value from its
 * parent grid and moves there, and it moves back to its position in the grid's Columns collection
 * when the flag is cleared. ProgressExtensions only stores a current and a maximum value for
 * bindings to read.
 */
using System.Windows;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using System;

namespace Zallevio.Module.Common.Presentation.Extensions
{
    public static class GridControlExtensions
    {
        /// <summary>
        /// With the default int.MaxValue, a flagged column on a grid that never set this gets
        /// int.MaxValue as its VisibleIndex. Set it on the grid before columns are flagged, since a
        /// column reads it only when its own flag changes.
        /// </summary>
        public static readonly DependencyProperty ColorBarColumnVisibleIndexProperty = DependencyProperty.RegisterAttached("ColorBarColumnVisibleIndex",
            typeof(int), typeof(GridControlExtensions), new PropertyMetadata(int.MaxValue));

        public static int GetColorBarColumnVisibleIndex(DependencyObject obj)
        {
            return (int)obj.GetValue(ColorBarColumnVisibleIndexProperty);
        }

        public static void SetColorBarColumnVisibleIndex(DependencyObject obj, int value)
        {
            obj.SetValue(ColorBarColumnVisibleIndexProperty, value);
        }
    }

    public class GridColumnExtensions
    {
        public static readonly DependencyProperty IsColorBarColumnProperty;

        static GridColumnExtensions()
        {
            IsColorBarColumnProperty = DependencyProperty.RegisterAttached("IsColorBarColumn", typeof(bool), typeof(GridColumnExtensions),
                new PropertyMetadata(false, (d, e) =>
                {
                    var column = (GridColumn)d;
                    // The column's Parent must already be a GridControl when the flag changes, or
                    // this cast throws.
                    var gridControl = (GridControl)column.Parent;
                    var previousTag = column.Tag;

                    // The column is hidden while its VisibleIndex changes and shown again in
                    // finally, so it ends up visible even if it was hidden before or the
                    // assignment throws.
                    column.Visible = false;
                    try
                    {
                        if ((bool)e.NewValue)
                        {
                            column.VisibleIndex = (int)gridControl.GetValue(GridControlExtensions.ColorBarColumnVisibleIndexProperty);
                        }
                        else
                        {
                            // Unflagging restores the column's declaration order; for example, the
                            // third entry in Columns gets VisibleIndex 2.
                            column.VisibleIndex = gridControl.Columns.IndexOf(column);
                        }
                    }
                    finally
                    {
                        column.Visible = true;
                    }
                }));
        }

        public static bool GetIsColorBarColumn(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsColorBarColumnProperty);
        }

        public static void SetIsColorBarColumn(DependencyObject obj, bool value)
        {
            obj.SetValue(IsColorBarColumnProperty, value);
        }
    }


    public class ProgressExtensions
    {
        /// <summary>
        /// Plain value holders with defaults 0.0 and 1.0; there is no callback or coercion, so
        /// nothing keeps CurrentValue within MaxValue.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty = DependencyProperty.RegisterAttached("CurrentValue",
            typeof(double), typeof(ProgressExtensions), new PropertyMetadata(0.0));

        public static readonly DependencyProperty MaxValueProperty = DependencyProperty.RegisterAttached("MaxValue",
            typeof(double), typeof(ProgressExtensions), new PropertyMetadata(1.0));

        public static double GetCurrentValue(DependencyObject obj)
        {
            return (double)obj.GetValue(CurrentValueProperty);
        }

        public static void SetCurrentValue(DependencyObject obj, double value)
        {
            obj.SetValue(CurrentValueProperty, value);
        }


        public static double GetMaxValue(DependencyObject obj)
        {
            return (double)obj.GetValue(MaxValueProperty);
        }

        public static void SetMaxValue(DependencyObject obj, double value)
        {
            obj.SetValue(MaxValueProperty, value);
            
        }
    }
}
