/*
 * Bundles what a test run of SQL simulations needs, including the connection, plan table name,
 * simulations, parsing schema, bind variables and options, into one object whose properties only
 * it can set. The constructor wraps the force-stop and progress callbacks so that each call is run
 * synchronously on the supplied synchronization context. Abort cancels the shared token source.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Zallevio.Connection.Oracle;
using Zallevio.Infrastructure.Business;
using Zallevio.Infrastructure.Interface;
using Zallevio.Module.Common.Interface;
using Zallevio.SQLTuning.Interfaces;
using Zallevio.Module.Common.Business.DataModel;

namespace Zallevio.SQLTuning.Business.TestRun
{
    public class TestRunParameter
    {
        #region Constructor

        public TestRunParameter(ConnectionProfile aConnection, string aPlanTableFullName, IList<ISQLSimulation> aListSQLSimulation,
            string aParsingSchema, List<string> aAllBindVariableNames, List<BindVariable> aBindVariables, ITestRunOptions aOptions,
            ForceStopSimulation aForceStopAction, TestSimulationCallBack aCallBack, CancellationTokenSource aTokenSource, SynchronizationContext aMainContext)
        {
            Connection = aConnection;
            PlanTableFullName = aPlanTableFullName;
            ListSQLSimulation = aListSQLSimulation;
            ParsingSchema = aParsingSchema;
            AllBindVariableNames = aAllBindVariableNames;
            BindVariables = aBindVariables;
            Options = aOptions;
            Context = aMainContext;
            Canceller = aTokenSource;

            // Send blocks the calling thread until the wrapped delegate has finished on the
            // context. Context is read when the wrapper runs, not when it is built.
            ForceStopAction = delegate(string aCommand, TestRunAbortType aType) { Context.Send(delegate { aForceStopAction(aCommand, aType); }, null); };

            // The progress callback is wrapped the same way, so its arguments reach aCallBack
            // unchanged but on the context's thread.
            CallBackAction = delegate(Type aClass, object[] e) { Context.Send(delegate { aCallBack(aClass, e); }, null); };
        }

        #endregion

        #region Property

        private bool? IgnorePopulateFail { get; set; }
        public ConnectionProfile Connection { get; private set; }
        public string PlanTableFullName { get; private set; }
        public IList<ISQLSimulation> ListSQLSimulation { get; private set; }
        public List<string> AllBindVariableNames { get; private set; }
        public List<BindVariable> BindVariables { get; private set; }
        public ITestRunOptions Options { get; private set; }
        public SynchronizationContext Context { get; private set; }
        /// <summary>
        /// This is the caller's own source, so cancelling it here reaches any token already taken
        /// from it.
        /// </summary>
        public CancellationTokenSource Canceller { get; private set; }
        public ForceStopSimulation ForceStopAction { get; private set; }
        public string ParsingSchema { get; private set; }
        public TestSimulationCallBack CallBackAction { get; private set; }

        #endregion

        #region Public Method

        public void Abort()
        {
            // The guard skips Cancel after the first request, so repeated Abort calls do nothing
            // further.
            if (!Canceller.IsCancellationRequested)
                Canceller.Cancel();
        }

        #endregion
    }
}
