/*
 * Estimates the time left in a run of tasks by averaging the wall-clock time elapsed since Start
 * over the tasks completed so far and multiplying by the tasks still pending. Start must be called
 * first. Each CalculateRemainingTime call counts one finished task and refreshes RemainingTime,
 * and reaching the total resets all state through End.
 */
using System;

namespace Zallevio.SQLTuning.Domain.Utils
{
    // execution time의 전체 평균으로 remaining time을 계산산
    public class TestRunRemainingTimeUtils
    {
        private long mTotalTaskCount;
        private long mCompletedTaskCount;
        private DateTime? mTimeTaskStarted;
        /// <summary>
        /// Set only by Start and cleared by End, so calls before Start throw.
        /// </summary>
        private bool mUseThis;

        public TestRunRemainingTimeUtils() { }

        public void Start(long aTotalTaskCount)
        {
            mUseThis = true;
            mTotalTaskCount = aTotalTaskCount;
            mCompletedTaskCount = 0;
            mTimeTaskStarted = DateTime.Now;
        }

        public void End()
        {
            mTotalTaskCount = 0;
            mCompletedTaskCount = 0;
            mTimeTaskStarted = null;
			RemainingTime = TimeSpan.Zero;
            mUseThis = false;
        }

        public void CalculateRemainingTime()
        {
            if (mUseThis == false)
                throw new ArgumentException("Start() 일단, 해줘라 이놈아.");

            mCompletedTaskCount += 1;

            // On the final task, End resets all state and leaves RemainingTime at zero.
            if (mCompletedTaskCount == mTotalTaskCount)
            {
                End();
                return;
            }

            RemainingTime = GetRemainingTime();
        }

        public TimeSpan RemainingTime { get; private set; } = TimeSpan.Zero;

        #region [ PRIVATE ]
        private TimeSpan GetRemainingTime()
        {
            if (mTotalTaskCount == mCompletedTaskCount)
                return TimeSpan.Zero;

            var remainingItem = mTotalTaskCount - mCompletedTaskCount;
            
            // Example: with 10 tasks, 4 done and 8 s elapsed, the average is 2000 ms and 6
            // remaining give 12 s.
            return TimeSpan.FromMilliseconds(GetRemainngTasksAverageMilliSec().TotalMilliseconds * remainingItem);
        }

        private TimeSpan GetRemainngTasksAverageMilliSec()
        {
            var elapsedTime = DateTime.Now.Subtract(mTimeTaskStarted.Value);
            // The divisor is at least 1, because CalculateRemainingTime increments the count
            // before calling here.
            return TimeSpan.FromMilliseconds(elapsedTime.TotalMilliseconds / mCompletedTaskCount);
        }
        #endregion
    }
}
