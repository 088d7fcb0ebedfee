// Stand-in for System.Waf (WPF Application Framework), written from the program's calls.
namespace System.Waf.Applications.Services
{
    /// <summary>A file type of a file dialog: a description and an extension such as ".zip".</summary>
    public class FileType
    {
        public FileType(string description, string fileExtension)
        {
            Description = description;
            FileExtension = fileExtension;
        }

        public string Description { get; }

        public string FileExtension { get; }

        /// <summary>The dialog filter entry: "description|*.ext".</summary>
        internal string Filter => Description + "|*." + FileExtension.TrimStart('*', '.');
    }

    /// <summary>The result of a file dialog: the chosen file name (null when cancelled) and its file type.</summary>
    public class FileDialogResult
    {
        public FileDialogResult() { }

        public FileDialogResult(string fileName, FileType selectedFileType)
        {
            FileName = fileName;
            SelectedFileType = selectedFileType;
        }

        public string FileName { get; }

        public FileType SelectedFileType { get; }

        public bool IsValid => FileName != null;
    }
}
