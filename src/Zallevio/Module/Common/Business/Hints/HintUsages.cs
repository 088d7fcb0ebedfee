/*
 * Serializable hint setting; None has value 0 and is the default.
 */
using System;

namespace Zallevio.Module.Common.Business.Hints
{
    [Serializable]
    public enum HintUsages
    {
        None,

        Enable,

        Disable,
    }
}
