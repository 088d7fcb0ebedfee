using System;
using System.Threading;
using Zallevio.Common.Business.DataModel;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Business.TestRun
{
    public delegate void DisableAbrotButton();
    public delegate void UpdateSimulationRunMessage(string aSimulationName, string message);
    /// <summary>
    /// Delegate to Update test run step.
    ///     Will be called when the releated simulation's test run step is changed
    /// </summary>
    /// <param name="aSimulationName"></param>
    /// <param name="aStep"></param>
    public delegate void UpdateSimulationRunStep(string aSimulationName, TestRunStep aStep);
    /// <summary>
    /// Passes the CancellationTokenSource itself, so the receiver can cancel the run, not just
    /// observe it.
    /// </summary>
    public delegate void SetCurrentRunSimulation(string aSimulationName, CancellationTokenSource aCanceller, TestRunMode mode
        ,int aTotalRunTimes, TerminationCriteriaMode criteriaMode, long aTerminateTime);
    
   
  
    /// <summary>
    /// The params array lets callers list arguments inline, but they arrive as objects, so their
    /// types are checked only at run time.
    /// </summary>
    public delegate void TestSimulationCallBack(Type aDelegateType, params object[] paramters);

    /// <summary>
    /// Each member fixes the runtime type of the value passed to UpdateSimulationProperty.
    /// </summary>
    public enum SimulationUpdatedMessage
    {
        Statistic,
        EstimatePlanViewData,
        ActualPlanViewData,
        DBObjects,
        Terminated,
        RunTimes
    }
    /// <param name="message"></param>
    /// <param name="aSimulationName"></param>
    /// <param name="value">
    /// Depend on the message as follow
    /// SimulationUpdatedMessage.Statistic: SimulationStatistics
    /// SimulationUpdatedMessage.EstimatePlanViewData: IList<PlanViewData>
    /// SimulationUpdatedMessage.ActualPlanViewData: IList<PlanViewData>
    /// SimulationUpdatedMessage.DBObjects: IList<DBObjectInfo>
    /// SimulationUpdatedMessage.Terminated: string
    /// SimulationUpdatedMessage.RunTimes: string
    /// </param>
    public delegate void UpdateSimulationProperty(SimulationUpdatedMessage message, string aSimulationName, object value);
    public delegate void ForceStopSimulation(string aSimulationName, TestRunAbortType abortType);
    
    
}
