using System.Drawing;
using System.IO;

namespace ixvatro.torvenex.winform.Res {
    /// <summary>
    /// 读取嵌入的图片资源（资源名为 ixvatro.torvenex.winform.Res.&lt;name&gt;），每次返回新对象。
    /// </summary>
    internal static class ResImage {
        private static Stream Open(string name) {
            return typeof(ResImage).Assembly.GetManifestResourceStream("ixvatro.torvenex.winform.Res." + name);
        }

        internal static Bitmap GetBitmap(string name) {
            using (Stream s = Open(name)) {
                if (s == null) return null;
                using (Image img = Image.FromStream(s)) {
                    return new Bitmap(img);
                }
            }
        }

        internal static Icon GetIcon(string name) {
            using (Stream s = Open(name)) {
                return s == null ? null : new Icon(s);
            }
        }
    }
}
