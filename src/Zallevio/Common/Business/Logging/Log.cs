using System;
using Licensing;

namespace Zallevio.Common.Business.Logging
{
    /// <summary>
    /// The application's log channels and the places they log from; they write to the log files of FileLogger
    /// once the log option has started it.
    /// </summary>
    public static class Log
    {
        public const string cControllerLocationStartUp = "Controller.StartUp";
        public const string cControllerLocationStartUpErrors = "Controller.StartUp.Errors";
        public const string cControllerLocationExitErrors = "Controller.Exit.Errors";
        public const string cPlatformLocation = "Platform";

        public static readonly LogChannel Controller = new LogChannel("Controller");
        public static readonly LogChannel Platform = new LogChannel("Platform");
    }

    public class LogChannel
    {
        private readonly string name;

        public LogChannel(string aName)
        {
            name = aName;
        }

        /// <summary>Logs that a request reached the given place.</summary>
        public void LogRequest(string aLocation)
        {
            Logger?.LogTagged(aLocation, RiskLevel.Low, name);
        }

        /// <summary>Logs an event (an exception, or any object as text) at the given place.</summary>
        public void LogEvent(object aEvent, string aLocation, string aMessage)
        {
            var logger = Logger;
            if (logger == null)
            {
                return;
            }
            if (aEvent is Exception exception)
            {
                logger.LogException(exception, RiskLevel.High, aLocation);
            }
            else
            {
                logger.LogTagged(aEvent + " " + aMessage, RiskLevel.Medium, aLocation);
            }
        }

        private static FileLogger Logger
        {
            get
            {
                try
                {
                    return FileLogger.Instance;
                }
                catch (Exception)
                {
                    return null; // the log is not started yet
                }
            }
        }
    }

    /// <summary>
    /// Starts and stops the application's background services; this program has none besides the log, which its
    /// log option starts, so loading reports no error.
    /// </summary>
    public static class TSServiceController
    {
        public static bool ErrorOnLoadTSServicess(string aLocation)
        {
            Log.Controller.LogRequest(aLocation);
            return false;
        }

        public static void StopTSServices(string aLocation)
        {
            Log.Controller.LogRequest(aLocation);
        }
    }
}
