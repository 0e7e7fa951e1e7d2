/*
 * Extension method that turns a byte count into short text with a 1024-based unit.
 */
namespace ixvatro.component
{
    public static class FileSize
    {
        private static readonly string[] Units = { "B", "KB", "MB", "GB", "TB" };

        /// <summary>
        /// 字节数显示为 B/KB/MB/GB/TB，最多两位小数，如 1536 -> "1.5KB"
        /// </summary>
        public static string Format(this long bytes)
        {
            double size = bytes;
            int unit = 0;
            // Division stops at TB, so 2048 TB prints "2048TB". A negative count never loops, so
            // -5 gives "-5B".
            while (size >= 1024 && unit < Units.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return size.ToString("0.##") + Units[unit];
        }
    }
}
