namespace ixvatro.torvenex.winform.Res.button {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.button.page.*），由 ResImage 读取。
    /// </summary>
    internal class page {

        internal static global::System.Drawing.Bitmap frist {
            get {
                return ResImage.GetBitmap("button.page.frist.png");
            }
        }
        internal static global::System.Drawing.Bitmap last {
            get {
                return ResImage.GetBitmap("button.page.last.png");
            }
        }
        internal static global::System.Drawing.Bitmap next {
            get {
                return ResImage.GetBitmap("button.page.next.png");
            }
        }
        internal static global::System.Drawing.Bitmap pre {
            get {
                return ResImage.GetBitmap("button.page.pre.png");
            }
        }
    }
}
