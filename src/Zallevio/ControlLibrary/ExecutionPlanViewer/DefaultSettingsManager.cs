/*
 * A settings manager that keeps nothing: loading always yields an empty string.
 */
using System;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer
{
	#region Assembly Zallevio.ControlLibrary.ExecutionPlanViewer.v1.0.cs
	[Serializable]
	class DefaultSettingsManager: IPlanViewerSettingsManager
	{
		public string LoadSettings()
		{
			return string.Empty;
		}

		/// <summary>
		/// The given string is ignored.
		/// </summary>
		public void SaveSettings(string aSettingsString)
		{}
	}
	#endregion
}
