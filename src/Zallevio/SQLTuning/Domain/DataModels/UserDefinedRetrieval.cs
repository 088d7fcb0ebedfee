/*
 * Holds a user-defined retrieval's two serializable integer option items: run times and an
 * original reference time.
 */
using System;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class UserDefinedRetrieval : IUserDefinedRetrieval
    {
        public UserDefinedRetrieval()
        {
            // Both items are created here so a new instance's options are never null; only run
            // times gets a maximum, 300.
            RunTimes = new BaseIntOptionItem() {MaxValue = 300};
            OriginalReferenceTime = new BaseIntOptionItem();
        }

        #region Implementation of IUserDefinedRetrieval

        public BaseIntOptionItem RunTimes { get; set; }

        public BaseIntOptionItem OriginalReferenceTime { get; set; }
        #endregion
    }
}
