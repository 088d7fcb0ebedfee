/*
 * Holds plan viewer settings in three groups (operation, database object, statistics) and stores
 * them as an XML string through a settings manager. The constructor that takes a manager attaches
 * the three groups, then loads: a null or empty stored string resets each group, and otherwise the
 * text is deserialized into a temporary instance whose groups feed the current groups' Update.
 * Save serializes this instance and passes the text to the manager.
 */
using System;
using Zallevio.ControlLibrary.Common;
using Zallevio.ControlLibrary.Common.Utils;

namespace Zallevio.ControlLibrary.ExecutionPlanViewer.Model.Settings
{
    [Serializable]
    public class PlanViewerSettings : BaseNotifyPropertyChanged
    {
        [NonSerialized]
        private IPlanViewerSettingsManager FSettingsManager;

        public PlanViewerSettings(IPlanViewerSettingsManager aWrapper)
            : this()
        {
            // Load and Save both call through this manager, so it has to be set before Load runs
            // below.
            FSettingsManager = aWrapper;

            AttachSubPropertyChanged(Operation);
            AttachSubPropertyChanged(Statistics);
            AttachSubPropertyChanged(DBObject);

            Load();
        }

        private OperationSettings FOperation = new OperationSettings();

        private DBObjectSettings FDBObject = new DBObjectSettings();

        private StatisticsSettings FStatistics = new StatisticsSettings();

        private readonly XmlSerializeWrapper<PlanViewerSettings> FSettingsSerializer = new XmlSerializeWrapper<PlanViewerSettings>();

        /// <summary>
        /// This constructor leaves the manager unset, so Load and Save need an instance built by
        /// the other constructor.
        /// </summary>
        public PlanViewerSettings() { }

        public OperationSettings Operation
        {
            get { return FOperation; }
            set
            {
                // The comparison is by reference, so assigning the instance already held does no
                // detach, attach or notification.
                if (value != FOperation)
                {
                    DettachSubPropertyChanged(FOperation);
                    FOperation = value;
                    AttachSubPropertyChanged(FOperation);
                    NotifyPropertyChanged("Operation");
                }
            }
        }

        public DBObjectSettings DBObject
        {
            get { return FDBObject; }
            set
            {
                if (value != FDBObject)
                {
                    DettachSubPropertyChanged(FDBObject);
                    FDBObject = value;
                    AttachSubPropertyChanged(FDBObject);
                    NotifyPropertyChanged("DBObject");
                }
            }
        }

        public StatisticsSettings Statistics
        {
            get { return FStatistics; }
            set
            {
                if (value != FStatistics)
                {
                    DettachSubPropertyChanged(FStatistics);
                    FStatistics = value;
                    AttachSubPropertyChanged(FStatistics);
                    NotifyPropertyChanged("Statistics");
                }
            }
        }

        public void Save()
        {
            string data = FSettingsSerializer.ToXmlString(this);
            FSettingsManager.SaveSettings(data);
        }

        public void Load()
        {
            string sSettings = FSettingsManager.LoadSettings();
            if (String.IsNullOrEmpty(sSettings))
            {
                ResetDefault();
                return;
            }
            // The values go into the existing group objects rather than replacing them, so the
            // groups attached in the constructor stay attached.
            var settingsObject = FSettingsSerializer.LoadFromXmlString(sSettings);
            Update(settingsObject);
        }

        /// <summary>
        /// Any source instance works here; Load passes the one it deserialized.
        /// </summary>
        public void Update(PlanViewerSettings defaultSettings)
        {
            Operation.Update(defaultSettings.Operation);
            DBObject.Update(defaultSettings.DBObject);
            Statistics.Update(defaultSettings.Statistics);
        }

        public void ResetDefault()
        {
            Operation.Reset();
            DBObject.Reset();
            Statistics.Reset();
        }
    }
}
