/*
 * Converts between DateTime and millisecond Unix timestamps; for example, 1000 becomes one second
 * past the epoch, shown in local time.
 */
using System;

namespace ixvatro.component
{
    /// <summary>
    /// 本地时间与 Java 时间戳（1970-01-01 UTC 起的毫秒数）互转
    /// </summary>
    public static class DateHelper
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static long LocaTimeTojavaDate(DateTime time)
        {
            // ToUniversalTime treats a DateTime of Unspecified kind as local, and the cast drops
            // fractions of a millisecond.
            return (long)(time.ToUniversalTime() - Epoch).TotalMilliseconds;
        }

        public static DateTime JavaDateToLocaTime(long javaDate)
        {
            return Epoch.AddMilliseconds(javaDate).ToLocalTime();
        }
    }
}
