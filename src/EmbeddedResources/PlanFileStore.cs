/*
 * Stores execution plan viewer sources as files in one folder, each file named by a caller-given
 * base name plus a shared extension. Load, save, clear and copy all build on that one extension,
 * so they act on the same set of plan files, while reading, writing and deleting go through
 * FileIsolator.
 */
namespace EmbeddedResources
{
  using System;
  using System.IO;
  using Zallevio.Common.Business.DataIsolate;
  using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
  public class PlanFileStore
  {
    public PlanFileStore() { }
    /// <summary>
    /// Resolved once when the type is first used and shared by every method, so files written with
    /// another extension are not seen by LoadPlan, ClearFolder or CopyFiles.
    /// </summary>
    private static readonly string PlanFileExtension = ResourceStrings.ReadEncodedString(0x4);
    public static PlanViewerSource LoadPlan(string folder, string fileName)
    {
      var filePath = Path.Combine(folder, fileName + PlanFileExtension);
      // A missing file gives null instead of an exception, so callers must check for null.
      if (!File.Exists(filePath))
      {
        return null;
      }
      return FileIsolator.Load<PlanViewerSource>(filePath);
    }
    public static void SavePlan(string folder, string fileName, PlanViewerSource source)
    {
      var filePath = Path.Combine(folder, fileName + PlanFileExtension);
      FileIsolator.Save(source, filePath);
    }
    public static bool ClearFolder(string folder)
    {
      return FileIsolator.ClearFileFormFolder(folder, PlanFileExtension);
    }
    public static bool DeleteFile(string path)
    {
      try
      {
        // Any exception from the delete is caught here and turned into the result read from the
        // second resource slot.
        FileIsolator.Delete(path);
        return ResourceReader.ReadInt32(0) != 0;
      }
      catch
      {
        return ResourceReader.ReadInt32(4) != 0;
      }
    }
    public static void CopyFiles(string sourceFolder, string targetFolder)
    {
      if (!Directory.Exists(sourceFolder))
      {
        return;
      }
      if (!Directory.Exists(targetFolder))
      {
        FileIsolator.CreateFolder(targetFolder);
      }
      // The search pattern joins a resource prefix with the plan extension, and the search option
      // comes from resources as well.
      var files = Directory.GetFiles(sourceFolder, ResourceStrings.ReadEncodedString(0x1) + PlanFileExtension, (SearchOption)ResourceReader.ReadInt32(8));
      // The start index and the step are read from resources, not written as constants.
      for (var index = ResourceReader.ReadInt32(12); index < files.Length; index += ResourceReader.ReadInt32(20))
      {
        var file = files[index];
        var name = Path.GetFileName(file);
        // Only the file name is kept, so files with the same name in different subfolders map to
        // one target path; whether an existing target is overwritten depends on the resource flag.
        File.Copy(file, Path.Combine(targetFolder, name), ResourceReader.ReadInt32(16) != 0);
      }
    }
  }
}
namespace EmbeddedResources
{
  internal class AssemblyInfoAttribute : System.Attribute
  {
    public AssemblyInfoAttribute(string str)
    {
    }
  }
}
