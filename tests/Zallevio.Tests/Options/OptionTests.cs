using System;
using System.IO;
using App.StrongName;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Applications.Views;
using Xunit;

namespace Zallevio.Tests.Options
{
    [Collection("Registry")]
    public class OptionTests : RegistryTest
    {
        [Fact]
        public void GeneralOptions_AreSavedToTheRegistryAndReadBack()
        {
            var service = new GeneralOptionService();
            Assert.Equal(PlanTableType.UseOraclePlanTable, service.Options.PlanTableSource);
            Assert.True(service.Options.CheckPrivilegesWhenConnect);
            Assert.Equal("True", StoredValue("Check Privileges When Connect")); // a missing value is written with its default

            // as the options dialog does: edit a clone, update the service's options from it, save
            var edited = (GeneralOption)service.GetOptionsClone();
            edited.PlanTableSource = PlanTableType.UseSpecifiedPlanTable;
            edited.PlanTableSchema = " scott ";
            edited.PlanTableName = "MY_PLANS";
            edited.CheckPrivilegesWhenConnect = false;
            Assert.Equal(PlanTableType.UseOraclePlanTable, service.Options.PlanTableSource);
            service.Update(edited);
            service.Save();

            var reloaded = new GeneralOptionService().Options;
            Assert.Equal(PlanTableType.UseSpecifiedPlanTable, reloaded.PlanTableSource);
            Assert.Equal("scott", reloaded.PlanTableSchema);
            Assert.Equal("MY_PLANS", reloaded.PlanTableName);
            Assert.False(reloaded.CheckPrivilegesWhenConnect);
        }

        [Fact]
        public void LogOptions_AreSavedAndReadBack_WithTheLogFolderAsDynamicDefault()
        {
            var service = new LogOptionService();
            Assert.Equal(LogLevel.Error, service.Options.Level);
            Assert.Equal(DefaultValueHolder.Marker, service.Options.LogDirectory);
            Assert.Equal(3, service.Options.MaxTotalLogSize);

            string folder = NewTempFolder();
            var edited = (LogOption)service.GetOptionsClone();
            edited.Level = LogLevel.Info;
            edited.LogDirectory = folder;
            edited.MaxTotalLogSize = 7;
            service.Update(edited);
            service.Save();
            Assert.NotEmpty(Directory.GetFiles(folder, "ZALLEVIOLogFiles*.log")); // saving applies the settings to the log files

            var reloaded = new LogOptionService().Options;
            Assert.Equal(LogLevel.Info, reloaded.Level);
            Assert.Equal(folder, reloaded.LogDirectory);
            Assert.Equal(7, reloaded.MaxTotalLogSize);

            edited.Level = LogLevel.None; // logging off again before the folder goes
            service.Update(edited);
            service.Save();
            Directory.Delete(folder, true);
        }

        [Fact]
        public void IsFullFilled_RequiresASpecifiedPlanTableAndAnExistingLogFolder()
        {
            var general = new GeneralOption();
            general.ResetDefault();
            Assert.True(general.IsFullFilled);
            general.PlanTableSource = PlanTableType.UseSpecifiedPlanTable;
            Assert.False(general.IsFullFilled);
            general.PlanTableSchema = "SCOTT";
            general.PlanTableName = "PLANS";
            Assert.True(general.IsFullFilled);

            var log = new LogOption { Level = LogLevel.Error, LogDirectory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) };
            Assert.False(log.IsFullFilled);
            log.Level = LogLevel.None;
            Assert.True(log.IsFullFilled);
        }

        [Fact]
        public void ResetDefault_RestoresTheDefaults_AndUpdateRefusesAnotherOptionType()
        {
            var log = new LogOption { Level = LogLevel.Debug, LogDirectory = "elsewhere", MaxTotalLogSize = 9 };
            log.ResetDefault();
            Assert.Equal(LogLevel.Error, log.Level);
            Assert.Equal(DefaultValueHolder.Marker, log.LogDirectory);
            Assert.Equal(3, log.MaxTotalLogSize);

            Assert.Throws<ArgumentException>(() => log.Update(new GeneralOption()));
        }

        private class AwrLicenseView : IAWRLicenseView
        {
            public object DataContext { get; set; }
            public AwrLicenseViewModel ViewModel;
            public bool Answer;
            public event EventHandler Closed;

            public bool ShowDialog(object owner)
            {
                ViewModel.ShowAWRLicenseWarning = false; // the user ticks off "show next time"
                return Answer;
            }
        }

        private static bool ShowLicenseDialog(bool answer, OracleLicenseOptionService optionService)
        {
            var view = new AwrLicenseView { Answer = answer };
            view.ViewModel = new AwrLicenseViewModel(view, optionService);
            return view.ViewModel.ShowLicenseDialog(null);
        }

        [Fact]
        public void AwrLicenseWarning_TurnedOffInTheDialog_IsSaved_OnlyWhenConfirmed()
        {
            var optionService = new OracleLicenseOptionService();
            Assert.True(optionService.Options.ShowAWRLicenseWarning);

            Assert.False(ShowLicenseDialog(false, optionService));
            Assert.True(new OracleLicenseOptionService().Options.ShowAWRLicenseWarning);

            Assert.True(ShowLicenseDialog(true, optionService));
            Assert.False(new OracleLicenseOptionService().Options.ShowAWRLicenseWarning);
        }
    }
}
