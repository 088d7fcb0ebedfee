using System;
using System.IO;
using System.Windows;
using App.StrongName;

namespace Zallevio.Module.Common.Presentation
{
    /// <summary>
    /// The messages of the presentation helpers (the layout behaviour), shown in a message box and written to the log.
    /// </summary>
    public class EMMessageBox
    {
        public static EMMessageBox Instance { get; } = new EMMessageBox();

        public void ShowError(Exception aException, EMMessageCode aCode, string aCaption)
        {
            Diagnostics2.ErrorReporter.Log(aException, aCode, aCaption);
            MessageBox.Show(aException.Message, string.IsNullOrEmpty(aCaption) ? aCode.ToString() : aCaption, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public void ShowInformation(string aMessage, EMMessageCode aCode, string aCaption)
        {
            MessageBox.Show(aMessage, string.IsNullOrEmpty(aCaption) ? aCode.ToString() : aCaption, MessageBoxButton.OK, MessageBoxImage.Information);
        }
    }

    public enum EMMessageCode
    {
        EMAutoLayoutControlSaveError,
        EMAutoLayoutControlRestoreError,
        EMAutoLayoutControlNotFindError
    }

    /// <summary>
    /// Folders of the layout files: the program's folder (default layouts) and the user's saved layouts.
    /// </summary>
    public static class CommonLogFile
    {
        public static readonly string APPLICATIONPATH = AppDomain.CurrentDomain.BaseDirectory;

        public static readonly string MYDOCUMENTFILEPATH = DefaultValueHolder.CTempBackup;
    }
}
