/*
 * Fixes the base manager's settings file name to a resource string, so every instance shares one
 * settings file.
 */
namespace Zallevio.Module.Common.Domain.DataModel
{
  using Zallevio.Common.Business.DataIsolate;
  using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;
  public class ComparePlanViewerSettingsManager : BasePlanViewerSettingsManager
  {
    public ComparePlanViewerSettingsManager() : base(EmbeddedResources.ResourceStrings.ReadEncodedString(0x15))
    {
    }
  }
}
