namespace ixvatro.torvenex.winform.Res.status {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.status.transmissionRes.*），由 ResImage 读取。
    /// </summary>
    internal class transmissionRes {

        internal static global::System.Drawing.Bitmap FileIxvatroPath {
            get {
                return ResImage.GetBitmap("status.transmissionRes.FileIxvatroPath.png");
            }
        }
        internal static global::System.Drawing.Bitmap FilelocaSavePath {
            get {
                return ResImage.GetBitmap("status.transmissionRes.FilelocaSavePath.png");
            }
        }
        internal static global::System.Drawing.Bitmap del {
            get {
                return ResImage.GetBitmap("status.transmissionRes.del.png");
            }
        }
        internal static global::System.Drawing.Bitmap run {
            get {
                return ResImage.GetBitmap("status.transmissionRes.run.png");
            }
        }
        internal static global::System.Drawing.Bitmap stop {
            get {
                return ResImage.GetBitmap("status.transmissionRes.stop.png");
            }
        }
    }
}
