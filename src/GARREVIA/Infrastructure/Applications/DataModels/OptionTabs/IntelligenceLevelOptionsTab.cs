/*
 * Exposes an intelligence-level options object as a bindable tab. The chosen level is held as an
 * index into the list of every PredefinedLevels value, and it is kept in step with the options'
 * PredefinedLevel in both directions. When the options report a new level, the index is updated.
 * When the index changes, CurrentLevelSelected is raised, and the tab's own handler writes that
 * level back to the options through reflection. Quota is passed through with a range check. The
 * hint tree nodes are built once, on first read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallevio.SQLTuning.Interfaces;
using System.Reflection;
using System.Waf.Foundation;
using App;
using System.ComponentModel.Composition;
using System.ComponentModel;
using GARREVIA.Infrastructure.Presentation.DataModel;

namespace GARREVIA.Infrastructure.Applications.DataModels.OptionTabs
{
    public class IntelligenceLevelOptionsTab : BaseOptionTab
    {
        private PropertyInfo mSetter;
        private int _CurrentSelectedID;
        private List<PredefinedLevels> mPredefinedLevelList;
        private List<BaseTreeNodeDataModel> mOracleHintNodes;
        private IIntelligenceLevelOption mOptions;

        public IntelligenceLevelOptionsTab(IIntelligenceLevelOption aOption, string aTabTitle)
            : base(aOption, aTabTitle)
        {
            mOptions = aOption;
            // IndexOf gives -1 for a value that is not a declared enum member.
            _CurrentSelectedID = GetLevelSelectedID(aOption.PredefinedLevel);
            aOption.PropertyChanged += AOption_PropertyChanged;
            PropertyChanged += IntelligenceLevelOptionsTab_PropertyChanged;
        }

        private void AOption_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Property names are compared through the expression helper, so renaming a property
            // keeps these checks in step.
            if (e.PropertyName == Licensing.PropertyExpressions.GetPropertyName(() => mOptions.PredefinedLevel))
            {
                CurrentSelectedID = GetLevelSelectedID(mOptions.PredefinedLevel);
            }
            else if (e.PropertyName == Licensing.PropertyExpressions.GetPropertyName(() => mOptions.Quota))
            {
                // The Quota change is raised again under this tab's own Quota, so bindings to the
                // tab refresh.
                RaisePropertyChanged(Licensing.PropertyExpressions.GetPropertyName(() => Quota));
            }
        }

        private void IntelligenceLevelOptionsTab_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // This is where an index change reaches the options. CurrentSelectedID raises this
            // name after it changes.
            if (e.PropertyName == Licensing.PropertyExpressions.GetPropertyName(() => CurrentLevelSelected))
            {
                SetPredefinedLevel(CurrentLevelSelected);
            }
        }

        private void SetPredefinedLevel(PredefinedLevels aLevel)
        {
            if (mSetter == null)
            {
                // The property is looked up once on the runtime type of the options and then
                // cached for later writes.
                mSetter = mOptions.GetType().GetProperty(Licensing.PropertyExpressions.GetPropertyName(() => mOptions.PredefinedLevel));
            }

            mSetter.SetValue(mOptions, aLevel);
        }

        public int CurrentSelectedID
        {
            get { return _CurrentSelectedID; }
            set
            {
                // The equality guard means that when the same level comes back from the options,
                // nothing is raised, which ends the round trip.
                if (_CurrentSelectedID != value)
                {
                    SetProperty(ref _CurrentSelectedID, value);
                    // This must come after the stored value changes, because the handler for it
                    // reads CurrentLevelSelected to write the new level to the options.
                    RaisePropertyChanged(Licensing.PropertyExpressions.GetPropertyName(() => CurrentLevelSelected));
                    RaisePropertyChanged(Licensing.PropertyExpressions.GetPropertyName(() => CurrentLevelCaption));
                }
            }
        }

        public int MaxNumber
        {
            // This is the highest valid index. For example, with four enum members the indexes run
            // from 0 to 3.
            get { return PredefinedLevelList.Count - 1; }
        }

        public int MinNumber
        {
            get { return 0; }
        }

        public PredefinedLevels CurrentLevelSelected
        {
            get { return PredefinedLevelList[CurrentSelectedID]; }
        }

        public string CurrentLevelCaption
        {
            // The resource key is the prefix followed by the enum name. ResourceManager returns
            // null when no such key exists.
            get { return GARREVIA.Infrastructure.Presentation.Properties.Resources.ResourceManager.GetString("OracleHintsLevel_" + CurrentLevelSelected, GARREVIA.Infrastructure.Presentation.Properties.Resources.Culture); }
        }

        public int GetLevelSelectedID(PredefinedLevels aPredefinedLevel)
        {
            return PredefinedLevelList.IndexOf(aPredefinedLevel);
        }

        public List<PredefinedLevels> PredefinedLevelList
        {
            get
            {
                if (mPredefinedLevelList == null)
                {
                    // Enum.GetValues returns members in order of their underlying values, so the
                    // index follows that numeric order.
                    var levels = Enum.GetValues(typeof(PredefinedLevels));
                    mPredefinedLevelList = new List<PredefinedLevels>();
                    foreach (PredefinedLevels item in levels)
                    {
                        mPredefinedLevelList.Add(item);
                    }
                }

                return mPredefinedLevelList;
            }
        }

        /// <summary>
        /// The quota of the options; a value outside their QuotaRange is refused with the options window's error tooltip.
        /// </summary>
        public int Quota
        {
            get { return mOptions.Quota; }
            set
            {
                // This cast throws InvalidCastException if the options are any other concrete
                // type.
                var options = (SqlTuningOptions.IntelligenceLevelOptions)mOptions;
                // Both bounds are inclusive. A value equal to MinValue or MaxValue is accepted.
                if (value < options.QuotaRange.MinValue || value > options.QuotaRange.MaxValue)
                {
                    throw new ArgumentException(string.Format(GARREVIA.Infrastructure.Presentation.Properties.Resources.OptionsWindowSpinEdit_ErrorTooltip,
                        options.QuotaRange.MinValue, options.QuotaRange.MaxValue));
                }

                options.Quota = value;
            }
        }

        /// <summary>
        /// The hints of the options, each group's node followed by a check-box node for each of its hints.
        /// </summary>
        public List<BaseTreeNodeDataModel> OracleHintNodes
        {
            get
            {
                if (mOracleHintNodes == null)
                {
                    mOracleHintNodes = new List<BaseTreeNodeDataModel>();
                    // GroupBy keeps groups in the order of their first hint, and keeps each hint's
                    // original order within its group.
                    var hints = mOptions.Hints.GetOracleHintsProperty().Select(p => new OracleHintTreeNodeDataModel(p, mOptions.Hints));
                    foreach (var group in hints.GroupBy(n => n.GroupName))
                    {
                        // The group header comes before its own hints in the flat list.
                        mOracleHintNodes.Add(new TreeGroupNodeDataModel(group.Key, null));
                        mOracleHintNodes.AddRange(group);
                    }
                }

                return mOracleHintNodes;
            }
        }

        public IIntelligenceLevelOption IntelligenceLevelOption
        {
            get { return mOptions; }
        }
    }
}
