/*
 * Holds one numbered statistic with a start reading and an end reading. The constructor sets all
 * three values to zero, and the properties store values without any check.
 */
namespace Zallevio.Module.Common.Business.DataModel
{
    public class ExecutionStatistics
    {
        private int FStatNo;
        private long FStartVal;
        private long FEndVal;
        public ExecutionStatistics()
        {
            StatNo = 0;
            StartVal = 0;
            EndVal = 0;
        }
        public int StatNo
        {
            get { return FStatNo; }
            set { FStatNo = value; }
        }
        public long StartVal
        {
            get { return FStartVal; }
            set { FStartVal = value; }
        }
        public long EndVal
        {
            get { return FEndVal; }
            set { FEndVal = value; }
        }
    }
}
