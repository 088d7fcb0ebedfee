using System;
using Licensing;
using Zallevio.Infrastructure.Interface;

/// <summary>What an error was about, as the program's pages log it.</summary>
public enum ErrorCategory
{
    Error,
    Exception,
    Connection_Manager,
    Delete,
    Modules,
    AutoTune,
    TestRun,
    TestRunAlternatives,
    TestRunMultiAlternatives
}

/// <summary>What an error was about, as the common business logs it.</summary>
public enum LogCategory
{
    Error,
    Database,
    Workload,
    Inmemory
}

public enum LogSeverity
{
    Error,
    Warning,
    Information
}

/// <summary>
/// The one logging facade: every name the parts log through (Diagnostics2.ErrorReporter / ErrorLogger / Logger,
/// ErrorLogger.Instance, Logger.Instance) writes through this class to the log file of Licensing.FileLogger.
/// </summary>
public class ErrorLogger
{
    private static readonly ErrorLogger instance = new ErrorLogger();

    public static ErrorLogger Instance => instance;

    /// <summary>Writes the error to the log file; without a configured log (or when the file cannot be written) it is dropped.</summary>
    public void Log(Exception exception, Enum category, string source)
    {
        try
        {
            FileLogger.Instance.LogException(exception, RiskLevel.High, string.IsNullOrEmpty(source) ? category.ToString() : category + ": " + source);
        }
        catch (Exception)
        {
            // the error being logged is the caller's business; a log that cannot be written must not replace it
        }
    }

    public void LogError(Exception exception, Enum category, string source) => Log(exception, category, source);

    public void Write(Exception exception, Enum category, string source) => Log(exception, category, source);

    public void LogException(Exception exception, Enum category, string source) => Log(exception, category, source);

    public void CaptureLog(Exception exception, Enum category, string source) => Log(exception, category, source);

    public void FileLogError(Exception exception, Enum category, string source) => Log(exception, category, source);

    public void HandleException(Exception exception, Enum category, string source) => Log(exception, category, source);
}

public class Logger
{
    public static ErrorLogger Instance => ErrorLogger.Instance;
}

public static class Diagnostics2
{
    public static ErrorLogger ErrorReporter => global::ErrorLogger.Instance;

    public static ErrorLogger ErrorLogger => global::ErrorLogger.Instance;

    public static ErrorLogger Logger => global::ErrorLogger.Instance;

    /// <summary>Starts the log files: folder, file name prefix, how many files, their total size (MB), level.</summary>
    public static void ConfigureLogging(string directory, string filePrefix, int maxFiles, double maxSize, LogLevel level)
    {
        FileLogger.Initialize(directory, filePrefix, maxFiles, maxSize, (SettingLevel)level);
    }
}
