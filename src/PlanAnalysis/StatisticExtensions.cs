/*
 * Builds a text key for a populate-objects statistic and checks it against a key assembled from a
 * dispatch scheme hash and optional names. Both sides join their parts with "#".
 */
using Zallevio.Module.Common.Business.Interfaces;

namespace PlanAnalysis
{
    public static class StatisticExtensions
    {
        public static string BuildStatisticKey(this IPopulateObjectsStatistic populateObjectsStatistic)
        {
            return populateObjectsStatistic.Segment.Type + "#" + populateObjectsStatistic.ToString();
        }

        /// <summary>
        /// Empty or null names are skipped, so hash "H", schema "S", no object and sub-object "P"
        /// give "H#S#P". The result must equal BuildStatisticKey exactly, with case counting.
        /// </summary>
        public static bool MatchesStatisticKey(this IPopulateObjectsStatistic populateObjectsStatistic, string schemaName, string objectName, string subObjectName, string dispatchSchemeHash)
        {
            string text = dispatchSchemeHash;
            if (!string.IsNullOrEmpty(schemaName))
            {
                text = text + "#" + schemaName;
            }
            if (!string.IsNullOrEmpty(objectName))
            {
                text = text + "#" + objectName;
            }
            if (!string.IsNullOrEmpty(subObjectName))
            {
                text = text + "#" + subObjectName;
            }
            return populateObjectsStatistic.BuildStatisticKey() == text;
        }
    }
}
