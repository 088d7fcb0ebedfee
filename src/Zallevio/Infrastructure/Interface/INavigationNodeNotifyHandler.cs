/*
 * Exposes the navigation node data held by whatever implements it.
 */
namespace Zallevio.Infrastructure.Interface
{
    public interface INavigationNodeNotifyHandler
    {
        #region Properties

        IBaseNavigationNodeData NavigationNodeData { get; }

        #endregion Properties
    }
}
