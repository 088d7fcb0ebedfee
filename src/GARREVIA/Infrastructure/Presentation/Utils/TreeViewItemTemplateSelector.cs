/*
 * Picks a tree item's template by the item's runtime type. ConnectionFileNavigation is checked
 * before NavigationNode, so it wins when an item matches both. Any other item falls back to the
 * base selector.
 */
using System.Windows;
using System.Windows.Controls;

using GARREVIA.Infrastructure.Applications.DataModels;

namespace GARREVIA.Infrastructure.Presentation.Utils
{
	public class TreeViewItemTemplateSelector : DataTemplateSelector
	{
		public DataTemplate NavigationNodeItemTemplate { get; set; }
		public DataTemplate ConnectionItemTemplate { get; set; }

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item is ConnectionFileNavigation)
			{
				return ConnectionItemTemplate;
			}

			if (item is NavigationNode)
			{
				return NavigationNodeItemTemplate;
			}

			return base.SelectTemplate(item, container);
		}
	}
}
