/*
 * Combines a TestRunCriteriaMode with a percentage setting and a count of alternatives.
 */
using System;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class TestRunCriteria : ITestRunCriteria
    {
        public TestRunCriteria()
        {
            // Both settings are created up front, so neither is null whatever Mode holds; the
            // percentage one carries its own 300 cap.
            PercentageOfAlternatives = new PercentageOfAlternativesDefined();
            NumberOfAlternatives = new BaseIntOptionItem();
        }

        #region Implementation of ITestRunCriteria

        public TestRunCriteriaMode Mode { get; set; }

        public IPercentageOfAlternativesDefined PercentageOfAlternatives { get; set; }

        public BaseIntOptionItem NumberOfAlternatives { get; set; }
        #endregion
    }
}
