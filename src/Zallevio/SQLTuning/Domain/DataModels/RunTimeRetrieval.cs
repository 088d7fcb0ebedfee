/*
 * Pairs a RetrievalMethod choice with user-defined retrieval settings.
 */
using System;
using Zallevio.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    [Serializable]
    public class RunTimeRetrieval : IRunTimeRetrieval
    {
        public RunTimeRetrieval()
        {
            // Created eagerly so UserDefine is never null on a new instance; Method stays at its
            // enum default.
            UserDefine = new UserDefinedRetrieval();
        }

        #region Implementation of IRunTimeRetrieval

        public RetrievalMethod Method { get; set; }

        public IUserDefinedRetrieval UserDefine { get; set; }
        #endregion
    }
}
