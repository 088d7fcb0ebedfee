using System.Collections.Generic;

namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// Asks the user for the values of a statement's bind variables.
    /// </summary>
    public interface IVariableBindingsWindow
    {
        bool ShowDialog(object owner, List<BindVariable> aBindVars);
    }
}
