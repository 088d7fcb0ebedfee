namespace App.Content
{
    public class TuningSession
    {
        private readonly Zallevio.Connection.Oracle.ConnectionProfile connection;
        private readonly string planTable;
        private readonly string parsingSchema;
        private readonly Zallevio.Infrastructure.Interface.PlanTableType planTableType;
        private readonly bool isLimited;
        private readonly int limitedCount;
        private readonly string originalSql;
        private readonly PlanAnalysis.IndexedObjectGroupList blocks;
        private readonly Zallevio.SQLTuning.Interfaces.IIntelligenceLevelOption options;
        private readonly System.Threading.SynchronizationContext context;
        private readonly System.Threading.CancellationTokenSource canceller;
        private readonly System.Action<string, Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanViewerSource> addNewScenario;
        private readonly System.Action<int> updateTotalSqlScenariosFound;
        private readonly System.Func<Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanViewerSource, bool> checkPlanUniqueness;

        public TuningSession(Zallevio.Connection.Oracle.ConnectionProfile connection, Zallevio.Infrastructure.Interface.PlanTableType planTableType, string planTable, string parsingSchema, string originalSql, PlanAnalysis.IndexedObjectGroupList blocks, Zallevio.SQLTuning.Interfaces.IIntelligenceLevelOption options, bool isLimited, int limitedCount, System.Action<string, Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanViewerSource> addNewScenario, System.Action<int> updateTotalSqlScenariosFound, System.Func<Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanViewerSource, bool> checkPlanUniqueness, System.Threading.CancellationTokenSource canceller, System.Threading.SynchronizationContext context)
        {
            this.connection = connection;
            this.planTable = planTable;
            this.parsingSchema = parsingSchema;
            this.planTableType = planTableType;
            this.isLimited = isLimited;
            this.limitedCount = limitedCount;
            this.originalSql = originalSql;
            this.blocks = blocks;
            this.options = options;
            this.addNewScenario = addNewScenario;
            this.updateTotalSqlScenariosFound = updateTotalSqlScenariosFound;
            this.checkPlanUniqueness = checkPlanUniqueness;
            this.context = context;
            this.canceller = canceller;
        }

        public Zallevio.Connection.Oracle.ConnectionProfile Connection { get { return connection; } }

        public string PlanTable { get { return planTable; } }

        public string ParsingSchema { get { return parsingSchema; } }

        public Zallevio.Infrastructure.Interface.PlanTableType PlanTableType { get { return planTableType; } }

        public bool IsLimited { get { return isLimited; } }

        public int LimitedCount { get { return limitedCount; } }

        public string OriginalSQL { get { return originalSql; } }

        public PlanAnalysis.IndexedObjectGroupList Blocks { get { return blocks; } }

        public Zallevio.SQLTuning.Interfaces.IIntelligenceLevelOption Options { get { return options; } }

        public System.Threading.SynchronizationContext Context { get { return context; } }

        internal System.Threading.CancellationTokenSource Canceller { get { return canceller; } }

        internal System.Action<string, Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanViewerSource> AddNewScenario { get { return addNewScenario; } }

        internal System.Action<int> UpdateTotalSQLScenariosFound { get { return updateTotalSqlScenariosFound; } }

        internal System.Func<Zallevio.ControlLibrary.ExecutionPlanViewer.Model.PlanViewerSource, bool> CheckPlanUniqueness { get { return checkPlanUniqueness; } }

        internal bool IsAborted { get; private set; }
        public void AbortTuning()
        {
            Canceller.Cancel();
            IsAborted = Limits.GetValue(384) != 0;
        }
    }
}
