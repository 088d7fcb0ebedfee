/*
 * Picks the WPF data template for toolbar items: a ToolBarCommand gets the group template when
 * IsGroup is true, or else the plain item template. Both templates are assigned through
 * properties, and one left unset is returned as null.
 */
using System.Windows;
using System.Windows.Controls;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Infrastructure.Presentation.Utils
{
    public class ToolbarItemTemplateSelector : DataTemplateSelector
    {
        DataTemplate toolBarItemTemplate;
        DataTemplate groupToolbarItemTemplate;
        public ToolbarItemTemplateSelector()
        {
        }

        public DataTemplate ToolBarItemTemplate
        {
            get { return toolBarItemTemplate; }
            set { toolBarItemTemplate = value; }
        }

        public DataTemplate GroupToolbarItemTemplate
        {
            get { return groupToolbarItemTemplate; }
            set { groupToolbarItemTemplate = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is ToolBarCommand toolbarCommand)
            {
                if (toolbarCommand.IsGroup)
                {
                    return GroupToolbarItemTemplate;
                }
                return ToolBarItemTemplate;
            }
            // Items that are not a ToolBarCommand, including null, get the base selector's result.
            return base.SelectTemplate(item, container);
        }
    }
}
