/*
 * Loads menu icons from PNG files embedded in this assembly. Each property builds a new Bitmap on
 * every access.
 */
using System.Drawing;

namespace SendToPersonalFile.Properties
{
    /// <summary>
    /// 菜单图标（嵌入资源 Resources\*.png）
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap pelrafen3 { get { return GetBitmap("pelrafen3"); } }

        internal static Bitmap PersonalFile { get { return GetBitmap("PersonalFile"); } }

        internal static Bitmap SelectedPath { get { return GetBitmap("SelectedPath"); } }

        private static Bitmap GetBitmap(string name)
        {
            // The resource name is the namespace prefix plus the file name, e.g.
            // "SendToPersonalFile.Resources.PersonalFile.png".
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("SendToPersonalFile.Resources." + name + ".png"));
        }
    }
}
