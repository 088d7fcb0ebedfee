namespace Zallevio.Module.Common.Presentation.Constants
{
    public abstract class ModuleConstants
    {
        /// <summary>The folder, beside the program, of the pages' default layouts.</summary>
        public const string LAYOUTDIRECTORY = "Layouts";

        /// <summary>The extension of a saved layout.</summary>
        public const string FILEEXT = ".xml";
    }
}
