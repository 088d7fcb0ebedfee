namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings
{
    /// <summary>
    /// Keeps the serialized plan viewer settings (see PlanViewerSettings.Save/Load).
    /// </summary>
    public interface IPlanViewerSettingsManager
    {
        string LoadSettings();

        void SaveSettings(string aSettingsString);
    }
}
