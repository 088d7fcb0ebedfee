/*
 * A page view exposing the read-only list of toolbar commands it offers.
 */
using System.Collections.Generic;

namespace Zallevio.Infrastructure.Interface
{
    public interface IToolBarPageView
    {
        #region Properties

        IReadOnlyList<ToolBarCommand> ToolBarCommands { get; }

        #endregion Properties
    }
}
