namespace App.StrongName
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text;
    using Zallevio.Infrastructure.Business;
    using Zallevio.Module.Common.Business.DataModel.SQLWorkload;
    using Zallevio.Module.Common.Domain.DataModel.ExtractSQL;
    using Zallevio.Module.Common.Interface;

    internal class SqlSgaWorkloadViewModel : StatisticsFetcherBase
    {
        #region Constructor

        public SqlSgaWorkloadViewModel(Zallevio.ConnectionManager.Interfaces.IConnectionDataModel connectionDataModel)
            : base(connectionDataModel)
        {
            var allUsers = ConnectionHelper.GetDatabaseUsers(connectionDataModel.Connection);
            AllNonSystemUsers = new ObservableCollection<DatabaseUser>(allUsers.Where(db => !db.IsOracleMaintained).ToList());

            var sqlTypes = AwrDataAccess.GetAllCommandTypes(connectionDataModel);
            CommandTypes = new ObservableCollection<SQLCommandType>(sqlTypes);


            var modules = AwrDataAccess.GetAllModuleNames(connectionDataModel);
            AllModules = new ObservableCollection<string>(modules);

            var orderColumns = AwrDataAccess.GetAllOrderByColumns(connectionDataModel);
            AllOrderColumns = new ObservableCollection<OrderColumn>(orderColumns.Select(c => new OrderColumn(c)));

            Options = new SQLWorkloadSGAOptions();
            _Options_SGA.SelectedOrderColumns = AllOrderColumns.Where(c => c.ColumnName == cons_ORDER_COLUMN_BUFFER_GETS).ToList<object>();
        }

        #endregion Constructor

        #region Properties

        private static string cons_ORDER_COLUMN_BUFFER_GETS = "buffer_gets";

        private SQLWorkloadSGAOptions _Options_SGA;


        public override SQLWorkloadFetchTypeOption Options
        {
            get
            {
                return this._Options_SGA;
            }
            set
            {
                this._Options_SGA = (SQLWorkloadSGAOptions)value;
                this._Options_SGA.NotifyAllChanged();
                this.RaisePropertyChanged("Options");
            }
        }

        private ObservableCollection<DatabaseUser> _AllNonSystemUsers;
        public ObservableCollection<DatabaseUser> AllNonSystemUsers
        {
            get { return _AllNonSystemUsers; }
            set
            {
                if (value != this._AllNonSystemUsers)
                {
                    this._AllNonSystemUsers = value;
                    this.RaisePropertyChanged("AllNonSystemUsers");
                }
            }
        }

        private ObservableCollection<SQLCommandType> _CommandTypes;
        public ObservableCollection<SQLCommandType> CommandTypes
        {
            get { return _CommandTypes; }
            set
            {
                if (value != this._CommandTypes)
                {
                    this._CommandTypes = value;
                    this.RaisePropertyChanged("CommandTypes");
                }
            }
        }

        private ObservableCollection<String> _AllModules;
        public ObservableCollection<String> AllModules
        {
            get { return _AllModules; }
            set
            {
                if (value != this._AllModules)
                {
                    this._AllModules = value;
                    this.RaisePropertyChanged("AllModules");
                }
            }
        }

        private ObservableCollection<OrderColumn> _AllOrderColumns;
        public ObservableCollection<OrderColumn> AllOrderColumns
        {
            get { return _AllOrderColumns; }
            set
            {
                if (value != this._AllOrderColumns)
                {
                    this._AllOrderColumns = value;
                    this.RaisePropertyChanged("AllOrderColumns");
                }
            }
        }

        private ObservableCollection<SQLStatistics_SGA> _SQLList = new ObservableCollection<SQLStatistics_SGA>();
        public ObservableCollection<SQLStatistics_SGA> SQLList
        {
            get { return _SQLList; }
            private set
            {
                if (value != this._SQLList)
                {
                    this._SQLList = value;
                    this.RaisePropertyChanged("SQLList");
                }
            }
        }

        private Array _columnOrderTypes;
        public Array ColumnOrderTypes
        {
            get
            {
                if (this._columnOrderTypes == null)
                {
                    this._columnOrderTypes = Enum.GetValues(typeof(ColumnOrderType));
                }
                return this._columnOrderTypes;
            }
        }


        private DateTime _ExtractTime = DateTime.MinValue;
        public DateTime ExtractTime
        {
            get { return this._ExtractTime; }
            private set
            {
                this.SetProperty(ref this._ExtractTime, value, "ExtractTime");
            }
        }


        #endregion Properties

        #region Methods

        public override void Refresh()
        {
            var results = AwrDataAccess.GetTopSQL_SGA(connectionDataModel, GetWhereClause(), GetOrderByClause(), GetQueryLimitClause());
            this.ExtractTime = ConnectionHelper.GetSysDate(connectionDataModel);
            if (results != null)
            {
                this.SQLList = new ObservableCollection<SQLStatistics_SGA>(results);
            }
        }

        private string GetWhereClause()
        {
            const string AND = " AND ";

            StringBuilder strWhere = new StringBuilder();

            if (_Options_SGA.SelectedUsers != null && _Options_SGA.SelectedUsers.Count > 0)
            {
                if (strWhere.Length > 0)
                    strWhere.Append(AND);
                var userIds = _Options_SGA.SelectedUsers.Select(c => ((DatabaseUser)c).UserID);
                strWhere.AppendFormat("{0} IN ({1})", "PARSING_USER_ID", string.Join(",", userIds));
            }
            else
            {
                var sysUsers = ConnectionHelper.GetAllSystemUsers(connectionDataModel.Connection);
                if (!CollectionHelper.IsNullOrEmpty(sysUsers))
                {
                    var userIds = sysUsers.Select(c => c.UserID);
                    if (strWhere.Length > 0)
                        strWhere.Append(AND);
                    strWhere.AppendFormat("{0} IN ({1})", "PARSING_USER_ID", string.Join(",", userIds));
                }
            }

            if (_Options_SGA.SelectedCommandTypes != null && _Options_SGA.SelectedCommandTypes.Count > 0)
            {
                var commandTypes = _Options_SGA.SelectedCommandTypes.Select(c => ((SQLCommandType)c).CommandType).ToList();
                if (strWhere.Length > 0)
                    strWhere.Append(AND);
                strWhere.AppendFormat("{0} IN ({1})", "COMMAND_TYPE", string.Join(",", commandTypes));
            }
            else
            {
                var commandTypes = Enum.GetNames(typeof(SupportCommandTypes));
                var commandTypeString = String.Join(",", commandTypes.Select(c => string.Format("'{0}'", c)));
                if (strWhere.Length > 0)
                    strWhere.Append(AND);
                strWhere.AppendFormat("{0} IN ({1})", "COMMAND_TYPE_NAME", string.Join(",", commandTypeString));
            }

            if (_Options_SGA.SelectedModules != null && _Options_SGA.SelectedModules.Count > 0)
            {
                if (strWhere.Length > 0)
                    strWhere.Append(AND);
                strWhere.AppendFormat("{0} IN ({1})", "MODULE", String.Join(",", _Options_SGA.SelectedModules.Select(c => string.Format("'{0}'", Convert.ToString(c).Replace("'", "''")))));
            }
            else
            {
                if (strWhere.Length > 0)
                    strWhere.Append(AND);
                strWhere.AppendFormat("{0} = '{1}'", "MODULE", SharedConstants.CONST_APPLICATION_MODULE);
            }

            if (strWhere.Length > 0)
                strWhere.Append(AND);
            strWhere.Append("SCHEMA_NAME != 'SYS'");

            return strWhere.ToString();
        }

        private string GetOrderByClause()
        {
            if (_Options_SGA.SelectedOrderColumns == null || _Options_SGA.SelectedOrderColumns.Count() < 1)
            {
                return string.Empty;
            }
            else
            {
                var orderByClause = string.Join(",", _Options_SGA.SelectedOrderColumns.Select(c => string.Format("{0} {1}", ((OrderColumn)c).ColumnName, ((OrderColumn)c).OrderType)));

                return orderByClause;
            }
        }

        private string GetQueryLimitClause()
        {
            if (_Options_SGA.LimitType == RowLimitType.NoLimit)
                return null;

            StringBuilder limitClause = new StringBuilder();
            if (_Options_SGA.LimitType == RowLimitType.LimitRow && _Options_SGA.TopN > 0)
            {
                limitClause.AppendFormat("OFFSET 0 ROWS FETCH NEXT {0} ROWS ONLY", _Options_SGA.TopN);
            }
            else if (_Options_SGA.LimitType == RowLimitType.LimitPercentage && _Options_SGA.TopPercentage > 0)
            {
                limitClause.AppendFormat("FETCH FIRST {0} PERCENT ROWS ONLY", _Options_SGA.TopPercentage);
            }
            return limitClause.ToString();

        }

        public override IList<ISQLStatistics> GetStatistics()
        {
            if (CollectionHelper.IsNullOrEmpty(this.SQLList))
                return null;

            return this.SQLList.Cast<ISQLStatistics>().ToList();
        }

        #endregion Methods
    }
}
