namespace Zallevio.Infrastructure.Interface
{
    /// <summary>
    /// The log levels of the Log option tab: disabled; error and fatal; info, error and fatal; debug, info, error and fatal.
    /// </summary>
    public enum LogLevel
    {
        None,
        Error,
        Info,
        Debug
    }
}
