/*
 * Holds a user-defined termination time and the AllowTerminationOriginal flag.
 */
using System;
using Zallevio.SQLTuning.Business.TestRun;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class UserDefinedTermination : IUserDefinedTermination
    {
        #region Implementation of IUserDefinedTermination

        /// <summary>
        /// Defaults to TimeSpan.Zero, and the flag to false.
        /// </summary>
        public TimeSpan Time { get; set; }

        public bool AllowTerminationOriginal { get; set; }
        #endregion
    }
}
