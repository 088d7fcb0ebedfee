/*
 * Holds one connection node alongside an observable list of navigation nodes, and turns every
 * change to that list's contents into a property-changed notification for NavigationNodeSource.
 * The connection is fixed at construction, and the list object is never replaced (its field is
 * readonly), so listeners only ever see the same list with changed contents.
 */
using Zallevio.Infrastructure.Interface;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Waf.Foundation;
using System.Waf.Applications;

namespace GARREVIA.Infrastructure.Applications.DataModels { 
    public class ConnectionFileNavigation : Model
    {
        private readonly IConnectionNode connection;
        private readonly ObservableCollection<NavigationNode> NodeSource;

        public ConnectionFileNavigation(IConnectionNode aConnection)
        {
            connection = aConnection;
            NodeSource = new ObservableCollection<NavigationNode>();
            // Subscribing through the property reads NodeSource, so the list must be created on
            // the line above first.
            NavigationNodeSource.CollectionChanged += OnSourceChanged;

        }
        /// <summary>
        /// Runs for every kind of collection change, including a Clear; the name string must match
        /// NavigationNodeSource exactly or listeners ignore it.
        /// </summary>
        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RaisePropertyChanged("NavigationNodeSource");
        }


        public IConnectionNode ConnectionNode
        {
            get
            {
                return connection;
            }
        }

        public ObservableCollection<NavigationNode> NavigationNodeSource
        {
            get
            {
                return NodeSource;
            }
        }

    }
}
