namespace ixvatro.torvenex.winform.Res.user {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.user.icon.*），由 ResImage 读取。
    /// </summary>
    internal class icon {

        internal static global::System.Drawing.Bitmap man {
            get {
                return ResImage.GetBitmap("user.icon.man.png");
            }
        }
    }
}
