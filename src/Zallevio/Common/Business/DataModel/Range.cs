/*
 * Closed interval over comparable values, with an overlap test and a merge of two overlapping
 * intervals. Union calls IsIntersectWith first, so a null or disjoint argument raises an exception
 * instead of producing a range. The constructor stores both bounds exactly as given.
 */
using System;

namespace Zallevio.Common.Business.DataModel
{
    /// <summary>
    /// 区间。
    /// </summary>
    /// <typeparam name="T">约束类型。</typeparam>
    public class Range<T> where T : IComparable
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="aMin">最小值。</param>
        /// <param name="aMax">最大值。</param>
        public Range(T aMin, T aMax)
        {
            MinValue = aMin;
            MaxValue = aMax;
        }

        private T mMaxValue;
        private T mMinValue;

        /// <summary>
        /// 最小值。
        /// </summary>
        public T MinValue
        {
            get { return mMinValue; }
            set { mMinValue = value; }
        }
        /// <summary>
        /// 最大值。
        /// </summary>
        public T MaxValue
        {
            get { return mMaxValue; }
            set { mMaxValue = value; }
        }

        /// <summary>
        /// 是否与指定区间存在交集。
        /// </summary>
        /// <param name="aRange">参与测试的区间。</param>
        /// <returns>若存在交集则返回 true，否则返回 false。</returns>
        public bool IsIntersectWith(Range<T> aRange)
        {
            if (aRange == null)
            {
                throw new ArgumentNullException("指定的区间不能为 null。");
            }

            // 当传入区间的最小值小于或等于实际区间的最大值，并且，传入区间的最大值大于或等于实际区间的最小值时，说明两个区间存在交集。
            if (aRange.MinValue.CompareTo(MaxValue) <= 0
                && aRange.MaxValue.CompareTo(MinValue) >= 0)
            {
                // Shared endpoints count as overlap: for [1,3] and [3,5], 3 <= 3 and 5 >= 1, so
                // the result is true.
                return true;
            }
            // Example: for this [1,2] and the argument [4,5], 4 <= 2 fails, so the result is
            // false.
            return false;
        }

        /// <summary>
        /// 两个区间的并集。
        /// </summary>
        /// <param name="aRange">另一个区间。</param>
        /// <returns>结果区间。</returns>
        public Range<T> Union(Range<T> aRange)
        {
            // A null argument never reaches this check, because IsIntersectWith throws
            // ArgumentNullException first.
            if (!IsIntersectWith(aRange))
            {
                throw new System.Exception("两个区间没有交集，输出结果的意义不大。");
            }

            // Takes the smaller minimum; when the two minimums are equal, aRange's value is used.
            T minValue = (this.MinValue.CompareTo(aRange.MinValue) < 0) ? this.MinValue : aRange.MinValue;
            // Takes the larger maximum; for example, [1,4] and [3,6] give [1,6].
            T maxValue = (this.MaxValue.CompareTo(aRange.MaxValue) > 0) ? this.MaxValue : aRange.MaxValue;

            // Builds a new range and leaves both inputs unchanged.
            return new Range<T>(minValue, maxValue);
        }
    }
}
