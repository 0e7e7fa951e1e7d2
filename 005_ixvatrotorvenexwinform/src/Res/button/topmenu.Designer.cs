namespace ixvatro.torvenex.winform.Res.button {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.button.topmenu.*），由 ResImage 读取。
    /// </summary>
    internal class topmenu {

        internal static global::System.Drawing.Bitmap Groupsearch {
            get {
                return ResImage.GetBitmap("button.topmenu.Groupsearch.png");
            }
        }
        internal static global::System.Drawing.Bitmap adminlogin {
            get {
                return ResImage.GetBitmap("button.topmenu.adminlogin.png");
            }
        }
        internal static global::System.Drawing.Bitmap adminlogin_h {
            get {
                return ResImage.GetBitmap("button.topmenu.adminlogin_h.png");
            }
        }
        internal static global::System.Drawing.Bitmap closed {
            get {
                return ResImage.GetBitmap("button.topmenu.closed.png");
            }
        }
        internal static global::System.Drawing.Bitmap closed_h {
            get {
                return ResImage.GetBitmap("button.topmenu.closed_h.png");
            }
        }
        internal static global::System.Drawing.Bitmap haveMsg {
            get {
                return ResImage.GetBitmap("button.topmenu.haveMsg.png");
            }
        }
        internal static global::System.Drawing.Bitmap haveMsg_h {
            get {
                return ResImage.GetBitmap("button.topmenu.haveMsg_h.png");
            }
        }
        internal static global::System.Drawing.Bitmap line {
            get {
                return ResImage.GetBitmap("button.topmenu.line.png");
            }
        }
        internal static global::System.Drawing.Bitmap maximization {
            get {
                return ResImage.GetBitmap("button.topmenu.maximization.png");
            }
        }
        internal static global::System.Drawing.Bitmap maximization_h {
            get {
                return ResImage.GetBitmap("button.topmenu.maximization_h.png");
            }
        }
        internal static global::System.Drawing.Bitmap minimize {
            get {
                return ResImage.GetBitmap("button.topmenu.minimize.png");
            }
        }
        internal static global::System.Drawing.Bitmap minimize_h {
            get {
                return ResImage.GetBitmap("button.topmenu.minimize_h.png");
            }
        }
        internal static global::System.Drawing.Bitmap noMsg {
            get {
                return ResImage.GetBitmap("button.topmenu.noMsg.png");
            }
        }
        internal static global::System.Drawing.Bitmap noMsg_h {
            get {
                return ResImage.GetBitmap("button.topmenu.noMsg_h.png");
            }
        }
        internal static global::System.Drawing.Bitmap searchbox {
            get {
                return ResImage.GetBitmap("button.topmenu.searchbox.png");
            }
        }
        internal static global::System.Drawing.Bitmap shop {
            get {
                return ResImage.GetBitmap("button.topmenu.shop.png");
            }
        }
        internal static global::System.Drawing.Bitmap shop_h {
            get {
                return ResImage.GetBitmap("button.topmenu.shop_h.png");
            }
        }
    }
}
