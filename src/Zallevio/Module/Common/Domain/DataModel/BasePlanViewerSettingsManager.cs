/*
 * Gives each subclass loading and saving of a settings string, stored in one SettingsFile whose
 * name the subclass passes to this constructor.
 */
namespace Zallevio.Module.Common.Domain.DataModel
{
  using EmbeddedResources;
  using Zallevio.Common.Business.DataIsolate;
  using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;
  public abstract class BasePlanViewerSettingsManager : IPlanViewerSettingsManager
  {
    /// <summary>
    /// Created once per manager, so every load and save goes to the same file.
    /// </summary>
    private SettingsFile settingsFile;

    public BasePlanViewerSettingsManager(string aSettingsFileName)
    {
      this.settingsFile = new SettingsFile(aSettingsFileName);
    }

    public string LoadSettings()
    {
      return this.settingsFile.ReadText();
    }

    public void SaveSettings(string aSettingsString)
    {
      this.settingsFile.WriteText(aSettingsString);
    }
  }
}
