using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zallevio.ConnectionManager.Interfaces;

namespace Zallevio.Module.Common.Interface
{
    public interface IExtractSQLDataSource
    {
        ObservableCollection<ISQLItem> SQLList { get; }
        IReadOnlyList<ISQLItem> SelectedSQLList { get; }
        DateTime ExtratStartTime { get; set; }
        DateTime ExtratEndTime { get; set; }
        IConnectionDataModel ConnectionToExtractSQL { get; set; }
        void UpdateSQLList(IList<ISQLStatistics> aSQLStatistics);
        void UpdateInvalidSqlMessage(ISQLItem sqlItem, InvalidReasons reason, string errMeesage);
    }
}
