using System.Collections.Generic;
using Zallevio.Module.Common.Applications.DataModel.Options;
using Zallevio.SQLTuning.Interfaces;

namespace SqlTuningOptions
{
    internal partial class IntelligenceLevelOptions :
        BaseOption, IIntelligenceLevelOption
    {
        internal partial class OracleHintOptions :
            BaseOption, ISQLTuningOracleHints
        {
            protected override Dictionary<string, object> GetDynamicDefaultVaules()
            {
                return GetLevelHints((PredefinedLevels)EmbeddedDataReader.ReadInt32(4852));
            }
        }
    }
}
