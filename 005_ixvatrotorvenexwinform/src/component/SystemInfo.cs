/*
 * Reads the LogicalDisk "% Disk Time" counter for the _Total instance and for the drive named in
 * the constructor, returning whole numbers. Creating and reading both swallow exceptions, so a
 * missing counter or drive instance reads as 0 instead of throwing.
 */
using System;
using System.Diagnostics;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 磁盘繁忙度（% Disk Time），计数器不可用时为 0
    /// </summary>
    public class SystemInfo
    {
        private readonly PerformanceCounter _diskTotal;
        private readonly PerformanceCounter _diskCurrent;

        public SystemInfo(string driveName)
        {
            _diskTotal = CreateCounter("_Total");
            _diskCurrent = CreateCounter(driveName);
        }

        private static PerformanceCounter CreateCounter(string instance)
        {
            try
            {
                // Opened read-only.
                return new PerformanceCounter("LogicalDisk", "% Disk Time", instance, true);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static int Read(PerformanceCounter counter)
        {
            try
            {
                // The cast drops the fraction, for example 37.8 becomes 37. The first NextValue on
                // a new counter usually returns 0 because it needs two samples.
                return counter == null ? 0 : (int)counter.NextValue();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>所有磁盘的繁忙度</summary>
        public int GetDiskTime()
        {
            return Read(_diskTotal);
        }

        /// <summary>程序所在磁盘的繁忙度</summary>
        public int GetCurrentDiskTime()
        {
            return Read(_diskCurrent);
        }
    }
}
