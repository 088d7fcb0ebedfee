/*
 * Defines the shared base for hints that expose a pair of texts, one to turn a behaviour on and
 * one to turn it off, plus a HintUsage setting that raises a property-change notification only
 * when its value actually changes. Subclasses supply the two texts and their own Clone. Equality
 * at this level compares only HintUsage.
 */
using System;

namespace Zallevio.Module.Common.Business.Hints
{
    /// <summary>
    /// 抽象基类
    /// </summary>
    [Serializable]
    public abstract class OracleHint : System.Waf.Foundation.Model, ICloneable
    {
        private HintUsages FHintUsage;

        /// <summary>
        /// 生效提示
        /// </summary>
        public abstract string EnableHint { get; }
        /// <summary>
        /// 失效提示
        /// </summary>
        public abstract string DisableHint { get; }

        /// <summary>
        /// 克隆
        /// </summary>
        public abstract object Clone();

        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        protected OracleHint() { }

        #endregion

        #region Properties

        /// <summary>
        /// 使用方式
        /// </summary>
        public HintUsages HintUsage
        {
            get { return this.FHintUsage; }
            set
            {
                if (value != this.FHintUsage)
                {
                    this.FHintUsage = value;
                    this.RaisePropertyChanged(nameof(HintUsage));
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns a constant so that hints equal under Equals share a hash code, even after their
        /// mutable HintUsage changes.
        /// </summary>
        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is OracleHint))
            {
                return false;
            }
            var item = (OracleHint)obj;
            return this.HintUsage == item.HintUsage;
        }
    }
}
