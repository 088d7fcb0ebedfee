/*
 * Appends formatted log lines to numbered files in one directory. When the newest file grows past
 * a size limit it moves to the next number, wrapping that number once it passes a maximum count.
 * Initialize fills the static settings, and a single shared instance does the writing. Instance
 * throws while isInitialized is false, and Initialize is the only method that sets it. Each public
 * Log method filters by risk, formats its text and hands it to WriteEntry. WriteEntry asks
 * GetLogFilePath for the current file on every call and appends one line stamped with time and
 * thread id.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
namespace Licensing {
    public class FileLogger {
        /// <summary>
        /// Sentinel that FindLatestLogFile returns when no file matches; GetLogFilePath tests for
        /// it to choose the starting index.
        /// </summary>
        private static readonly int NoFileIndex = ResourceBytes.ReadInt32(868);
        private static readonly string LogFileExtension = ResourceStrings.ReadString(1712);
        private static string logDirectory;
        private static string logFilePrefix;
        private static int maxFileCount = ResourceBytes.ReadInt32(872);
        private static double maxFileSize = ResourceBytes.ReadDouble(876);
        private static FileLogger instance = new FileLogger();
        private static bool isInitialized = ResourceBytes.ReadInt32(884) != 0;
        private static SettingLevel settingLevel = (SettingLevel)ResourceBytes.ReadInt32(888);
        private FileLogger() {
        }
        private static bool IsLoggingEnabled {
            get {
                // Both sides are cast to uint, so a negative level compares as a very large value
                // rather than a small one.
                return (uint) settingLevel > (uint) ResourceBytes.ReadInt32(684);
            }
        }
        public static FileLogger Instance {
            get {
                if (!isInitialized) {
                    throw new Exception(ResourceStrings.ReadString(1248));
                }
                return instance;
            }
        }
        public static void Initialize(string directory, string filePrefix, int maxFiles, double maxSize, SettingLevel level) {
            logDirectory = directory;
            logFilePrefix = filePrefix;
            maxFileCount = maxFiles;
            maxFileSize = maxSize;
            settingLevel = level;
            // This is set before the Instance access below, because Instance throws while the flag
            // is false.
            isInitialized = ResourceBytes.ReadInt32(688) != 0;
            if (IsLoggingEnabled) {
                // The directory must exist before WriteHeader, since File.AppendText does not
                // create missing folders.
                if (!Directory.Exists(logDirectory)) {
                    DirectoryInfo created = Directory.CreateDirectory(logDirectory);
                }
                Instance.WriteHeader();
            }
        }
        public void LogTagged(string message, RiskLevel risk, string tag) {
            if (!this.ShouldLog(risk)) {
                return;
            }
            string text = string.Format(ResourceStrings.ReadString(1309), message);
            // A null or empty tag is replaced by the same placeholder text that LogColumns uses
            // for a null value.
            string tagText = string.Format(ResourceStrings.ReadString(1309), (string.IsNullOrEmpty(tag) ? ResourceStrings.ReadString(1320) : tag));
            WriteEntry((TraceEventKind) ResourceBytes.ReadInt32(692), text, tagText);
        }
        public void LogColumns(string name, object value, RiskLevel risk, int nameWidth = 0, int valueWidth = 0) {
            if (!this.ShouldLog(risk)) {
                return;
            }
            // PadRight only lengthens, so a name already at or beyond nameWidth is kept whole and
            // columns are aligned but never truncated.
            if (nameWidth > ResourceBytes.ReadInt32(696)) {
                name = name.PadRight(nameWidth, ' ');
            }
            string valueText = ((value != null) ? value.ToString() : ResourceStrings.ReadString(1320));
            if (valueWidth > ResourceBytes.ReadInt32(700)) {
                valueText = valueText.PadRight(valueWidth, ' ');
            }
            string text = string.Format(ResourceStrings.ReadString(1329), name, valueText);
            WriteEntry((TraceEventKind) ResourceBytes.ReadInt32(704), text, string.Empty);
        }
        public void LogException(Exception exception, RiskLevel risk, string tag) {
            if (!this.ShouldLog(risk)) {
                return;
            }
            string message = exception.Message;
            {
                Exception inner = exception.InnerException;
                // Appends each inner message in turn, outermost first: outer "A" with inner "B"
                // and innermost "C" gives "A", separator, "B", separator, "C".
                while (inner != null) {
                    message = message + ResourceStrings.ReadString(1352) + inner.Message;
                    inner = inner.InnerException;
                }
            }
            string text = string.Format(ResourceStrings.ReadString(1387), exception.Source, message, exception.StackTrace);
            string tagText = string.Format(ResourceStrings.ReadString(1309), (string.IsNullOrEmpty(tag) ? ResourceStrings.ReadString(1320) : tag));
            WriteEntry((TraceEventKind) ResourceBytes.ReadInt32(708), text, tagText);
        }
        public void LogPlainEntry(string message, RiskLevel risk) {
            if (!this.ShouldLog(risk)) {
                return;
            }
            WriteEntry((TraceEventKind) ResourceBytes.ReadInt32(712), message, string.Empty);
        }
        public void LogRawEntry(string message, RiskLevel risk) {
            if (!this.ShouldLog(risk)) {
                return;
            }
            WriteEntry((TraceEventKind) ResourceBytes.ReadInt32(716), message, string.Empty);
        }
        /// <summary>
        /// Synchronized locks on this instance, and the lock is re-entrant, so GetLogFilePath can
        /// call back into WriteHeader from inside WriteEntry on the same thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void WriteHeader() {
            StreamWriter writer = File.AppendText(GetLogFilePath());
            writer.WriteLine(ResourceStrings.ReadString(1476));
            writer.WriteLine(ResourceStrings.ReadString(1555));
            writer.Close();
        }
        private bool ShouldLog(RiskLevel risk) {
            return ShouldLog(settingLevel, risk);
        }
        private static bool ShouldLog(SettingLevel level, RiskLevel risk) {
            // The level is shifted by a stored base, so three levels map to cases 0 to 2, and each
            // compares risk with its own stored threshold; any other level gets a fixed stored
            // answer.
            switch (((int) level - ResourceBytes.ReadInt32(720))) {
            case 0: {
                return (int) risk == ResourceBytes.ReadInt32(724);
            }
            case 1: {
                return (((int) risk < ResourceBytes.ReadInt32(728) ? 1 : 0) == ResourceBytes.ReadInt32(732));
            }
            case 2: {
                return (((int) risk < ResourceBytes.ReadInt32(736) ? 1 : 0) == ResourceBytes.ReadInt32(740));
            }
            default: {
                return ResourceBytes.ReadInt32(744) != 0;
            }
            }
        }
        /// <summary>
        /// The file is opened, written and closed for every entry, so the rotation check in
        /// GetLogFilePath runs once per line and no handle stays open between calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void WriteEntry(TraceEventKind kind, string message, string tag) {
            StreamWriter writer = File.AppendText(GetLogFilePath());
            string line = FormatEntry(kind, message, tag);
            writer.WriteLine(line);
            writer.Close();
        }
        private string FormatEntry(TraceEventKind kind, string message, string tag) {
            string format = ResourceStrings.ReadString(1670);
            // Slot positions come from stored values, so the format string alone decides where
            // kind, message, tag, time and thread id appear.
            object[] args = new object[ResourceBytes.ReadInt32(748)];
            args[ResourceBytes.ReadInt32(752)] = DefaultValues.GetDescription<TraceEventKind>(kind);
            args[ResourceBytes.ReadInt32(756)] = message;
            args[ResourceBytes.ReadInt32(760)] = tag;
            args[ResourceBytes.ReadInt32(764)] = DateTime.Now;
            args[ResourceBytes.ReadInt32(768)] = Thread.CurrentThread.ManagedThreadId;
            return string.Format(format, args);
        }
        private bool TryParseFileIndex(string fileName, out int index) {
            // The text between the prefix and the extension is taken as the number, so prefix +
            // "12" + extension gives 12; the length arithmetic assumes the name ends with
            // LogFileExtension.
            if (fileName.StartsWith(logFilePrefix)) {
                return int.TryParse(fileName.Substring(logFilePrefix.Length, fileName.Length - logFilePrefix.Length - LogFileExtension.Length), out index);
            }
            index = ResourceBytes.ReadInt32(772);
            return ResourceBytes.ReadInt32(776) != 0;
        }
        private void FindLatestLogFile(out int index, out long length) {
            int latestIndex = NoFileIndex;
            long latestLength = ResourceBytes.ReadInt32(780);
            // Starting date for the comparison; only files written after it can be chosen.
            DateTime latestWrite = new DateTime(ResourceBytes.ReadInt32(784), ResourceBytes.ReadInt32(788), ResourceBytes.ReadInt32(792));
            DirectoryInfo directory = new DirectoryInfo(logDirectory);
            FileInfo[] files = directory.GetFiles(ResourceStrings.ReadString(1709) + LogFileExtension);
            int i = ResourceBytes.ReadInt32(796);
            while (i < files.Length) {
                FileInfo file = files[i];
                int fileIndex;
                // Keeps the parseable file with the newest write time; on a tie the earlier file
                // in the listing wins, because the test is strictly greater.
                if (TryParseFileIndex(file.Name, out fileIndex) && file.LastWriteTime > latestWrite) {
                    latestWrite = file.LastWriteTime;
                    latestLength = file.Length;
                    latestIndex = fileIndex;
                }
                i += ResourceBytes.ReadInt32(800);
            }
            index = latestIndex;
            length = latestLength;
        }
        private string GetLogFilePath() {
            int index = ResourceBytes.ReadInt32(804);
            long length = ResourceBytes.ReadInt32(808);
            FindLatestLogFile(out index, out length);
            int fileIndex;
            bool startNewFile = (byte) ResourceBytes.ReadInt32(812) != 0;
            if (index == NoFileIndex) {
                fileIndex = ResourceBytes.ReadInt32(816);
            } else if (length > maxFileSize * ResourceBytes.ReadDouble(820) * ResourceBytes.ReadDouble(828)) {
                fileIndex = index + ResourceBytes.ReadInt32(836);
                // Wraps past the maximum count: with maxFileCount 5, a computed index of 6 becomes
                // 1 and 10 becomes 0.
                if (fileIndex > maxFileCount) {
                    fileIndex %= maxFileCount;
                }
                startNewFile = (byte) ResourceBytes.ReadInt32(840) != 0;
            } else {
                fileIndex = index;
            }
            object[] parts = new object[ResourceBytes.ReadInt32(844)];
            parts[ResourceBytes.ReadInt32(848)] = logDirectory;
            parts[ResourceBytes.ReadInt32(852)] = ResourceStrings.ReadString(582);
            parts[ResourceBytes.ReadInt32(856)] = logFilePrefix;
            parts[ResourceBytes.ReadInt32(860)] = fileIndex;
            parts[ResourceBytes.ReadInt32(864)] = LogFileExtension;
            string path = string.Concat(parts);
            // When rotation lands on a file number that already exists, the old file is deleted
            // and WriteHeader is called before the path is returned.
            if (startNewFile && File.Exists(path)) {
                File.Delete(path);
                WriteHeader();
            }
            return path;
        }
    }
}
