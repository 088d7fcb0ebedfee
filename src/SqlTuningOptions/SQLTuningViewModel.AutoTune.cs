/*
 * Drives the automatic tuning run for SQL alternatives and keeps the view model's simulations and
 * progress bar in step with it. RunAutoTune checks the statement and connection, then starts a
 * background task through TuneImplementation and StartMultiAlternativesRun, with the UI
 * SynchronizationContext captured first. While the task runs, updates arrive through
 * DispatchRunUpdate, which routes them to handlers that find a simulation by name and write its
 * plan, statistics and run state. The progress fields isTestRunning, completedAlternatives and
 * totalAlternatives are shared by BeginProgress, UpdateProgress and EndProgress, so BeginProgress
 * must run before any completed step is counted.
 */
namespace SqlTuningOptions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Waf.Applications;

    using Zallevio.ControlLibrary.ExecutionPlanViewer.Model;
    using Zallevio.Infrastructure.Business;
    using Zallevio.Infrastructure.Interface;
    using Zallevio.Module.Common.Applications.ViewModels;
    using Zallevio.Module.Common.Business.DataModel;
    using Zallevio.Module.Common.Business.Parser;
    using Zallevio.SQLTuning.Applications.Views;
    using Zallevio.SQLTuning.Business;
    using Zallevio.SQLTuning.Business.TestRun;
    using Zallevio.SQLTuning.Domain.DataModels;
    using Zallevio.SQLTuning.Domain.Utils;
    using Zallevio.SQLTuning.Interfaces;

    internal partial class SQLTuningViewModel :
        BaseZallevioViewModelWithDataModel<ISQLTuningView, SQLTuningDataModel>,
        IToolBarPageView
    {
        #region Auto Tune

        /// <summary>
        /// Continuation for a test run task; AsyncState must be a TestRunParameter, because its
        /// Context is used to marshal UI work. On a faulted task the error is shown in the progress
        /// bar and the inner exception is logged, and in every case the simulations are refreshed
        /// afterwards.
        /// </summary>
        private void HandleTestRunCompleted(Task task)
        {
            SynchronizationContext ctx = ((TestRunParameter)task.AsyncState).Context;
            if (task.Exception != null)
            {
                Exception innerException = task.Exception.InnerException;
                string detail = innerException == null ? null : innerException.Message;
                // Send runs the delegate synchronously on the captured context, so the error text
                // is shown before logging starts.
                ctx.Send(o => StartupProgressBar(StringResources.SQLTuning_FinishedWithError,
                    false,
                    detail), null);

                Diagnostics2.ErrorLogger.HandleException(task.Exception.InnerException,
                    ErrorCategory.TestRunMultiAlternatives,
                    string.Empty);
            }
            ctx.Send(this.OnSimulationsRefreshed, null);
        }

        private bool CanAbortAutoTune()
        {
            return abortCommand.CanExecute(null);
        }

        /// <summary>
        /// Clears the run results: statistics, actual plan, run statistic and options.
        /// EstimatePlanViewData and DBObjects are kept.
        /// </summary>
        private void ResetSimulation(SQLSimulation simulation)
        {
            simulation.Statistic = null;
            simulation.ActualPlanViewData = null;
            simulation.RunStatistic = null; 
            simulation.Options = null;
        }

        private void ResetSimulations(IList<SQLSimulation> simulationList)
        {
            if (simulationList.IsEmpty())
            {
                return;
            }
            foreach (var simulation in simulationList)
            {
                ResetSimulation(simulation);
            }
        }

        /// <summary>
        /// Must be called before a run's steps finish; UpdateProgress ignores completions while
        /// isTestRunning is false, so steps counted before this call are lost.
        /// </summary>
        private void BeginProgress(int total)
        {
            isTestRunning = true;
            completedAlternatives = 0;
            totalAlternatives = total;
            SetProgressMessage(StringResources.ProgressBar_TestRunningSQLAlternatives);
            remainingTimeCalculator.Start(totalAlternatives);
        }

        /// <summary>
        /// The flag is cleared only after the wait, so completions that arrive while the bar
        /// finishes can still be counted.
        /// </summary>
        private void EndProgress(SynchronizationContext ctx)
        {
            remainingTimeCalculator.End();
            WaitForProgressComplete(ctx);
            isTestRunning = false;
        }

        private void SetProgressMessage(string message)
        {
            this.CurrentProcessPercent = 0;
            this.IsProgressVisible = true;
            this.ProgressMessage = message;
        }

        /// <summary>
        /// Blocks the calling thread, ticking the progress bar through the context every 100 ms.
        /// The loop exits only once CurrentProcessPercent reaches 100 or more, and then the bar is
        /// hidden and reset.
        /// </summary>
        private void WaitForProgressComplete(SynchronizationContext ctx)
        {
            while (this.CurrentProcessPercent < 100)
            {
                ctx.Send(this.OnProgressTick, null);

                Thread.Sleep(100);
            }
            this.CurrentProcessPercent = 0;
            this.IsProgressVisible = false;
            this.ProgressMessage = string.Empty;
        }

        /// <summary>
        /// Counts one finished alternative and recomputes the remaining time and percentage. Calls
        /// after an abort or outside a run are ignored.
        /// </summary>
        private void UpdateProgress()
        {
            if (!isTestRunning || isAborted)
            {
                return;
            }

            this.completedAlternatives += 1;

            remainingTimeCalculator.CalculateRemainingTime();
            ProgressMessage = string.Format("{0}\r{1}", StringResources.ProgressBar_TestRunningSQLAlternatives,
                FormatRemainingTime(remainingTimeCalculator.RemainingTime));
            // Worked example: 3 completed of 8 total gives 300.0 / 8 = 37.5 percent; the 100.0
            // literal makes this floating-point division, not integer division.
            CurrentProcessPercent = (completedAlternatives * 100.0) / totalAlternatives;
        }

        /// <summary>
        /// Shows the largest nonzero unit and, if it is nonzero, the next smaller one, joined
        /// through the three-argument format held in remainText. For example, 1 h 5 min gives the
        /// hour text followed by 5 and the plural minute text; seconds are dropped there, and a day
        /// count with zero hours shows the days alone.
        /// </summary>
        private string FormatRemainingTime(TimeSpan remainTime)
        {
            var remainText = StringResources.SQLTuning_ProgressRemainTime_SecondTimeFormat;
            var timeText = string.Empty ;
            if (remainTime.Days > 0)
            {
                timeText = string.Format("{0} {1}",
                    remainTime.Days,
                    remainTime.Days == 1
                        ? StringResources.SQLTuning_ProgressRemainTime_Day
                        : StringResources.SQLTuning_ProgressRemainTime_Days);
                if (remainTime.Hours > 0)
                {
                    timeText = string.Format(remainText, timeText, remainTime.Hours,
                        remainTime.Hours == 1
                            ? StringResources.SQLTuning_ProgressRemainTime_Hour
                            : StringResources.SQLTuning_ProgressRemainTime_Hours);
                }
            }
            else if (remainTime.Hours > 0)
            {
                timeText = string.Format("{0} {1}",
                    remainTime.Hours,
                    remainTime.Hours == 1
                        ? StringResources.SQLTuning_ProgressRemainTime_Hour
                        : StringResources.SQLTuning_ProgressRemainTime_Hours);
                if (remainTime.Minutes > 0)
                {
                    timeText = string.Format(remainText, timeText, remainTime.Minutes,
                        remainTime.Minutes == 1
                            ? StringResources.SQLTuning_ProgressRemainTime_Minute
                            : StringResources.SQLTuning_ProgressRemainTime_Minutes);
                }
            }
            else if (remainTime.Minutes > 0)
            {
                timeText = string.Format("{0} {1}",
                    remainTime.Minutes,
                    remainTime.Minutes == 1
                        ? StringResources.SQLTuning_ProgressRemainTime_Minute
                        : StringResources.SQLTuning_ProgressRemainTime_Minutes);
                if (remainTime.Seconds > 0)
                {
                    timeText = string.Format(remainText, timeText, remainTime.Seconds,
                        remainTime.Seconds == 1
                            ? StringResources.SQLTuning_ProgressRemainTime_Second
                            : StringResources.SQLTuning_ProgressRemainTime_Seconds);
                }
            }
            else if (remainTime.Seconds > 0)
            {
                timeText = string.Format("{0} {1}",
                    remainTime.Seconds,
                    remainTime.Seconds == 1
                        ? StringResources.SQLTuning_ProgressRemainTime_Second
                        : StringResources.SQLTuning_ProgressRemainTime_Seconds);
            }
            else if (remainTime.Milliseconds > 0)
            {
                // Less than one second but not zero is shown as one second, so the text does not
                // drop to nothing just before the end.
                timeText = string.Format("{0} {1}",
                    1,
                    StringResources.SQLTuning_ProgressRemainTime_Second);
            }
            // A zero TimeSpan leaves timeText empty, and only the outer format text remains.
            return string.Format(StringResources.SQLTuning_ProgressRemainTime, timeText);
        }

        /// <summary>
        /// Maps a delegate type to the matching handler on this instance and calls it by
        /// reflection. args must supply each parameter of the target method in order, and with
        /// matching types. A type that is not recognised does nothing.
        /// </summary>
        private void DispatchRunUpdate(Type delegateType, params object[] args)
        {
            Delegate handler = null;
            if (delegateType == typeof(UpdateSimulationProperty))
            {
                handler = new UpdateSimulationProperty(this.UpdateSimulationProperty);
            }
            else if (delegateType == typeof(UpdateSimulationRunMessage))
            {
                handler = new UpdateSimulationRunMessage(this.UpdateRunMessage);
            }
            else if (delegateType == typeof(UpdateSimulationRunStep))
            {
                handler = new UpdateSimulationRunStep(this.UpdateRunStep);
            }
            else if (delegateType == typeof(SetCurrentRunSimulation))
            {
                handler = new SetCurrentRunSimulation(this.SetRunSimulation);
            }
            else if (delegateType == typeof(DisableAbrotButton))
            {
                handler = new Action(this.ClearPendingAction);
            }

            if (handler != null)
            {
                handler.Method.Invoke(this, args);
            }
        }

        /// <summary>
        /// Called when a simulation starts running: it replaces its run statistic with fresh
        /// termination settings and the total run count, then registers it as the running
        /// simulation with its canceller. Single throws unless exactly one simulation has the given
        /// name.
        /// </summary>
        private void SetRunSimulation(string DBEngineName, CancellationTokenSource canceller, TestRunMode testMode, int searchAgainTimes, TerminationCriteriaMode terminationMode = TerminationCriteriaMode.UserDefinedTime, long terminationValue = -1)
        {
            var sql = this.DataModel.ListSQLSimulation.Single(p => p.Name == DBEngineName);
            sql.RunStatistic = new TestRunStatistic
            {
                Termination = new TerminationStatistic(testMode, terminationMode, terminationValue),
                TotalRunTimes = searchAgainTimes
            };
            TestRunSimulationData.UpdateRunningSimulation(sql, canceller);
        }

        private void UpdateRunStep(string DBEngineName, TestRunStep step)
        {
            var sql = this.DataModel.ListSQLSimulation.Single(p => p.Name == DBEngineName);
            // A missing run statistic is created here, and then only the step is recorded; the
            // Completed branch runs only when a statistic already exists.
            if (sql.RunStatistic == null)
            {
                sql.RunStatistic = new TestRunStatistic();
            }
            else if (step == TestRunStep.Completed)
            {
                ((TestRunStatistic)sql.RunStatistic).IsCompleted = true;
                ((TestRunStatistic)sql.RunStatistic).Message = null;

                // Copies the current options to the finished simulation before the progress bar is
                // advanced for it.
                sql.Options = DataModel.Options;

                UpdateProgress();
            }
            ((TestRunStatistic)sql.RunStatistic).Step = step;
        }

        /// <summary>
        /// Expects RunStatistic to exist already, set by SetRunSimulation or UpdateRunStep, because
        /// the cast result is used directly.
        /// </summary>
        private void UpdateRunMessage(string DBEngineName, string Message)
        {
            var sql = this.DataModel.ListSQLSimulation.Single(p => p.Name == DBEngineName);
            ((TestRunStatistic)sql.RunStatistic).Message = Message;
        }

        /// <summary>
        /// Stores one piece of run output on the named simulation, casting value to the type
        /// expected for that message kind. Kinds not listed are ignored.
        /// </summary>
        private void UpdateSimulationProperty(SimulationUpdatedMessage simulationType, string DBEngineName, object value)
        {
            var sql = this.DataModel.ListSQLSimulation.Single(p => p.Name == DBEngineName);
            switch (simulationType)
            {
                case SimulationUpdatedMessage.ActualPlanViewData:
                    sql.ActualPlanViewData = (PlanViewerSource)value;
                    break;
                case SimulationUpdatedMessage.EstimatePlanViewData:
                    sql.EstimatePlanViewData = (PlanViewerSource)value;
                    break;
                case SimulationUpdatedMessage.DBObjects:
                    {
                        sql.DBObjects = (List<DBObjectWithHint>)value;
                        break;
                    }
                case SimulationUpdatedMessage.Statistic:
                    sql.Statistic = (PlanStatistic)value;
                    break;
                // Marks the run as finished with the given abort type; unlike a Completed step,
                // this does not advance the progress count.
                case SimulationUpdatedMessage.Terminated:
                    ((TestRunStatistic)sql.RunStatistic).IsCompleted = true;
                    ((TestRunStatistic)sql.RunStatistic).AbortType = (TestRunAbortType)value;
                    break;
                case SimulationUpdatedMessage.RunTimes:
                    ((TestRunStatistic)sql.RunStatistic).RunTimes = (int)value;
                    break;
            }
        }

        #endregion

        #region UIAction

        /// <summary>
        /// Switches the panel to the progress view and runs the whole test on a pool thread. The
        /// continuation calls OnLoadTaskCompleted whether the task finishes, faults or is
        /// cancelled.
        /// </summary>
        private void StartMultiAlternativesRun(TestRunMultiAlternativesParameter param)
        {
            SelectedPanelName = UIPanelControlName.ProgressBar_TestRunningSQLAlternative;

            // The canceller's token is passed to the task, so cancelling before the task starts
            // stops it from running.
            Task task = new Task(
                new Action<object>(p =>
                    this.StartRunningTestRunAll(param as TestRunMultiAlternativesParameter)),
                param,
                param.Canceller.Token);

            task.Start();

            Task continueTask = task.ContinueWith(t => this.OnLoadTaskCompleted(t));
        }

        /// <summary>
        /// Entry point for the auto-tune command. A statement that is not supported, or a failed
        /// connection or plan table check, returns before StartWork, so no work state is left set.
        /// </summary>
        private void RunAutoTune()
        {
            if (this.NotSupportTestRunning(CurrentSQLString()))
            {
                this.MessageService.ShowMessage(this.ShellService.ShellView, StringResources.NotSupportMergeStatement);
                return;
            }

            if (CheckConnectionAndPlanTable() == false)
            {
                return;
            }

            StartWork();
            try
            {
                string sqlText = this.CurrentSQLString();

                // Selects the original simulation and clears old statistics, so results from a
                // previous run are not shown beside new ones.
                if (!DataModel.ListSQLSimulation.IsEmpty())
                {
                    SelectedSimulation = DataModel.OriginalSimulation;
                    ClearStatisticData(DataModel.ListSQLSimulation);
                }

                // Captured on the calling thread so background updates can be sent back to it.
                SynchronizationContext context = SynchronizationContext.Current;

                TestRunMultiAlternativesParameter vparam = null;
                // The first callback fills vparam through its out parameter and the second uses
                // it, so they must run in that order.
                this.TuneImplementation(sqlText, () =>
                    this.BeforeAlternativeOptimize(context, out vparam),
                    () =>
                    {
                        SetInitConditionForProgressBar(context);

                        StartMultiAlternativesRun(vparam);
                    });
            }
            catch (Exception ex)
            {
                DisableStartButton(ex);

                Diagnostics2.ErrorLogger.HandleException(ex,
                    ErrorCategory.AutoTune,
                    this.ConnectionNode.Model.Connection.Name);

                TestRunSimulationData.TestRunSimulationFinished();

                this.EndWork();
            }
        }

        /// <summary>
        /// Enabled only when there is non-blank SQL text and no other work is running.
        /// </summary>
        private bool CanStartAutoTune()
        {
            if (!string.IsNullOrWhiteSpace(CurrentSQLString()))
            {
                return this.IsWorking == false;
            }
            else return false;
        }

        /// <summary>
        /// Saves the navigation node only if the user answers yes.
        /// </summary>
        private void ConfirmAndSave()
        {
            if (this.MessageService.ShowYesNoQuestion(this.ShellService.ShellView,
                StringResources.IndividualSQL_Save_Question_Text))
            {
                this.SaveNavigationNode();
            }
        }

        #endregion
        
        #region ICommandGroup Members

        /// <summary>
        /// Exposes the auto-tune command field to the toolbar.
        /// </summary>
        public DelegateCommand AutoTuneCommand
        {
            get { return this.autoTuneCommand; }
        }
        #endregion
    }
}
