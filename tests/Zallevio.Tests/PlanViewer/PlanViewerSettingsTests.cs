using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.Tests.PlanViewer
{
    public class PlanViewerSettingsTests
    {
        class StoredSettings : IPlanViewerSettingsManager
        {
            public string Text = "";
            public string LoadSettings() { return Text; }
            public void SaveSettings(string aSettingsString) { Text = aSettingsString; }
        }

        [Fact]
        public void SavedSettingsAreLoadedBackByANewViewer()
        {
            var store = new StoredSettings();
            var settings = new PlanViewerSettings(store);
            settings.Statistics.IsBytesVisible = true;
            settings.Statistics.IsCostVisible = false;
            settings.Operation.FontSize = 14;
            settings.Save();

            var loaded = new PlanViewerSettings(store);

            Assert.True(loaded.Statistics.IsBytesVisible);
            Assert.False(loaded.Statistics.IsCostVisible);
            Assert.Equal(14, loaded.Operation.FontSize);
            Assert.Equal("#0038BA", loaded.Operation.ForeColor_RGB);
        }

        [Fact]
        public void NothingStoredGivesTheDefaultsAndAStoredTypeDefaultFallsBackToTheDefaultValue()
        {
            var empty = new PlanViewerSettings(new StoredSettings());
            Assert.Equal("Consolas", empty.DBObject.DisplayFont);
            Assert.Equal(12, empty.DBObject.FontSize);
            Assert.Equal(true, empty.Operation.IsBold);
            Assert.Equal(false, empty.DBObject.IsBold);
            Assert.Equal("#952600", empty.Statistics.ForeColor_RGB);

            var store = new StoredSettings();
            var settings = new PlanViewerSettings(store);
            settings.DBObject.FontSize = 0;
            settings.DBObject.ForeColor_RGB = null;
            settings.Save();

            var loaded = new PlanViewerSettings(store);
            Assert.Equal(12, loaded.DBObject.FontSize);
            Assert.Equal("#EE8D3D", loaded.DBObject.ForeColor_RGB);
        }
    }
}
