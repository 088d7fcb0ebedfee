/*
 * Holds the state for extracting SQL from a connection: the chosen fetch type, the connection, an
 * extraction time window, and an observable list of SQL items built from supplied statistics.
 * UpdateSQLList replaces the whole list with new private SQLItem wrappers, each given an ID and
 * starting valid and unselected. UpdateInvalidSqlMessage marks one of those items invalid, and
 * SelectedSQLList filters them by an internal selection flag. Both cast to the nested SQLItem, so
 * they only accept items produced by this class's own UpdateSQLList.
 */
namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Zallevio.Module.Common.Business;
    using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
    using Zallevio.Module.Common.Interface;
    using Zallevio.ConnectionManager.Interfaces;
    using System.Waf.Foundation;
    using Zallevio.Common.Business.Security;

    [Serializable] 
    public class ExtractSQLDataSource : Model, IExtractSQLDataSource
    {
        private ObservableCollection<ISQLItem> FSQLList;
        /// <summary>
        /// Starts as StatspackSGA until a caller sets FetchType.
        /// </summary>
        private SQLWorkloadFetchTypes FFetchType = SQLWorkloadFetchTypes.StatspackSGA;
        private IConnectionDataModel FConnectionToExtractSQL;

        public ExtractSQLDataSource(IConnectionDataModel aConnection)
            : base()
        {
            FSQLList = new ObservableCollection<ISQLItem>();

            ConnectionToExtractSQL = aConnection;
        }

        public SQLWorkloadFetchTypes FetchType
        {
            get
            {
                return FFetchType;
            }
            set
            {
                SetProperty(ref FFetchType, value);
            }
        }

        #region IExtractSQLDataSource Members

        public ObservableCollection<ISQLItem> SQLList
        {
            get { return FSQLList; }
            private set { SetProperty(ref FSQLList, value); }
        }

        public void UpdateSQLList(IList<ISQLStatistics> aSQLStatistics)
        {
            IList<SQLItem> listSQLItem = new List<SQLItem>();
            if (!CommonMethod.IsCollectionEmpty(aSQLStatistics))
            {
                // IDs step by 100 from 100, so three statistics give items with IDs 100, 200 and
                // 300; the counter is local, so every call restarts numbering.
                int id = 100;
            
                foreach(ISQLStatistics statistics in aSQLStatistics)
                {
                    ISQLStatistics item = statistics;

                    SQLItem newSqlItem = new SQLItem(id, item);
                    listSQLItem.Add(newSqlItem);

                    id += 100; 
                }
            }

            // A new collection is always assigned, so SetProperty sees a different reference and
            // raises a change for SQLList; when the input is reported empty, the list becomes
            // empty rather than null.
            SQLList = new ObservableCollection<ISQLItem>(listSQLItem);
            // SelectedSQLList is computed from SQLList and has no setter of its own, so its change
            // must be raised by hand; since new items start unselected, it yields an empty list
            // right after this call.
            this.RaisePropertyChanged(nameof(SelectedSQLList));
        }

        public void UpdateInvalidSqlMessage(ISQLItem sqlItem, InvalidReasons reason, string errMeesage)
        {
            // The cast throws InvalidCastException for any ISQLItem not created by this class,
            // since SQLItem is private.
            SQLItem newItem = ((SQLItem)(sqlItem));
            newItem.IsValid = false;
            newItem.InvalidReason = reason;
            newItem.InvalidMessage = errMeesage;
        }

        public IReadOnlyList<ISQLItem> SelectedSQLList
        {
            get 
            {
                if (CommonMethod.IsCollectionEmpty(SQLList))
                {
                    // Null, not an empty list, signals that there are no items at all; a non-empty
                    // SQLList with nothing selected yields an empty list instead.
                    return null;
                }

                // ToList takes a snapshot, so later selection changes are not reflected in a list
                // already returned.
                return SQLList.Where(c => (((SQLItem)(c)).IsSelected)).ToList();
            }
        }

        [Serializable] 
        private class SQLItem : Model, ISQLItem
        {
            private ISQLStatistics FStatistics;
            private bool FIsValid;
            private InvalidReasons FInvalidReason;
            private string FInvalidMessage;
            private bool FIsSelected;

            public SQLItem(int aID, ISQLStatistics aStatistics)
                : base()
            {
                // New items start valid; within this file only UpdateInvalidSqlMessage sets
                // IsValid to false.
                FIsValid = true;

                ID = aID;
                FStatistics = aStatistics;
            }

            public int ID { get; private set; }

            public ISQLStatistics Statistics
            {
                get
                {
                    return FStatistics;
                }
                set
                {
                    SetProperty(ref FStatistics, value);
                }
            }

            public bool IsValid
            {
                get
                {
                    return FIsValid;
                } 
                set
                {
                    SetProperty(ref FIsValid, value);
                }
            }

            public InvalidReasons InvalidReason
            {
                get 
                { 
                    return FInvalidReason; 
                }
                set 
                { 
                    FInvalidReason = value; 
                }
            }

            public string InvalidMessage
            {
                get 
                { 
                    return FInvalidMessage; 
                }
                set 
                { 
                    SetProperty(ref FInvalidMessage, value);
                }
            }

            internal bool IsSelected
            {
                get
                {
                    return FIsSelected;
                }
                set
                {
                    SetProperty(ref FIsSelected, value);
                }
            }
        }

        public DateTime ExtratStartTime
        {
            get;
            set;
        }

        public DateTime ExtratEndTime
        {
            get;
            set;
        }

        public IConnectionDataModel ConnectionToExtractSQL
        {
            get 
            { 
                return FConnectionToExtractSQL; 
            }
            set
            {
                SetProperty(ref FConnectionToExtractSQL, value);
            }
        }

        #endregion
    }
}
