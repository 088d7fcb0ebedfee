namespace App.Content
{
    internal class ScenarioGenerator
    {
        private PlanProgressTracker worker;
        private System.Collections.Generic.List<string> plansArray;

        public ScenarioGenerator(System.Collections.Generic.List<string> plans, int num_threads, System.Threading.CancellationTokenSource canceller) {
            this.plansArray = new System.Collections.Generic.List<string>();
            this.plansArray.AddRange(plans);

            this.worker = new PlanProgressTracker(plans.Count, num_threads);
            if (canceller != null)
            {
                canceller.Token.Register(this.worker.Cancel);
            }
        }

        public event CombinationHandler ScenariosFound;

        public void Start()
        {
            this.worker.SelectionChanged += new SelectionChangedHandler(this.OnSelectionChanged);
            this.worker.Start();
        }

        private void OnSelectionChanged(SelectionChangedArgs indexes)
        {
            if (this.ScenariosFound != null)
            {
                var uniquePlans = new CandidateBatch();

                foreach (var i in (System.Collections.Generic.List<int>)indexes)
                {
                    uniquePlans.Add(this.plansArray[i]);
                }

                this.ScenariosFound(uniquePlans);
            }
        }
    }
}
