/*
 * Bundles what one populate operation needs into a single argument: a database session, a text
 * output callback, the statistic object, a cancellation token and a status-update callback. Every
 * value is set once in the constructor and exposed only through getters.
 */
using System.Threading;
using PlanAnalysis;
using Zallevio.Module.Common.Business.Interfaces;
using System;

namespace Zallevio.Module.Common.Business.DataModel.Inmemory
{
    public class PopulateObjectParameter
    {
        private readonly DatabaseSession FDBHelper;
        private readonly Action<string> FOutPutAction;
        private readonly IPopulateObjectsStatistic FPopulateObject;
        private readonly CancellationToken FToken;
        /// <summary>
        /// Callback receiving the statistic object, a PopulateStatus, two long values and a string,
        /// passed through unchanged.
        /// </summary>
        private readonly Action<IPopulateObjectsStatistic, PopulateStatus, long, long, string> FUpdatedAction;

        public PopulateObjectParameter(DatabaseSession aDBHelper, Action<string> aOutPutAction, IPopulateObjectsStatistic populateObject, CancellationToken aToken, Action<IPopulateObjectsStatistic, PopulateStatus, long, long, string> aUpdatedAction)
        {
            FDBHelper = aDBHelper;
            FOutPutAction = aOutPutAction;
            FPopulateObject = populateObject;
            FToken = aToken;
            FUpdatedAction = aUpdatedAction;
        }
        
        /// <summary>
        /// Internal, so the session is hidden outside this assembly while the other four values are
        /// public.
        /// </summary>
        internal DatabaseSession DBHelper => FDBHelper;
        
        public Action<string> OutPutAction => FOutPutAction;

        public IPopulateObjectsStatistic PopulateObject => FPopulateObject;
        
        public CancellationToken Token => FToken;
        
        public Action<IPopulateObjectsStatistic, PopulateStatus, long, long, string> UpdatedAction => FUpdatedAction;
    }
}
