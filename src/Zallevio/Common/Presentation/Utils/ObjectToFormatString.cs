/*
 * Formats a TimeSpan as hh:mm:ss, with a day prefix from one day up; 1 day 2h3m4s gives
 * 01.02:03:04, and 90 minutes gives 01:30:00.
 */
using System;

namespace Zallevio.Common.Presentation.Utils
{
    public static class ObjectToFormatString
    {
        public static string TimeSpanToString(TimeSpan time)
        {
            if (time.Days > 0)
            {
                return time.ToString(@"dd\.hh\:mm\:ss");
            }
            else
            {
                return time.ToString(@"hh\:mm\:ss");
            }
        }
    }
}
