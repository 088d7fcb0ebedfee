using Xunit;
using Zallevio.ControlLibrary.ExecutionPlanViewer;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.Tests.PlanViewer
{
    public class PlanViewerSettingsTests
    {
        [Fact]
        public void AViewerShowsTheDefaultsWhateverWasSavedBefore()
        {
            var settings = new PlanViewerSettings(new DefaultSettingsManager());
            settings.DBObject.FontSize = 20;
            settings.Save();

            var viewer = new PlanViewerSettings(new DefaultSettingsManager());
            Assert.Equal("Consolas", viewer.DBObject.DisplayFont);
            Assert.Equal(12, viewer.DBObject.FontSize);
            Assert.Equal(true, viewer.Operation.IsBold);
            Assert.Equal(false, viewer.DBObject.IsBold);
            Assert.Equal("#952600", viewer.Statistics.ForeColor_RGB);
            Assert.Equal("#EE8D3D", viewer.DBObject.ForeColor_RGB);
        }
    }
}
