/*
 * Bundles everything a SQL workload initialization run needs: the SQL items, a connection profile,
 * a plan table name and a flag for excluding system objects. It also holds callbacks for progress,
 * for saving plans and for reporting invalid SQL. The three int progress callbacks are wrapped so
 * that the real handler runs through the supplied SynchronizationContext, whichever thread calls
 * them. All fields are readonly and exposed through get-only properties, so an instance does not
 * change after it is built.
 */
using System;
using System.Collections.Generic;
using Zallevio.Connection.Oracle;
using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
using Zallevio.Module.Common.Interface;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    public class InitializeSQLsParameter
    {
        readonly IReadOnlyList<ISQLItem> FSQLList;
        readonly ConnectionProfile FConnection;
        readonly string FPlanTableFullName;
        readonly bool FIsExcludeSystemObjects;
        readonly Action<int> FUpdateInitializeStatusCallBack;
        readonly Action<int> FUpdateValidSQLCountCallBack;
        readonly Action<int> FUpdateTotalDBObjectsCallBack;
        readonly Action<string, PlanViewerSource> FSavePlanToLocal;
        readonly Action<ISQLItem, InvalidReasons, string> FUpdateInvalidSqlMessage;
        readonly System.Threading.SynchronizationContext FContext;
        #region Constructor

        public InitializeSQLsParameter(IReadOnlyList<ISQLItem> aSQLList,
                                        bool isExecludeSystemObjects,
                                        ConnectionProfile aConnProfile,
                                        string aPlanTableFullName,
                                        Action<int> aUpdateInitializeStatusCallBack,
                                        Action<int> aUpdateValidSQLCountCallBack,
                                        Action<int> aUpdateTotalDBObjectsCallBack,
                                        Action<string, PlanViewerSource> aSavePlan,
                                        Action<ISQLItem, InvalidReasons, string> aUpdateInvalidSqlMessage,
                                        System.Threading.SynchronizationContext aMainContext)
        {
            FSQLList = aSQLList;
            FIsExcludeSystemObjects = isExecludeSystemObjects;
            FConnection = aConnProfile;
            FPlanTableFullName = aPlanTableFullName;
            // Send runs the handler synchronously on the context and blocks the calling thread
            // until the handler returns, so a worker that reports progress waits for it. If the
            // context's thread is itself waiting on that worker, the call cannot complete. A null
            // aMainContext is not rejected here; it throws only when a wrapped callback is first
            // invoked.
            FUpdateInitializeStatusCallBack = new Action<int>(value => aMainContext.Send(_ => aUpdateInitializeStatusCallBack(value), null));
            FUpdateValidSQLCountCallBack = new Action<int>(value => aMainContext.Send(_ => aUpdateValidSQLCountCallBack(value), null));
            FUpdateTotalDBObjectsCallBack = new Action<int>(value => aMainContext.Send(_ => aUpdateTotalDBObjectsCallBack(value), null));
            // This callback, like UpdateInvalidSqlMessage below, is stored unwrapped, so it runs
            // on whichever thread invokes it.
            FSavePlanToLocal = aSavePlan;
            FContext = aMainContext;

            FUpdateInvalidSqlMessage = aUpdateInvalidSqlMessage;
        }
        #endregion

        public IReadOnlyList<ISQLItem> SQLList => FSQLList;
        public ConnectionProfile Connection => FConnection;
        public string PlanTableFullName => FPlanTableFullName;
        public Action<int> UpdateInitializeStatusCallBack => FUpdateInitializeStatusCallBack;
        public Action<int> UpdateValidSQLCountCallBack => FUpdateValidSQLCountCallBack;
        public Action<int> UpdateTotalDBObjectsCallBack => FUpdateTotalDBObjectsCallBack;
        public Action<string, PlanViewerSource> SavePlanToLocal => FSavePlanToLocal;
        public System.Threading.SynchronizationContext Context => FContext;
        public bool IsExcludeSystemObjects => FIsExcludeSystemObjects;
        public Action<ISQLItem, InvalidReasons, string> UpdateInvalidSqlMessage => FUpdateInvalidSqlMessage;
    }
}
