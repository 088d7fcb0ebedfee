/*
 * Exposes a SQL text together with two lists of prefix and posfix command strings.
 */
using System.Collections.Generic;

namespace Zallevio.Module.Common.Business.Interfaces
{
    public interface IPlanScript {
        string SQLText { get; }
        List<string> PrefixCommands { get; }
        List<string> PosfixCommands { get; }
    }
}
