/*
 * Describes when a test run stops: a mode plus delay, percentage-of-original-time and user-defined
 * settings.
 */
using System;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class TerminationCriteria : ITerminationCriteria
    {
        public TerminationCriteria()
        {
            // All three nested objects are built here, so none is null after construction; unlike
            // PercentageOfAlternativesDefined, no MaxValue is set.
            UserDefined = new UserDefinedTermination();
            Delay = new BaseIntOptionItem();
            PercentageOfOriginalTime = new BaseIntOptionItem();
        }

        #region Implementation of ITerminationCriteria

        public TerminationCriteriaMode Mode { get; set; }

        public BaseIntOptionItem Delay { get; set; }

        public BaseIntOptionItem PercentageOfOriginalTime { get; set; }

        public IUserDefinedTermination UserDefined { get; set; }
        #endregion
    }
}
