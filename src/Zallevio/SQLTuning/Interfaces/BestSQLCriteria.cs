using System.Linq;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// Different best SQL criteria
    /// </summary>
    public enum BestSQLCriteria
    {
        /// <summary>
        /// Evaluate best sql from elapse time
        /// </summary>
        ElapsedTime = 0,

        /// <summary>
        /// Evaluate best sql from first row time
        /// </summary>
        FirstRowTime= 1,

        /// <summary>
        /// Evaluate best sql from physical read
        /// </summary>
        PhysicalReads,

        /// <summary>
        /// Evaluate best sql from cpu used
        /// </summary>
        CPUUsed,
    }
}
