using System;
using Zallevio.SQLTuning.Interfaces;
using System.Waf.Foundation;
using Annotations;
using Zallevio.Module.Common.Business.DataModel;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class TestRunStatistic : Model, ITestRunStatistic
    {
        string FMessage;
        TestRunStep FStep;
        TestRunAbortType FAbortType;
        int FTotalRunTimes;
        int FRunTimes;
        bool? FIsCompleted;
        public TerminationStatistic FTermination;
        #region ITestRunStatistic Members

        public string Message
        {
            get { return FMessage; }
            set { SetProperty(ref FMessage, value, ResourceStrings.ReadInternedString(1770)); }
        }

        public TestRunStep Step
        {
            get { return FStep; }
            set { SetProperty(ref FStep, value, ResourceStrings.ReadInternedString(1785)); }
        }

        public TestRunAbortType AbortType
        {
            get { return FAbortType; }
            set { SetProperty(ref FAbortType, value, ResourceStrings.ReadInternedString(1794)); }
        }

        public int TotalRunTimes
        {
            get { return FTotalRunTimes; }
            set { SetProperty(ref FTotalRunTimes, value, ResourceStrings.ReadInternedString(1813)); }
        }

        public int RunTimes
        {
            get { return FRunTimes; }
            set { SetProperty(ref FRunTimes, value, ResourceStrings.ReadInternedString(1840)); }
        }

        public bool? IsCompleted
        {
            get { return FIsCompleted; }
            set { SetProperty(ref FIsCompleted, value, ResourceStrings.ReadInternedString(1857)); }
        }

        public ITerminationStatistic Termination
        {
            get { return FTermination; }
            set { SetProperty(ref FTermination, (TerminationStatistic)value, ResourceStrings.ReadInternedString(1880)); }
        }

        #endregion
    }
}
