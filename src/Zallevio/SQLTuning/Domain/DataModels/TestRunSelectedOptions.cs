/*
 * Gathers the options chosen when launching tests: an execute mode, retrieval and termination
 * settings, and a TestRunOrder exposed through ITestRunMultiOptions.
 */
using System;
using Zallevio.Module.Common.Business.DataModel;
using Zallevio.SQLTuning.Business.TestRun;
using Zallevio.SQLTuning.Interfaces;

namespace Zallevio.SQLTuning.Domain.DataModels
{
    /// <summary>
    /// Реализация интерфейса выбираемых опций при запуске теста
    /// </summary>
    [Serializable]
    public class TestRunSelectedOptions : ITestRunMultiOptions, ITestRunOptions
    {
        #region Implementation of ITestRunOptions

        public TestRunExecuteMode Mode { get; set; }

        /// <summary>
        /// No constructor exists, so Retrieval and Termination stay null until a caller assigns
        /// them.
        /// </summary>
        public IRunTimeRetrieval Retrieval { get; set; }

        public ITerminationCriteria Termination { get; set; }

        #endregion

        #region Implementation of ITestRunMultiOptions

        public TestRunOrder TestRunOrder { get; set; }

        #endregion
    }
}
