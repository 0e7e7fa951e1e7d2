namespace ixvatro.torvenex.winform.Res.status {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.status.loadingRes.*），由 ResImage 读取。
    /// </summary>
    internal class loadingRes {

        internal static global::System.Drawing.Bitmap loading {
            get {
                return ResImage.GetBitmap("status.loadingRes.loading.png");
            }
        }
    }
}
