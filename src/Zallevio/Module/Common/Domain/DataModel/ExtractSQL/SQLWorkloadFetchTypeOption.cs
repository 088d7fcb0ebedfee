/*
 * Abstract base that lets fetch-type option classes share the notifying Model base.
 */
namespace Zallevio.Module.Common.Domain.DataModel.ExtractSQL
{
    using System;
    using System.Waf.Foundation;

    [Serializable]
    public abstract class SQLWorkloadFetchTypeOption : Model
    {
        protected SQLWorkloadFetchTypeOption()
        {
        }
    }
}
