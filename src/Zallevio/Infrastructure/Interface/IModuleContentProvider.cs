/*
 * A module controller that also reports its caption and product module. It builds the view for the
 * navigation node data it is given.
 */
using System.Waf.Applications;
using Zallevio.Interfaces;

namespace Zallevio.Infrastructure.Interface
{
    public interface IModuleContentProvider : IModuleController
    {
        #region Properties

        string ModuleCaption { get; }
        ProductModule ModuleName { get; }

        #endregion Properties

        #region Methods

        IView InitializeView(IBaseNavigationNodeData aNavigationNodeData);

        #endregion Methods
    }
}
