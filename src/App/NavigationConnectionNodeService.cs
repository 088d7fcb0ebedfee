/*
 * Keeps a shared list of navigation nodes tied to the base service's connection nodes, and runs an
 * optional privilege check each time a connection opens. Initialize fills the list by asking every
 * multiple-session content provider listed in the application's module map for sub-nodes of each
 * connection node. When a connection node is deleted, its ordinary navigation nodes are removed.
 * Its SelfCommand nodes stay in the list but are detached from the connection. AddNavigationNode
 * appends a session node with a numbered, unused caption, and Shutdown empties the list.
 */
namespace App
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;

    using Zallevio.Infrastructure.Applications.DataModel;
    using Zallevio.Infrastructure.Applications.Services;
    using Zallevio.ConnectionManager.Interfaces;
    using Zallevio.Infrastructure.Interface;
    using Zallevio.Interfaces;


    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(Zallevio.Infrastructure.Interface.IConnectionNodeService))]
    class NavigationConnectionNodeService : BaseConnectionNodeService<BaseConnectionNode>, IConnectionNodeService
    {
        #region Constructor.
        
        /// <summary>
        /// Initializes a new instance of the <see cref="NavigationConnectionNodeService"/> class.
        /// </summary>
        /// <param name="aConnectionServiceRegion">
        /// The a connection service region.
        /// </param>
        [ImportingConstructor]
        public NavigationConnectionNodeService(IConnectionService aConnectionServiceRegion, MainApplicationService aApplicationService, CompositionContainer aSQLTuningModuleContainer)
            : base(aConnectionServiceRegion)
        {
            // The application service supplies the module map in Initialize, and the container is
            // where options, the privilege controller and content providers are looked up.
            this.FApplicationService = aApplicationService;
            this.SQLModuleContainer = aSQLTuningModuleContainer;

            // the privilege check on connect (General option "check privileges when connect")
            this.Connected += (sender, node) =>
            {
                // The option is read from the container on every connect, so a change takes effect
                // at the next connection without rewiring.
                if (this.SQLModuleContainer.GetExportedValue<IGeneralOptionService>().Options.CheckPrivilegesWhenConnect)
                    this.SQLModuleContainer.GetExportedValue<IPrivilegesController>().ShowProductMissingPrivileges(node.Model.Connection, true);
            };
        }
        #endregion

        #region Fields.

        private MainApplicationService FApplicationService;
        private System.ComponentModel.Composition.Hosting.CompositionContainer SQLModuleContainer;

        /// <summary>
        /// Filled by Initialize and AddNavigationNode, trimmed on connection deletion and cleared
        /// by Shutdown.
        /// </summary>
        public ObservableCollection<BaseNavigationNodeData> navigationNodes = new ObservableCollection<BaseNavigationNodeData>();
        #endregion

        #region Event methods.

        /// <summary>
        /// The _on delete node.
        /// </summary>
        /// <param name="aConnNodeDeleted">
        /// The a connection node deleted.
        /// </param>
        protected override void OnConnectionNodeDeleted(BaseConnectionNode aConnNodeDeleted)
        {
            base.OnConnectionNodeDeleted(aConnNodeDeleted);

            // ToList copies the matches first, because removing items while enumerating the
            // collection itself would throw InvalidOperationException.
            foreach (var navigationNode in this.navigationNodes.Where(
                nav => nav.Connection.Model.Connection.Key == aConnNodeDeleted.Model.Connection.Key
                    && nav.CommandType != NavigationNodeCommandType.SelfCommand).ToList())
            {
                this.navigationNodes.Remove(navigationNode);
            }

            // Nodes are matched by connection Key, and SelfCommand nodes are kept and only have
            // their connection set to null.
            foreach (var navigationNode in this.navigationNodes.Where(
                nav => nav.Connection.Model.Connection.Key == aConnNodeDeleted.Model.Connection.Key
                    && nav.CommandType == NavigationNodeCommandType.SelfCommand).ToList())
            {
                navigationNode.ChangeConnection(null);
            }
        }

        #endregion

        #region Implement public function.

        /// <summary>
        /// Create connection node.
        /// </summary>
        /// <param name="aConnect">
        /// The a connect.
        /// </param>
        /// <param name="aDisconnect">
        /// The a disconnect.
        /// </param>
        /// <param name="aConn">
        /// The a connection.
        /// </param>
        /// <returns>
        /// The connection node.
        /// </returns>
        protected override BaseConnectionNode CreateConnectionNode(Action<IConnectionDataModel> aConnect, Action<IConnectionDataModel> aDisconnect, IConnectionDataModel aConn)
        {
            // Returns a plain BaseConnectionNode that carries the connect and disconnect callbacks
            // it was given.
            return new  BaseConnectionNode(aConnect, aDisconnect, aConn);
        }

        /// <summary>
        /// Initialize Connection Node.
        /// </summary>
        public override void Initialize()
        {
            // Base initialization runs before FConnectionNodes is iterated.
            base.Initialize();

            var moduleMaps = this.FApplicationService.GetApplicationInfo().ModuleMap;

            foreach (var connectionNode in FConnectionNodes)
            {
                // Providers are fetched again for each connection node. A provider adds sub-nodes
                // only if its ModuleName matches some map entry's Module, so with two connection
                // nodes and one matching provider, BuildNavigationNodeList is called twice.
                foreach (var provider in this.SQLModuleContainer.GetExportedValues<IMultipleSessionModuleContentProvider>())
                {
                    if (moduleMaps.Exists(map => map.Module == provider.ModuleName))
                    {
                        var subNodes = provider.BuildNavigationNodeList(connectionNode);

                        if (Licensing.CollectionHelpers.IsNullOrEmpty(subNodes) == false)
                        {
                            foreach (var subNode in subNodes)
                            {
                                // The cast throws InvalidCastException if a provider returns a
                                // sub-node that is not a BaseNavigationNodeData.
                                this.navigationNodes.Add((BaseNavigationNodeData)subNode);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shutdown connection Node.
        /// </summary>
        public override void Shutdown()
        {
            base.Shutdown();
            // The list is cleared after base shutdown, so a later Initialize starts from an empty
            // list.
            this.navigationNodes.Clear();
        }
        #endregion

        #region Navigation node members

        public void AddNavigationNode(IConnectionNode aSelectedNode)
        {
            // GetExport throws when the container has no matching export or more than one, so the
            // null check below only catches an export whose value is null.
            var provider = this.SQLModuleContainer.GetExport<IMultipleSessionModuleContentProvider>();
            if (provider.Value == null)
            {
                throw new Exception("No multiple session module content provider is available.");
            }

            // The caption is checked against the nodes present right now, so two nodes from the
            // same provider get distinct numbers.
            var caption = CreateNewCaption(provider.Value.SessionCaption, this.navigationNodes);
            var navigationNode = (BaseNavigationNodeData)provider.Value.CreateNavigationData(caption, aSelectedNode);
            this.navigationNodes.Add(navigationNode);
        }

        /// <summary>
        /// Numbering starts at 2 and counts up until no node has that caption. With "Session 2" and
        /// "Session 3" present, the result is "Session 4". The bare caption with no number is never
        /// returned.
        /// </summary>
        private static string CreateNewCaption(string aNewCaption, IEnumerable<ISubNavigationNodeData> aNodes)
        {
            var captionCreated = string.Empty;

            int appendingNumber = 2;

            while (true)
            {
                captionCreated = aNewCaption + " " + appendingNumber.ToString();

                if (Exists(aNodes, captionCreated) == false)
                {
                    break;
                }

                appendingNumber += 1;
            }

            return captionCreated;
        }


        private static bool Exists(IEnumerable<ISubNavigationNodeData> aNodes, string aCaption)
        {
            // An empty sequence gives false, meaning the first candidate caption is accepted.
            if (aNodes.Any() == false)
            {
                return false;
            }
            foreach (var subNode in aNodes)
            {
                // String equality here is ordinal and case-sensitive, so "session 2" does not
                // block "Session 2".
                if (subNode.Caption == aCaption)
                {
                    return true;
                }
            }

            return false;
        }
        #endregion
    }
}
