using System;
using System.IO;

namespace App.StrongName
{
    /// <summary>
    /// Default folders of the program: the log folder (the Log option's default) and the folder of the saved page layouts.
    /// </summary>
    public static class DefaultValueHolder
    {
        public static readonly string Marker = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zallevio", "SQLTuning", "Logs");

        public static readonly string CTempBackup = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "Zallevio", "SQLTuning", "Layouts")).FullName;
    }
}
