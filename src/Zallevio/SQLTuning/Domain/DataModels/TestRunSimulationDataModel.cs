/*
 * Tracks the one test-run simulation a view is watching: it decides when the test-run panel is
 * shown, counts the run's elapsed seconds with a timer, and offers a command to abort the run.
 * UpdateRunningSimulation stores the run's cancellation source and binds the simulation; the
 * CurrentSimulation setter moves the PropertyChanged subscription from the old statistic to the
 * new one and stops the timer. Changes on that statistic then drive everything else. RunTimes
 * above zero restarts the timer, certain abort types stop it, and completion marks statistics as
 * available. TestRunSimulationFinished unbinds the run and clears the trigger flag.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Waf.Applications;
using System.Waf.Applications.Services;
using System.Waf.Foundation;
using Annotations;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.Module.Common.Interface;
using Zallevio.ControlLibrary.Common.Utils;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    /// <summary>
    /// TestRunSimulation的业务模型类(仅一个)
    /// 此类最重要的功能有两个, 
    /// 1. 判断testRun面板何时显示
    /// 2. 当执行testrun时，timer计数条的启动 以及 执行时间的更新
    /// </summary>
    public class TestRunSimulationDataModel : Model
    {
        #region 系统内部变量

        // 本窗口的owner
        private readonly object _owner;
        private readonly IMessageService _messageService;

        #endregion

        #region .ctor

        /// <summary>
        /// ShowTestRunPanel has no setter, so its change is raised by hand after the flags it reads
        /// are set.
        /// </summary>
        public TestRunSimulationDataModel(object owner, IMessageService aMessageService, bool aOriginalHasStatistic, bool aIsAnyAlternativeHasStatistic)
        {
            _owner = owner;
            _messageService = aMessageService;
            OriginalHasStatistic = aOriginalHasStatistic;
            _isAnyAlternativeHasStatistic = aIsAnyAlternativeHasStatistic;
            RaisePropertyChanged("ShowTestRunPanel");

            _abortRunningSimulationCommand = new DelegateCommand(AbortRunningSimulation, CanAbortRunningSimulation);
        }

        #endregion

        #region 更改当前sim的Runstatistic状态

        public void UpdateRunningSimulation(SQLSimulation sim, CancellationTokenSource aCanceller)
        {
            // A null sim only unbinds the current run and stops the timer; the panel flag and the
            // stored canceller are left as they are.
            if (sim == null)
            {
                CurrentSimulation = null;
                return;
            }

            _triggerWhenTestRunEnabled = true;
            RaisePropertyChanged("ShowTestRunPanel");
            // Resetting these before CurrentSimulation is assigned matters: the setter raises
            // CanExecuteChanged, and CanAbortRunningSimulation then reads both
            // _executeAbortCommand and _canceller.
            _executeAbortCommand = false;

            // 为确保下次判断aborted类的状态变化是准确的，要在此处每次都对运行类进行重新赋值
            _canceller = aCanceller;

            // 绑定搜索到的当前sim
            CurrentSimulation = sim;

            // If the source is already cancelled, .NET runs the callback at once; otherwise the
            // message is written when Cancel is called.
            _canceller.Token.Register(() => ((TestRunStatistic)sim.RunStatistic).Message = Resources.TestRunSimulation_Canceled);
        }

        public void TestRunSimulationFinished()
        {
            CurrentSimulation = null;
            _triggerWhenTestRunEnabled = false;
            RaisePropertyChanged("ShowTestRunPanel");
        }
        #endregion

        #region Run时候的时间更新相关属性、方法

       // 与当前sim绑定的数据项
        private SQLSimulation _currentSimulation;
        public SQLSimulation CurrentSimulation
        {
            get { return _currentSimulation; }
            private set
            {
                // 修改状态改变处理，当有sim且他的statistic不为null时，开始定时器、定期为timespan增1，若sim为null, 则关闭定时器
                if (_currentSimulation != null)
                {
                    ((TestRunStatistic)_currentSimulation.RunStatistic).PropertyChanged -= RunStatisticOnPropertyChanged;

                    // 关闭timer
                    DisposeTimer();
                }

                // SetProperty raises PropertyChanged only when the value differs, and
                // OnPropertyChanged below turns that into a CanExecuteChanged on the abort
                // command.
                SetProperty(ref _currentSimulation, value, nameof(CurrentSimulation));
                if (_currentSimulation != null)
                {
                    ((TestRunStatistic)_currentSimulation.RunStatistic).PropertyChanged += RunStatisticOnPropertyChanged;
                }
            }

        }

        /// <summary>
        /// 执行Simulation的时间统计
        /// </summary>
        public TimeSpan RunTimeSpan
        {
            get => _runTimeSpan;
            set => SetProperty(ref _runTimeSpan, value, nameof(RunTimeSpan));
        }

        /// <summary>
        /// Only three property changes matter here; any other change on the statistic is ignored.
        /// </summary>
        private void RunStatisticOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TestRunStatistic statistic = (TestRunStatistic)sender;

            // 若运行时间大于0， 开始Run的计时器，
            if (e.PropertyName == PropertyExtension.GetPropertyName(() => statistic.RunTimes) &&
                statistic.RunTimes > 0)
            {
                // 当runtimeold 大于0后，启动计时器
                // 此处要想计算与统计sim执行时间，
                // 可以考察statistic里的属性RunTimes，
                // 当大于0时，经过多少个0.5 秒，即为统计的执行时间
                RunTimeSpan =  new TimeSpan(0, 0, 0);
                DisposeTimer();
                // The first tick comes after 10 ms, then one every 1000 ms, each adding one
                // second; ticks run on thread-pool threads, so RunTimeSpan changes are raised off
                // the caller's thread.
                _runtimeUpdater = new Timer(timerDelegate, null, 10, 1000);
            }
            else if (e.PropertyName == PropertyExtension.GetPropertyName(() => statistic.AbortType) &&
                (statistic.AbortType == TestRunAbortType.Other ||
                statistic.AbortType == TestRunAbortType.TerminatedByCriteria))
            {
                // 此处很重要，它负责更新 主界面上的"终止运行"按钮的可用状态
                AbortRunningSimulationCommand.RaiseCanExecuteChanged();
                // Other abort types leave the timer running until the simulation is unbound or a
                // new run starts.
                DisposeTimer();
            }
            else if (e.PropertyName == PropertyExtension.GetPropertyName(() => statistic.IsCompleted))
            {
                // 在此处更改了后面几个变量的状态：
                // 测试运行面板的显示，通过变量 ShowTestRunPanel 数据绑定到主界面，控制其显示与否
                if (statistic.IsCompleted.HasValue)
                {
                    // A null or false IsCompleted changes nothing; true keeps the panel visible
                    // from then on, even after the trigger flag is cleared.
                    if (statistic.IsCompleted.Value)
                    {
                        _isAnyAlternativeHasStatistic = true;
                        RaisePropertyChanged("ShowTestRunPanel");
                        // 此处要判断如果CurrentSimulation确实是Original的话，要生成统计数据，以便后面更新数据

                        if (CurrentSimulation.Type == PlanGenerationType.Original)
                            OriginalHasStatistic = true;
                    }
                }
            }
        }

        /// <summary>
        /// 此方法用于在执行完毕后终止Timer, 需在尽量各种情况下执行结束后调用
        /// </summary>
        private void DisposeTimer()
        {
            // Safe to call repeatedly; with no timer it just leaves the field null.
            _runtimeUpdater?.Dispose();
            _runtimeUpdater = null;
        }

        /// <summary>
        /// 用于赋值的方法
        /// </summary>
        /// <param name="state"></param>
        private void timerDelegate(object state)
        {
            // The TimeSpan constructor carries extra seconds upward, e.g. 0:00:59 becomes seconds
            // 60, which gives 0:01:00.
            RunTimeSpan = new TimeSpan(RunTimeSpan.Hours,
                                       RunTimeSpan.Minutes,
                                       RunTimeSpan.Seconds + 1);
        }

        #endregion

        #region 开放属性的定义

        /// <summary>
        /// True while a run is active, or once any run has completed since construction.
        /// </summary>
        public bool ShowTestRunPanel
        {
            get
            {
                if (_triggerWhenTestRunEnabled)
                    return true;
                return _isAnyAlternativeHasStatistic;
            }
        }

        public bool OriginalHasStatistic
        {
            get { return _originalHasStatistic; }
            private set { SetProperty(ref _originalHasStatistic, value, nameof(OriginalHasStatistic)); }
        }

        public DelegateCommand AbortRunningSimulationCommand => _abortRunningSimulationCommand;

        #endregion

        #region private  methods  and properties definition

        private void AbortRunningSimulation()
        {
            // While this flag is true, CanAbortRunningSimulation returns false.
            _executeAbortCommand = true;

            // The name is taken before the dialog so that, after a Yes, the code can check the
            // same run is still bound; the run may finish or change while the question is open.
            var nm = CurrentSimulation.Name;
            var res = _messageService.ShowYesNoQuestion(_owner, string.Format(Resources.TestRunSimulation_AbortMessage, nm));
            if (res)
            {
                if (CurrentSimulation != null)
                {
                    if (nm == CurrentSimulation.Name)
                    {
                        if (!_canceller.IsCancellationRequested)
                        {
                            var p = _canceller.Token;
                            // The early return leaves _executeAbortCommand true, so the command
                            // stays disabled for this run until UpdateRunningSimulation resets it.
                            _canceller.Cancel();
                            return;
                        }

                    }
                }
            }
            // Reached on No, or when the run changed, ended or was already cancelled, so aborting
            // can be offered again.
            _executeAbortCommand = false;
        }

        private bool CanAbortRunningSimulation()
        {
            // The order matters: when CurrentSimulation is null the check stops before _canceller
            // is read, and _canceller may not be set until the first run.
            return !_executeAbortCommand && CurrentSimulation != null && !CurrentSimulation.RunStatistic.IsCompleted.HasValue && !_canceller.IsCancellationRequested;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Refreshes the abort button whenever the bound simulation changes, including when it
            // is cleared to null.
            if (e.PropertyName == PropertyExtension.GetPropertyName(() => CurrentSimulation))
            {
                AbortRunningSimulationCommand.RaiseCanExecuteChanged();
            }
        }
        #endregion

        #region Fields
        private Timer _runtimeUpdater;
        private TimeSpan _runTimeSpan;

        // 以下几个字段主要负责是否打开测试运行面板
        private bool _triggerWhenTestRunEnabled;
        /// <summary>
        /// Set from the constructor and on a completed run; nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool _isAnyAlternativeHasStatistic;
        private bool _originalHasStatistic;

        /// <summary>
        /// Replaced on each UpdateRunningSimulation so cancellation checks refer to the current
        /// run's source.
        /// </summary>
        private CancellationTokenSource _canceller;

        /// <summary>
        /// Marks an abort question as open or a cancel as already sent for the current run.
        /// </summary>
        private bool _executeAbortCommand;

        private readonly DelegateCommand _abortRunningSimulationCommand;
        #endregion
    }
}
