/*
 * Represents the vector-transform hint, returning fixed enable and disable texts padded with a
 * space on each side. It adds a HasGroupBy flag that notifies listeners only on a real change.
 * Equality requires a matching base HintUsage, an exact runtime type of VectorTransformHint and
 * the same HasGroupBy. Clone copies both settings into a new instance.
 */
using System;

namespace Zallevio.Module.Common.Business.Hints
{
    [Serializable]
    public class VectorTransformHint : OracleHint
    {
        private bool FHasGroupBy = false;

        #region Constructor

        public VectorTransformHint()
        {
        }

        #endregion

        #region Properties

        public bool HasGroupBy
        {
            get { return this.FHasGroupBy; }
            set
            {
                if (value != this.FHasGroupBy)
                {
                    this.FHasGroupBy = value;
                    this.RaisePropertyChanged(nameof(HasGroupBy));
                }
            }
        }
        public override string EnableHint
        {
            get { return " VECTOR_TRANSFORM "; }
        }

        public override string DisableHint
        {
            get { return " NO_VECTOR_TRANSFORM "; }
        }
        #endregion

        public override int GetHashCode()
        {
            return 0;
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            // Compares exact types rather than using is, so a subclass instance with the same
            // settings does not count as equal.
            if (obj.GetType() != typeof(VectorTransformHint))
            {
                return false;
            }
            var item = (VectorTransformHint)obj;
            return this.HasGroupBy == item.HasGroupBy;
        }

        public override object Clone()
        {
            var result = new VectorTransformHint()
            {
                HasGroupBy = this.HasGroupBy,
                HintUsage = this.HintUsage,
            };
            return result;
        }
    }
}
