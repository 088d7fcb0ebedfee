using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xunit;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Tests.Options;

namespace Zallevio.Tests.Shell
{
    [Collection("Registry")]
    public class OptionsTests : RegistryTest
    {
        /// <summary>What the three kinds of options share.</summary>
        private class Option : IBaseOption
        {
            public bool? EnabledBySnapshot;
            public event PropertyChangedEventHandler PropertyChanged;
            public bool IsFullFilled => true;
            public bool IsEnable { get; set; } = true;
            public void ResetDefault() { }
            public void UpdateOptionsEnable(bool isEnable) => EnabledBySnapshot = isEnable;
            public void Switch(bool isEnable)
            {
                IsEnable = isEnable;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsEnable)));
            }
        }

        private class GeneralOption : Option, IGeneralOption
        {
            public PlanTableType PlanTableSource => PlanTableType.UseOraclePlanTable;
            public string PlanTableSchema => null;
            public string PlanTableName => null;
            public bool CheckPrivilegesWhenConnect { get; set; }
        }

        private class LogOption : Option, ILogOption
        {
            public LogLevel Level => default(LogLevel);
            public string LogDirectory => null;
            public int MaxTotalLogSize => 0;
        }

        private class TuningOption : Option, ISQLTuningOptions
        {
            public BestSQLCriteria Criteria => default(BestSQLCriteria);
            public bool EnableFullPower => false;
            public IIntelligenceLevelOption IntelligenceLevelOption => null;
            public void SaveEnableFullPower() { }
        }

        /// <summary>Keeps the applied options and records the calls.</summary>
        private class Service<T, TOption> : IBaseOptionService<T> where TOption : Option, T, new()
        {
            public readonly TOption Live = new TOption();
            public readonly List<string> Calls = new List<string>();
            public T Applied;
            public T Options => Live;
            public T GetOptionsClone() => new TOption();
            public void Update(T aOption) { Applied = aOption; Calls.Add("update"); }
            public void Save() => Calls.Add("save");
        }

        private class GeneralService : Service<IGeneralOption, GeneralOption>, IGeneralOptionService
        {
            public void SaveCheckPrivilegesWhenConnectOption(bool aCheckPrivilegesWhenConnect) { }
        }

        private class LogService : Service<ILogOption, LogOption>, ILogOptionService
        {
        }

        private class TuningService : Service<ISQLTuningOptions, TuningOption>, ISQLTuningOptionService
        {
            public Action OpenOptionsWindow { set { } }
            public Action OpenIntelligentLevelOptionWindow { set { } }
        }

        private class OptionsView : IOptionsView
        {
            public object DataContext { get; set; }
            public bool IsClosed;
            public void ShowDialog(object owner) { }
            public void Close() => IsClosed = true;
        }

        private readonly GeneralService general = new GeneralService();
        private readonly LogService log = new LogService();
        private readonly TuningService tuning = new TuningService();
        private readonly App.OptionsCoordinator coordinator;

        public OptionsTests()
        {
            coordinator = new App.OptionsCoordinator(null, log, general, tuning);
        }

        [Fact]
        public void AnOptionsSnapshotIsAppliedAndSaved()
        {
            var snapshot = coordinator.CreateSnapshot();
            snapshot.GeneralOption.CheckPrivilegesWhenConnect = true;
            Assert.False(general.Options.CheckPrivilegesWhenConnect);

            coordinator.ApplyAndSaveOptions();

            Assert.Same(snapshot.GeneralOption, general.Applied);
            Assert.Same(snapshot.LogOption, log.Applied);
            Assert.Same(snapshot.SQLTuningOption, tuning.Applied);
            Assert.Equal(new[] { "update", "save" }, general.Calls);
            Assert.Equal(new[] { "update", "save" }, log.Calls);
            Assert.Equal(new[] { "update", "save" }, tuning.Calls);
        }

        [Fact]
        public void SwitchingAnOptionOnOrOffReachesTheOpenSnapshotUntilItIsReleased()
        {
            var snapshot = coordinator.CreateSnapshot();

            general.Live.Switch(false);
            tuning.Live.Switch(false);
            Assert.Equal(false, ((Option)snapshot.GeneralOption).EnabledBySnapshot);
            Assert.Equal(false, ((Option)snapshot.SQLTuningOption).EnabledBySnapshot);

            coordinator.ReleaseOptions();
            general.Live.Switch(true);
            Assert.Equal(false, ((Option)snapshot.GeneralOption).EnabledBySnapshot);
        }

        [Fact]
        public void ASpecifiedPlanTableWithoutSchemaAndNameIsNotSaved_TheUserIsToldWhy()
        {
            var generalService = new App.StrongName.GeneralOptionService();
            var options = new App.OptionsCoordinator(null, new App.StrongName.LogOptionService(), generalService,
                new SqlTuningOptions.SqlTuningOptionService());
            var messages = new RecordingMessages();
            var view = new OptionsView();
            var optionsViewModel = new App.OptionsViewModel(view, messages, new Lazy<ILayoutRestorer>(() => null));
            var snapshot = options.CreateSnapshot();
            optionsViewModel.OpenOptions(null, OptionTabType.EXPLAIN, snapshot.GeneralOption, snapshot.LogOption, snapshot.SQLTuningOption,
                options.ApplyAndSaveOptions);

            ((App.StrongName.GeneralOption)snapshot.GeneralOption).PlanTableSource = PlanTableType.UseSpecifiedPlanTable;
            optionsViewModel.SaveCommand.Execute(null);

            Assert.Equal(new[] { App.Resources2.SpecifiedPlanTable_Incomplete_Warning }, messages.Messages);
            Assert.Same(snapshot.GeneralOption, optionsViewModel.SelectedTab.Options);
            Assert.False(view.IsClosed);
            Assert.Equal(PlanTableType.UseOraclePlanTable, generalService.Options.PlanTableSource);
            Assert.Equal(PlanTableType.UseOraclePlanTable, new App.StrongName.GeneralOptionService().Options.PlanTableSource);
        }
    }
}
