using System;
using Zallevio.Infrastructure.Interface;

namespace Zallevio.SQLTuning.Interfaces
{
    /// <summary>
    /// The service object to load / save option
    /// </summary>
    public interface ISQLTuningOptionService : IBaseOptionService<ISQLTuningOptions>
    {
        /// <summary>
        /// the action to open option window
        /// </summary>
        Action OpenOptionsWindow { set; }

        /// <summary>
        /// the action to open intelligence level option window
        /// </summary>
        Action OpenIntelligentLevelOptionWindow { set; }
    }
}
