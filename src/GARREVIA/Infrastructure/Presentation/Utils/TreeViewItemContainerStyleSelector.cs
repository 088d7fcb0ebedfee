/*
 * Chooses a TreeView item container Style from the runtime type of the bound data item.
 * ConnectionFileNavigation items get ConnectionItemTemplate, NavigationNode items get
 * NavigationNodeItemTemplate, and any other item gets the StyleSelector base result.
 */
namespace GARREVIA.Infrastructure.Presentation.Utils
{
    using System.Windows;
    using System.Windows.Controls;
    using GARREVIA.Infrastructure.Applications.DataModels;

    public class TreeViewItemContainerStyleSelector : StyleSelector
    {
        private Style _navigationNodeItemTemplate;
        private Style _connectionItemTemplate;

        public Style NavigationNodeItemTemplate
        {
            get
            {
                return _navigationNodeItemTemplate;
            }
            set
            {
                this._navigationNodeItemTemplate = value;
            }
        }

        public Style ConnectionItemTemplate
        {
            get
            {
                return _connectionItemTemplate;
            }
            set
            {
                this._connectionItemTemplate = value;
            }
        }


        /// <summary>
        /// ConnectionFileNavigation is tested first, so an item matching both types gets the
        /// connection style. A property that was never set returns null, which means no style is
        /// applied.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is ConnectionFileNavigation)
            {
                return ConnectionItemTemplate;
            }
            else if (item is NavigationNode)
            {
                return NavigationNodeItemTemplate;
            }

            // Reached for null items and all other types.
            return base.SelectStyle(item, container);
        }
    }
}
