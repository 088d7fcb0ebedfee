/*
 * Lists population states, each tagged with Description text; the uppercase members are aliases of
 * Started, Completed, Failed and Waiting.
 */
using System.ComponentModel;

namespace Zallevio.Module.Common.Business.DataModel
{
    public enum PopulateStatus
    {
        /// <summary>
        /// The explicit values 0 to 5 fix the numbers, and because aliases share them, turning a
        /// number back into a name yields only one of its names.
        /// </summary>
        [Description("Waiting")]
        Waiting = 0,

        [Description("Started")]
        Started = 1,

        [Description("Completed")]
        Completed = 2,

        [Description("Failed")]
        Failed = 3,

        [Description("Already populated")]
        AlreadyPopulated = 4,

        [Description("Out of memory")]
        OutOfMemory = 5,
        // the STATUS values of INMEMORY_STATUS
        POPULATING = Started,
        POPULATED = Completed,
        ERROR = Failed,
        NON_POPULATED = Waiting,
    }
}
