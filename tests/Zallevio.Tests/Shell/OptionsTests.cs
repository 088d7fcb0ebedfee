using System;
using System.IO;
using System.Linq;
using System.Waf.Applications;
using App.StrongName;
using GARREVIA.Infrastructure.Applications.DataModels.OptionTabs;
using GARREVIA.Infrastructure.Presentation.DataModel;
using SqlTuningOptions;
using Xunit;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Tests.SQLTuning;

namespace Zallevio.Tests.Shell
{
    [Collection("Registry")]
    public class OptionsTests : SqlTuningOptionsTest
    {
        /// <summary>Opens the options window as the Options menu does; what the user does in it.</summary>
        private static void ShowOptions(ProgramParts program, Action<App.OptionsViewModel> user)
        {
            program.Dialogs[typeof(IOptionsView)] = view =>
            {
                user((App.OptionsViewModel)view.DataContext);
                return true;
            };
            program.Get<IApplicationService>().ShowOptions();
        }

        [Fact]
        public void TheOptionsChosenInTheWindowAreAppliedAndSaved_AQuotaOutOfItsRangeIsRefused()
        {
            using (var program = new ProgramParts().Start())
            {
                ShowOptions(program, window =>
                {
                    ((GeneralOption)window.SelectedTab.Options).PlanTableSource = PlanTableType.UseZallevioPlanTable;
                    var level = window.OptionTabs.OfType<IntelligenceLevelOptionsTab>().Single();
                    Assert.Equal("Value must be between 0 and 100", Assert.Throws<ArgumentException>(() => level.Quota = 250).Message);
                    level.Quota = 42;
                    window.SaveCommand.Execute(null);
                });

                Assert.Equal(PlanTableType.UseZallevioPlanTable, program.Get<IGeneralOptionService>().Options.PlanTableSource);
                Assert.Equal(PlanTableType.UseZallevioPlanTable, new GeneralOptionService().Options.PlanTableSource);
                Assert.Equal(42, program.Get<SqlTuningOptionService>().Options.IntelligenceLevelOption.Quota);
                Assert.Equal("IOptionsView.Close", program.Shown.Last());
            }
        }

        [Fact]
        public void AUserDefinedQuotaAndHintSurviveSaveAndARestart()
        {
            using (var program = new ProgramParts().Start())
            {
                ShowOptions(program, window =>
                {
                    ((SqlTuningOptions2)window.OptionTabs[2].Options).Criteria = BestSQLCriteria.CPUUsed;
                    var level = window.OptionTabs.OfType<IntelligenceLevelOptionsTab>().Single();
                    Assert.Equal("Level 3", level.CurrentLevelCaption);
                    ((IntelligenceLevelOptions)level.IntelligenceLevelOption).IsUserDefine = true;
                    level.Quota = 42;
                    level.OracleHintNodes.OfType<OracleHintTreeNodeDataModel>().Single(n => n.Caption == "USE_HASH").IsChecked = false;
                    window.SaveCommand.Execute(null);
                });
            }

            using (var program = new ProgramParts().Start())
            {
                var options = program.Get<SqlTuningOptionService>().Options;
                Assert.Equal(BestSQLCriteria.CPUUsed, options.Criteria);
                Assert.Equal(42, options.IntelligenceLevelOption.Quota);
                Assert.False(options.IntelligenceLevelOption.Hints.USE_HASH);
                var page = (SQLTuningViewModel)((IView)program.Get<App.ShellViewModel>().ContentView).GetViewModel();
                Assert.Contains(StringResources.SQLTuning_IntelligentLevel_UserDefine, page.ToolBarCommands.OfType<DynamicToolBarCommand>().Single().Caption);
            }
        }

        [Fact]
        public void RestoreLayouts_DeletesTheSavedLayouts_AndAsksTheOpenPageToRestoreItsOwn()
        {
            string saved = Path.Combine(DefaultValueHolder.CTempBackup, "zt-page" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(saved, "<layout/>");
            using (var program = new ProgramParts().Start())
            {
                var page = (SQLTuningViewModel)((IView)program.Get<App.ShellViewModel>().ContentView).GetViewModel();

                ShowOptions(program, window => ((GeneralOptionTab)window.SelectedTab).RestoreLayoutsCommand.Execute(null));

                Assert.False(File.Exists(saved));
                Assert.NotNull(page.RestoreLayoutTrigger);
            }
        }

        [Fact]
        public void ASpecifiedPlanTableWithoutSchemaAndNameIsNotSaved_TheUserIsToldWhy()
        {
            using (var program = new ProgramParts().Start())
            {
                ShowOptions(program, window =>
                {
                    var general = window.SelectedTab;
                    ((GeneralOption)general.Options).PlanTableSource = PlanTableType.UseSpecifiedPlanTable;
                    window.SelectedTab = window.OptionTabs.Last();
                    window.SaveCommand.Execute(null);
                    Assert.Same(general, window.SelectedTab);
                });

                Assert.Equal(new[] { App.Resources2.SpecifiedPlanTable_Incomplete_Warning }, program.Messages.Messages);
                Assert.Equal("IOptionsView.ShowDialog", program.Shown.Last());
                Assert.Equal(PlanTableType.UseOraclePlanTable, new GeneralOptionService().Options.PlanTableSource);
            }
        }
    }
}
