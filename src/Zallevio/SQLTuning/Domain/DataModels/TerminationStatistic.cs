using System;
using System.Waf.Foundation;
using Zallevio.SQLTuning.Interfaces;
using Annotations;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class TerminationStatistic : Model, ITerminationStatistic
    {
        TerminationCriteriaMode FCriteriaMode;
        long FTimeSpan;
        TestRunMode FMode;

        public TerminationStatistic(TestRunMode aMode, TerminationCriteriaMode criteriaMode, long timeSpan)
        {
            Mode = aMode;
            CriteriaMode = criteriaMode;
            TimeSpan = timeSpan;
        }
        #region ITerminationStatistic Members

        public TerminationCriteriaMode CriteriaMode
        {
            get { return FCriteriaMode; }
            private set { SetProperty(ref FCriteriaMode, value, ResourceStrings.ReadInternedString(1903)); }
        }

        public long TimeSpan
        {
            get { return FTimeSpan; }
            private set { SetProperty(ref FTimeSpan, value, ResourceStrings.ReadInternedString(1928)); }
        }

        public TestRunMode Mode
        {
            get { return FMode; }
            private set { SetProperty(ref FMode, value, ResourceStrings.ReadInternedString(1945)); }
        }

        #endregion
    }
}
