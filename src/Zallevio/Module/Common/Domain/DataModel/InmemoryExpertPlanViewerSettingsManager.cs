/*
 * Fixes the base settings file name to resource 0x48, the same entry SettingsFile reads for its
 * data folder name.
 */
namespace Zallevio.Module.Common.Domain.DataModel
{
  using Zallevio.Common.Business.DataIsolate;
  using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;
  public class InmemoryExpertPlanViewerSettingsManager : BasePlanViewerSettingsManager
  {
    public InmemoryExpertPlanViewerSettingsManager() : base(EmbeddedResources.ResourceStrings.ReadEncodedString(0x48))
    {
    }
  }
}
