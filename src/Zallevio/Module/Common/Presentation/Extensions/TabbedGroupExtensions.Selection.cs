using System.Windows;
using DevExpress.Xpf.Docking;

namespace Zallevio.Module.Common.Presentation.Extensions
{
    public partial class TabbedGroupExtensions
    {
        /// <summary>
        /// The tab the user selects gives its key back to a two-way bound SelectedTabItemKey.
        /// </summary>
        private static void TabControlTargetUpdated(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.Item as FrameworkElement;
            if (item != null)
            {
                ((TabbedGroup)sender).SetCurrentValue(SelectedTabItemKeyProperty, item.GetValue(TabbedGroupChildrenExtensions.KeyProperty));
            }
        }
    }
}
