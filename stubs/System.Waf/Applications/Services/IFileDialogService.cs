// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
using System.Collections.Generic;

namespace System.Waf.Applications.Services
{
    /// <summary>Shows the open and save file dialogs.</summary>
    public interface IFileDialogService
    {
        FileDialogResult ShowOpenFileDialog(object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName);

        FileDialogResult ShowSaveFileDialog(object owner, IEnumerable<FileType> fileTypes, FileType defaultFileType, string defaultFileName);
    }

    public static class FileDialogServiceExtensions
    {
        /// <summary>The save dialog for one file type, without owner or default name.</summary>
        public static FileDialogResult ShowSaveFileDialog(this IFileDialogService service, FileType fileType) =>
            service.ShowSaveFileDialog(null, new[] { fileType }, fileType, null);
    }
}
