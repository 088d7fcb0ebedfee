/*
 * Skips the base grid's left-button-down handling when the press hits a column whose
 * PreventRowSelectOnMouseLeftButtonDown attached property is true.
 */
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Input;

namespace Zallevio.Common.Presentation.Control
{
    public class GridControlEx : DevExpress.Xpf.Grid.GridControl
    {
        public GridControlEx()
        {
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {

            // Requires View to be a TableView; the hit test starts from the element that first
            // received the press.
            TableViewHitInfo hit = ((TableView)View).CalcHitInfo((DependencyObject)e.OriginalSource);
            if (hit.Column != null)
            {
                if ((bool)hit.Column.GetValue(GridColumnExtenstions.PreventRowSelectOnMouseLeftButtonDownProperty))
                {
                    return;
                }
            }

            base.OnPreviewMouseLeftButtonDown(e);
        }
    }
}
