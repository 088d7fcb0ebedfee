/*
 * Carries the inputs for a test run over several SQL alternatives: every constructor argument
 * except the last two goes unchanged to the TestRunParameter base, and the class adds two
 * elapsed-time values that are fixed once the object is built.
 */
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
    public class TestRunMultiAlternativesParameter : TestRunParameter
    {
        #region Constructor

        /// <summary>
        /// Both elapsed-time arguments are optional and default to -1, so a caller that omits them
        /// gets -1 in the matching property.
        /// </summary>
        public TestRunMultiAlternativesParameter(ConnectionProfile aConnection, string aPlanTableFullName, IList<ISQLSimulation> aListSQLSimulation,
            string aParsingSchema, List<string> aAllBindVariableNames, List<BindVariable> aBindVariables, ITestRunOptions aOptions,
            ForceStopSimulation aForceStopAction, TestSimulationCallBack aCallBack, CancellationTokenSource aTokenSource, SynchronizationContext aMainContext,
            long aFastestElapsedTime = -1, long aOrignalElapsedTime =-1) :
            base(aConnection, aPlanTableFullName, aListSQLSimulation, aParsingSchema, aAllBindVariableNames, aBindVariables, aOptions, 
            aForceStopAction, aCallBack, aTokenSource, aMainContext)
        {
            FastestElapsedTime = aFastestElapsedTime;
            OrignalElapsedTime = aOrignalElapsedTime;
        }


        #endregion

        #region Property

        /// <summary>
        /// The private setters mean only the constructor assigns these values; nothing else in this
        /// class changes them.
        /// </summary>
        public long FastestElapsedTime { get; private set; }
        public long OrignalElapsedTime { get; private set; }

        #endregion

    }
}
