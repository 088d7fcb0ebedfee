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
        FristRowTime= 1,

        /// <summary>
        /// Evaluate best sql from physical read
        /// </summary>
        PhysicalRead,

        /// <summary>
        /// Evaluate best sql from cpu used
        /// </summary>
        CPUUsed,
    }
}
