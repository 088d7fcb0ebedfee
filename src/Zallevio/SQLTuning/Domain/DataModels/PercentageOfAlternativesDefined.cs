/*
 * Holds the percentage setting for the alternatives criterion, and a new instance always starts
 * with a bounded option item.
 */
using System;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    /// <summary>
    /// Представляет реализацию сущности критерий запуска теста "определение % альтернатив"
    /// </summary>
    [Serializable]
    public class PercentageOfAlternativesDefined : IPercentageOfAlternativesDefined
    {
        public PercentageOfAlternativesDefined()
        {
            // Only MaxValue is set here (300); the item's other members keep whatever
            // BaseIntOptionItem defaults to.
            PercentageValue = new BaseIntOptionItem() {MaxValue=300};
        }

        #region Implementation of IPercentageOfAlternativesDefined

        public BaseIntOptionItem PercentageValue { get; set; }
        #endregion
    }
}
