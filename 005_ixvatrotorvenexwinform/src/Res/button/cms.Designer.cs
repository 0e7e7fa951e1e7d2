namespace ixvatro.torvenex.winform.Res.button {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.button.cms.*），由 ResImage 读取。
    /// </summary>
    internal class cms {

        internal static global::System.Drawing.Bitmap add_d {
            get {
                return ResImage.GetBitmap("button.cms.add_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap add_g {
            get {
                return ResImage.GetBitmap("button.cms.add_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap approve_b {
            get {
                return ResImage.GetBitmap("button.cms.approve_b.png");
            }
        }
        internal static global::System.Drawing.Bitmap att_d {
            get {
                return ResImage.GetBitmap("button.cms.att_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap att_g {
            get {
                return ResImage.GetBitmap("button.cms.att_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap collect_d {
            get {
                return ResImage.GetBitmap("button.cms.collect_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap collect_g {
            get {
                return ResImage.GetBitmap("button.cms.collect_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap copy_d {
            get {
                return ResImage.GetBitmap("button.cms.copy_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap copy_g {
            get {
                return ResImage.GetBitmap("button.cms.copy_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap download_d {
            get {
                return ResImage.GetBitmap("button.cms.download_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap download_g {
            get {
                return ResImage.GetBitmap("button.cms.download_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap edit_d {
            get {
                return ResImage.GetBitmap("button.cms.edit_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap edit_g {
            get {
                return ResImage.GetBitmap("button.cms.edit_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap link_d {
            get {
                return ResImage.GetBitmap("button.cms.link_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap link_g {
            get {
                return ResImage.GetBitmap("button.cms.link_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap lock_d {
            get {
                return ResImage.GetBitmap("button.cms.lock_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap lock_g {
            get {
                return ResImage.GetBitmap("button.cms.lock_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlined_d {
            get {
                return ResImage.GetBitmap("button.cms.offlined_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlined_g {
            get {
                return ResImage.GetBitmap("button.cms.offlined_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlineu_d {
            get {
                return ResImage.GetBitmap("button.cms.offlineu_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlineu_g {
            get {
                return ResImage.GetBitmap("button.cms.offlineu_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap rec_d {
            get {
                return ResImage.GetBitmap("button.cms.rec_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap rec_g {
            get {
                return ResImage.GetBitmap("button.cms.rec_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap redirect {
            get {
                return ResImage.GetBitmap("button.cms.redirect.png");
            }
        }
        internal static global::System.Drawing.Bitmap share_d {
            get {
                return ResImage.GetBitmap("button.cms.share_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap share_g {
            get {
                return ResImage.GetBitmap("button.cms.share_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap tag_d {
            get {
                return ResImage.GetBitmap("button.cms.tag_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap tag_g {
            get {
                return ResImage.GetBitmap("button.cms.tag_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap to_d {
            get {
                return ResImage.GetBitmap("button.cms.to_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap to_g {
            get {
                return ResImage.GetBitmap("button.cms.to_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap tran_d {
            get {
                return ResImage.GetBitmap("button.cms.tran_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap tran_g {
            get {
                return ResImage.GetBitmap("button.cms.tran_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap unLock_w {
            get {
                return ResImage.GetBitmap("button.cms.unLock_w.png");
            }
        }
        internal static global::System.Drawing.Bitmap uncollect_d {
            get {
                return ResImage.GetBitmap("button.cms.uncollect_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap uncollect_g {
            get {
                return ResImage.GetBitmap("button.cms.uncollect_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap unlink_d {
            get {
                return ResImage.GetBitmap("button.cms.unlink_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap unlink_g {
            get {
                return ResImage.GetBitmap("button.cms.unlink_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap unlock_d {
            get {
                return ResImage.GetBitmap("button.cms.unlock_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap unshare_d {
            get {
                return ResImage.GetBitmap("button.cms.unshare_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap upload_d {
            get {
                return ResImage.GetBitmap("button.cms.upload_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap upload_g {
            get {
                return ResImage.GetBitmap("button.cms.upload_g.png");
            }
        }
    }
}
