using System;
using Xunit;
using Zallevio.ControlLibrary.Common.Attributes;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings;

namespace Zallevio.Tests.PlanViewer
{
    public class CostVisibilityTests
    {
        static SupportVisibilitySettingAttribute CostSetting()
        {
            return (SupportVisibilitySettingAttribute)Attribute.GetCustomAttribute(
                typeof(PlanStep).GetProperty(nameof(PlanStep.Cost)), typeof(SupportVisibilitySettingAttribute));
        }

        [Fact]
        public void ACostFieldIsShownOnlyWhenItsStatisticsOptionIsChecked()
        {
            var statistics = new StatisticsSettings();
            Assert.True(CostSetting().GetIsVisible(statistics));

            statistics.IsCostVisible = false;
            Assert.False(CostSetting().GetIsVisible(statistics));

            statistics.IsCostVisible = null;
            Assert.False(CostSetting().GetIsVisible(statistics));
        }

        [Fact]
        public void VisibilityIsReadOnlyFromTheStatisticsSettings()
        {
            Assert.Throws<ArgumentException>(() => CostSetting().GetIsVisible(new OperationSettings()));
        }
    }
}
