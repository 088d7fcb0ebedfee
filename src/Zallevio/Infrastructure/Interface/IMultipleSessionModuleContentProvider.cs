/*
 * A content provider for modules that keep several sessions per connection. It creates and lists
 * sub-navigation node data for a connection node and supplies the handlers used to delete or
 * rename a session.
 */
using System;
using System.Collections.Generic;
using Zallevio.ConnectionManager.Interfaces;

namespace Zallevio.Infrastructure.Interface
{
    public interface IMultipleSessionModuleContentProvider : IModuleContentProvider
    {
        #region Properties

        /// <summary>
        /// The handler returns a nullable bool, so a third answer besides true and false is
        /// possible.
        /// </summary>
        Func<ISubNavigationNodeData, IConnectionNode, bool?> SessionDeleteHandler { get; }

        Action<ISubNavigationNodeData, IConnectionNode> SessionRenameHandler { get; }

        string SessionCaption { get; }

        #endregion Properties

        #region Methods

        ISubNavigationNodeData CreateNavigationData(string aCaption, IConnectionNode aConnectionNode);

        IList<ISubNavigationNodeData> BuildNavigationNodeList(IConnectionNode aConnectionNode);

        #endregion Methods
    }
}
