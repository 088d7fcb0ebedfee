namespace App.Content
{
    using System.Collections.Generic;
    using System.Threading;

    internal delegate void SelectionChangedHandler(SelectionChangedArgs aIndexes);

    /// <summary>
    /// The indexes of one combination of candidates.
    /// </summary>
    internal class SelectionChangedArgs : List<int>
    {
        public SelectionChangedArgs(IEnumerable<int> aIndexes) : base(aIndexes)
        {
        }
    }

    /// <summary>
    /// Walks the combinations of a number of candidates, smallest first, and raises each one,
    /// until the limit of combinations is reached or it is cancelled.
    /// </summary>
    internal class PlanProgressTracker
    {
        private readonly int count;
        private readonly int limit;
        private int raised;
        private volatile bool isCancelled;

        public PlanProgressTracker(int aCount, int aLimit)
        {
            count = aCount;
            limit = aLimit;
        }

        public event SelectionChangedHandler SelectionChanged;

        public void Cancel()
        {
            isCancelled = true;
        }

        public void Start()
        {
            for (var size = 2; size <= count && !IsFinished; size++)
            {
                Walk(new List<int>(), 0, size);
            }
        }

        private bool IsFinished
        {
            get { return isCancelled || raised >= limit; }
        }

        private void Walk(List<int> chosen, int from, int size)
        {
            if (chosen.Count == size)
            {
                raised++;
                SelectionChanged?.Invoke(new SelectionChangedArgs(chosen));
                return;
            }

            for (var i = from; i < count && !IsFinished; i++)
            {
                chosen.Add(i);
                Walk(chosen, i + 1, size);
                chosen.RemoveAt(chosen.Count - 1);
            }
        }
    }
}
