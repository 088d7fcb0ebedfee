/*
 * Ties a settings name to one file in a shared data folder and reads or writes that file's whole
 * content as a string through FileIsolator. The path is fixed in the constructor, so each instance
 * works on exactly one file.
 */
namespace EmbeddedResources
{
  using System.IO;
  using Zallevio.Common.Business.DataIsolate;
  internal class SettingsFile
  {
    private readonly string filePath;
    public SettingsFile(string fileName)
    {
      var dataFolder = FileIsolator.GetDataFolder(DataFolderName);
      this.filePath = Path.Combine(dataFolder, fileName + FileExtension);
    }
    /// <summary>
    /// Static initializers run before the constructor, so the constructor can use these fields even
    /// though they are declared after it.
    /// </summary>
    private static readonly string DataFolderName = ResourceStrings.ReadEncodedString(0x48);
    private static readonly string FileExtension = ResourceStrings.ReadEncodedString(0x6D);
    private string FilePath
    {
      get
      {
        return this.filePath;
      }
    }
    public string ReadText()
    {
      return FileIsolator.Load<string>(this.FilePath);
    }
    public void WriteText(string text)
    {
      FileIsolator.Save<string>(text, this.FilePath);
    }
  }
}
