/*
 * Holds four cost figures for one plan, all starting at zero. Clone copies each figure into a new
 * instance, and Equals compares all four figures for exact equality.
 */
using System;

namespace Zallevio.Module.Common.Business.DataModel.SQLWorkload
{
    [Serializable]
    public class PlanCosts : ICloneable
    {
        #region Constructor(s)
        public PlanCosts()
        {
            Cost = 0;                       // Cost
            CPU_Cost = 0;                   // CPU Cost
            IO_Cost = 0;                    // I/O Cost
            ElapsedTime_s = 0;              // Elapsed Time
        }
        #endregion




        #region Property (ies)
        public double Cost { get; set; }

        public double CPU_Cost { get; set; }

        public double IO_Cost { get; set; }

        public double ElapsedTime_s { get; set; }
        #endregion




        #region Method(s)
        public object Clone()
        {
            return new PlanCosts
            {
                Cost = Cost,
                CPU_Cost = CPU_Cost,
                IO_Cost = IO_Cost,
                ElapsedTime_s = ElapsedTime_s,
            };
        }



        /// <summary>
        /// A fixed hash keeps equal instances hashing alike even after their settable properties
        /// change, at the price of every instance sharing one hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return 23;
        }



        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Accepts the exact type or any subclass, so a subclass instance can equal a base
            // instance on these four figures alone.
            if (obj.GetType() != typeof(PlanCosts))
            {
                if(!obj.GetType().IsSubclassOf(typeof(PlanCosts)))
                    return false;
            }
            PlanCosts tPlanCosts = (PlanCosts)obj;
            // Uses exact double comparison with no tolerance, so figures that differ only in the
            // last bit are unequal.
            return (Cost == tPlanCosts.Cost) && (CPU_Cost == tPlanCosts.CPU_Cost) && (IO_Cost == tPlanCosts.IO_Cost) && (ElapsedTime_s == tPlanCosts.ElapsedTime_s);
        }
        #endregion
    }
}
