using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using System.Windows.Input;
using GARREVIA.Infrastructure.Applications.DataModels.OptionTabs;
using Zallevio.Infrastructure.Applications.Views;
using Zallevio.Infrastructure.Interface;
using Zallevio.Interfaces;
using Zallevio.SQLTuning.Interfaces;

namespace App
{
    /// <summary>
    /// The options window: the General, Log, SQL tuning and Intelligence level tabs over a snapshot of the options;
    /// Save applies and saves the snapshot once the General tab's option is filled in.
    /// </summary>
    [Export, PartCreationPolicy(CreationPolicy.NonShared)]
    internal class OptionsViewModel : ViewModel<IOptionsView>
    {
        private readonly IMessageService messageService;
        private readonly Lazy<ILayoutRestorer> layoutRestorer;
        private readonly ObservableCollection<BaseOptionTab> optionTabs = new ObservableCollection<BaseOptionTab>();
        private BaseOptionTab selectedTab;
        private Action applyAndSave;

        [ImportingConstructor]
        public OptionsViewModel(IOptionsView view, IMessageService aMessageService, Lazy<ILayoutRestorer> aLayoutRestorer)
            : base(view)
        {
            messageService = aMessageService;
            layoutRestorer = aLayoutRestorer;
            SaveCommand = new DelegateCommand(Save);
            CancelCommand = new DelegateCommand(() => ViewCore.Close());
            ResetDefaultCommand = new DelegateCommand(() => SelectedTab?.ResetDefault());
        }

        public ObservableCollection<BaseOptionTab> OptionTabs
        {
            get { return optionTabs; }
        }

        public BaseOptionTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                if (SetProperty(ref selectedTab, value))
                {
                    selectedTab?.Select();
                }
            }
        }

        public ICommand SaveCommand { get; }

        public ICommand CancelCommand { get; }

        public ICommand ResetDefaultCommand { get; }

        public void OpenOptions(object aOwner, OptionTabType aOptionTab, IGeneralOption aGeneralOption, ILogOption aLogOption,
            ISQLTuningOptions aSQLTuningOption, Action aApplyAndSave)
        {
            applyAndSave = aApplyAndSave;
            optionTabs.Clear();
            optionTabs.Add(new GeneralOptionTab(aGeneralOption, Licensing.StringResources.OptionsViewModel_OptionTab_General, layoutRestorer.Value, messageService));
            optionTabs.Add(new BaseOptionTab(aLogOption, Licensing.StringResources.OptionsViewModel_OptionTab_Log));
            optionTabs.Add(new BaseOptionTab(aSQLTuningOption, Licensing.StringResources.OptionsViewModel_OptionTab_Simulation));
            optionTabs.Add(new IntelligenceLevelOptionsTab(aSQLTuningOption.IntelligenceLevelOption, GARREVIA.Infrastructure.Presentation.Properties.Resources.OptionWindows_OracleHintIntelligenceLevel));
            SelectedTab = aOptionTab == OptionTabType.EXPLAIN ? optionTabs[2]
                : aOptionTab == OptionTabType.SQL_INTELLIGENCE ? optionTabs.OfType<IntelligenceLevelOptionsTab>().Single()
                : optionTabs[0];
            ViewCore.ShowDialog(aOwner);
        }

        private void Save()
        {
            var generalTab = optionTabs.OfType<GeneralOptionTab>().Single();
            if (!generalTab.Options.IsFullFilled)
            {
                SelectedTab = generalTab;
                messageService.ShowWarning(View, Resources2.SpecifiedPlanTable_Incomplete_Warning);
                return;
            }
            applyAndSave?.Invoke();
            ViewCore.Close();
        }
    }
}
