/*
 * Log options for the level, the log directory and a maximum total log size, on top of the base
 * option contract.
 */
using DebugDetection;

namespace Zallevio.Infrastructure.Interface
{
    public interface ILogOption : IBaseOption
    {
        LogLevel Level { get; }
        string LogDirectory { get; }
        int MaxTotalLogSize { get; }
    }
}
