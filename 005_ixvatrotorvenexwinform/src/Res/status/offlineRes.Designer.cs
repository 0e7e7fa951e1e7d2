namespace ixvatro.torvenex.winform.Res.status {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.status.offlineRes.*），由 ResImage 读取。
    /// </summary>
    internal class offlineRes {

        internal static global::System.Drawing.Bitmap offline {
            get {
                return ResImage.GetBitmap("status.offlineRes.offline.png");
            }
        }
        internal static global::System.Drawing.Bitmap offline2 {
            get {
                return ResImage.GetBitmap("status.offlineRes.offline2.png");
            }
        }
        internal static global::System.Drawing.Bitmap offline3 {
            get {
                return ResImage.GetBitmap("status.offlineRes.offline3.png");
            }
        }
    }
}
