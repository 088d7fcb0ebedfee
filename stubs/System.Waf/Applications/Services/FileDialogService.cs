// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace System.Waf.Applications.Services
{
    /// <summary>The file dialog service over Microsoft.Win32's Open/SaveFileDialog, exported for the program's imports.</summary>
    [Export(typeof(IFileDialogService))]
    public class FileDialogService : IFileDialogService
    {
        public FileDialogResult ShowOpenFileDialog(object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName) =>
            Show(new OpenFileDialog(), owner, fileTypes, defaultFileType, defaultFileName);

        public FileDialogResult ShowSaveFileDialog(object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName) =>
            Show(new SaveFileDialog(), owner, fileTypes, defaultFileType, defaultFileName);

        private static FileDialogResult Show(FileDialog dialog, object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName)
        {
            List<FileType> types = fileTypes.ToList();
            dialog.Filter = string.Join("|", types.Select(t => t.Filter));
            dialog.FilterIndex = Math.Max(types.IndexOf(defaultFileType), 0) + 1;
            if (defaultFileName != null) { dialog.FileName = defaultFileName; }
            if (owner is ViewModel viewModel) { owner = viewModel.View; }
            bool? shown = owner is Window window ? dialog.ShowDialog(window) : dialog.ShowDialog();
            if (shown != true) { return new FileDialogResult(); }
            return new FileDialogResult(dialog.FileName, types[dialog.FilterIndex - 1]);
        }
    }
}
