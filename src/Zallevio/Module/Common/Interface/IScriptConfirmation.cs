using System.Collections.Generic;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.Module.Common.Interface
{
    /// <summary>
    /// Shows scripts to the user, who may run them on the connection.
    /// </summary>
    public interface IScriptConfirmation
    {
        ScriptResult Show(object owner, IConnectionNode Connection, List<SQLScript> aScripts, bool allowExecute = true);
    }

    public enum ScriptResult
    {
        Cancel,
        Confirm,
        Error
    }

    public class SQLScript
    {
        public string ScriptContent { get; set; }

        /// <summary>
        /// The database must be restarted for the script to take effect.
        /// </summary>
        public bool NeedRestartDatabase { get; set; }
    }
}
