/*
 * Keeps the log level, log directory and total log size limit as properties that BaseOption loads
 * from and saves to the registry under their RegistryAttribute keys. Each setter calls SetProperty
 * only when the value really changes. Saving stores every tagged property first and then applies
 * the current values to the running logger.
 */
using System.Collections.Generic;
using System.IO;
using System.Waf.Foundation;
using Zallevio.Infrastructure.Business.Options;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.DataModel.Options;

namespace App.StrongName
{
    class LogOption : BaseOption, ILogOption
    {
        private LogLevel level;
        private string logDirectory;
        private int maxTotalLogSize;

        [RegistryAttribute("Log Level", LogLevel.Error)]
        public LogLevel Level
        {
            get
            {
                return this.level;
            }
            set
            {
                if (value != this.level)
                {
                    this.SetProperty(ref level, value, "Level");
                }
            }
        }

        [RegistryAttribute("Log Directory", null, true)]
        public string LogDirectory
        {
            get
            {
                return this.logDirectory;
            }
            set
            {
                if (value != logDirectory)
                {
                    SetProperty(ref logDirectory, value, "LogDirectory");
                }
            }
        }


        [RegistryAttribute("Max Total Log Size", 3)]
        public int MaxTotalLogSize
        {
            get
            {
                return this.maxTotalLogSize;
            }
            set
            {
                if (value != this.maxTotalLogSize)
                {
                    SetProperty(ref maxTotalLogSize, value, "MaxTotalLogSize");
                }
            }
        }

        /// <summary>
        /// With Level set to None the directory is not checked at all. Otherwise the directory must
        /// exist, and Directory.Exists returns false for a null or empty path, so an unset
        /// LogDirectory leaves the option unfulfilled.
        /// </summary>
        public override bool IsFullFilled
        {
            get
            {
                if (Level == LogLevel.None)
                {
                    return true;
                }

                return Directory.Exists(LogDirectory);
            }
        }

        /// <summary>
        /// The base constructor calls this before LogOption's own constructor runs. The entry is
        /// keyed by the property name "LogDirectory", which is the name Load and ResetDefault look
        /// up.
        /// </summary>
        protected override Dictionary<string, object> GetDynamicDefaultVaules()
        {
            var aa = new Dictionary<string, object>();
            aa.Add(ExpressionHelper.GetPropertyName(() => LogDirectory), DefaultValueHolder.Marker);

            return aa;
        }

        public override void Save()
        {
            // Stores the values before applying them, so the logger is configured from the values
            // that were just saved.
            base.Save();
            ApplyLogSettings();
        }

        private void ApplyLogSettings()
        {
            // An int divided by a double gives a double, so a fractional size is kept rather than
            // cut off.
            var maxSize = maxTotalLogSize / PackedData.ReadDouble(412);
            Diagnostics2.ConfigureLogging(logDirectory, "ZALLEVIOLogFiles", PackedData.ReadInt(420), maxSize, Level);
        }
    }
}
