namespace ixvatro.torvenex.winform.Res.button {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.button.approve.*），由 ResImage 读取。
    /// </summary>
    internal class approve {

        internal static global::System.Drawing.Bitmap Approved {
            get {
                return ResImage.GetBitmap("button.approve.Approved.png");
            }
        }
        internal static global::System.Drawing.Bitmap Approving {
            get {
                return ResImage.GetBitmap("button.approve.Approving.png");
            }
        }
        internal static global::System.Drawing.Bitmap DroppedApprove {
            get {
                return ResImage.GetBitmap("button.approve.DroppedApprove.png");
            }
        }
        internal static global::System.Drawing.Bitmap RejectApprove {
            get {
                return ResImage.GetBitmap("button.approve.RejectApprove.png");
            }
        }
        internal static global::System.Drawing.Bitmap ToNextApprover {
            get {
                return ResImage.GetBitmap("button.approve.ToNextApprover.png");
            }
        }
        internal static global::System.Drawing.Bitmap WatingApprove {
            get {
                return ResImage.GetBitmap("button.approve.WatingApprove.png");
            }
        }
    }
}
