namespace ixvatro.torvenex.winform.Res.button {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.button.leftmenu.*），由 ResImage 读取。
    /// </summary>
    internal class leftmenu {

        internal static global::System.Drawing.Bitmap meunleft {
            get {
                return ResImage.GetBitmap("button.leftmenu.meunleft.png");
            }
        }
        internal static global::System.Drawing.Bitmap meunright {
            get {
                return ResImage.GetBitmap("button.leftmenu.meunright.png");
            }
        }
    }
}
