/*
 * Serializable integer option model that carries a value and its allowed minimum and maximum.
 * Changes to Value go through the WAF Model's SetProperty, which raises change notification;
 * MinValue and MaxValue are plain fields with no notification. Nothing here keeps Value inside the
 * range, so that check is left to callers.
 */
using System;
using System.Waf.Foundation;

namespace Zallevio.Common.Business.DataModel
{
    // --------------------------------------------------
    //  BaseOptionItem
    //	基本选项数据模型
    // --------------------------------------------------
    [Serializable]
    public class BaseIntOptionItem : Model
    {
        /// <summary>
        /// 配置值
        /// </summary>
        private int FValue = 0;
        /// <summary>
        /// 最小允许值
        /// </summary>
        private int FMinValue = Licensing.ResourceBytes.ReadInt32(1312);
        /// <summary>
        /// 最大允许值
        /// </summary>
        private int FMaxValue = Licensing.ResourceBytes.ReadInt32(1316);

        public BaseIntOptionItem() { }
        /// <summary>
        /// 配置值
        /// </summary>
        public int Value
        {
            get { return FValue; }
            // SetProperty assigns the value and raises PropertyChanged only when the new value
            // differs; the property name passed in comes from a resource string.
            set { SetProperty(ref FValue, value, Licensing.ResourceStrings.ReadString(2250)); }
        }

        /// <summary>
        /// 最小允许值
        /// </summary>
        public int MinValue
        {
            get { return FMinValue; }
            // Setting a bound does not notify listeners and does not check or adjust the current
            // Value.
            set { FMinValue = value; }
        }

        /// <summary>
        /// 最大允许值
        /// </summary>
        public int MaxValue
        {
            get { return FMaxValue; }
            set { FMaxValue = value; }
        }
    }
}
