namespace ixvatro.torvenex.winform.Res.button {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.button.normal.*），由 ResImage 读取。
    /// </summary>
    internal class normal {

        internal static global::System.Drawing.Bitmap AddUser {
            get {
                return ResImage.GetBitmap("button.normal.AddUser.png");
            }
        }
        internal static global::System.Drawing.Bitmap CountryBk {
            get {
                return ResImage.GetBitmap("button.normal.CountryBk.png");
            }
        }
        internal static global::System.Drawing.Bitmap FirstPage {
            get {
                return ResImage.GetBitmap("button.normal.FirstPage.png");
            }
        }
        internal static global::System.Drawing.Bitmap LastPage {
            get {
                return ResImage.GetBitmap("button.normal.LastPage.png");
            }
        }
        internal static global::System.Drawing.Bitmap NextPage {
            get {
                return ResImage.GetBitmap("button.normal.NextPage.png");
            }
        }
        internal static global::System.Drawing.Bitmap PreviousPage {
            get {
                return ResImage.GetBitmap("button.normal.PreviousPage.png");
            }
        }
        internal static global::System.Drawing.Bitmap Sendmail {
            get {
                return ResImage.GetBitmap("button.normal.Sendmail.png");
            }
        }
        internal static global::System.Drawing.Bitmap Shape {
            get {
                return ResImage.GetBitmap("button.normal.Shape.png");
            }
        }
        internal static global::System.Drawing.Bitmap add_d {
            get {
                return ResImage.GetBitmap("button.normal.add_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap add_g {
            get {
                return ResImage.GetBitmap("button.normal.add_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap approve_b {
            get {
                return ResImage.GetBitmap("button.normal.approve_b.png");
            }
        }
        internal static global::System.Drawing.Bitmap approve_g {
            get {
                return ResImage.GetBitmap("button.normal.approve_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap clear_d {
            get {
                return ResImage.GetBitmap("button.normal.clear_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap closedUser_g {
            get {
                return ResImage.GetBitmap("button.normal.closedUser_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap closedUser_r {
            get {
                return ResImage.GetBitmap("button.normal.closedUser_r.png");
            }
        }
        internal static global::System.Drawing.Bitmap collect_d {
            get {
                return ResImage.GetBitmap("button.normal.collect_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap collect_g {
            get {
                return ResImage.GetBitmap("button.normal.collect_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap contentIcon {
            get {
                return ResImage.GetBitmap("button.normal.contentIcon.png");
            }
        }
        internal static global::System.Drawing.Bitmap copy_d {
            get {
                return ResImage.GetBitmap("button.normal.copy_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap copy_g {
            get {
                return ResImage.GetBitmap("button.normal.copy_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap delete {
            get {
                return ResImage.GetBitmap("button.normal.delete.png");
            }
        }
        internal static global::System.Drawing.Bitmap deleteGroupFile {
            get {
                return ResImage.GetBitmap("button.normal.deleteGroupFile.png");
            }
        }
        internal static global::System.Drawing.Bitmap delete_d {
            get {
                return ResImage.GetBitmap("button.normal.delete_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap delete_g {
            get {
                return ResImage.GetBitmap("button.normal.delete_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap downloadGroupFile {
            get {
                return ResImage.GetBitmap("button.normal.downloadGroupFile.png");
            }
        }
        internal static global::System.Drawing.Bitmap download_d {
            get {
                return ResImage.GetBitmap("button.normal.download_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap download_g {
            get {
                return ResImage.GetBitmap("button.normal.download_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap edit_d {
            get {
                return ResImage.GetBitmap("button.normal.edit_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap edit_g {
            get {
                return ResImage.GetBitmap("button.normal.edit_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap edit_w {
            get {
                return ResImage.GetBitmap("button.normal.edit_w.png");
            }
        }
        internal static global::System.Drawing.Bitmap groupFolder {
            get {
                return ResImage.GetBitmap("button.normal.groupFolder.png");
            }
        }
        internal static global::System.Drawing.Bitmap group_db {
            get {
                return ResImage.GetBitmap("button.normal.group_db.png");
            }
        }
        internal static global::System.Drawing.Bitmap group_g {
            get {
                return ResImage.GetBitmap("button.normal.group_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap ignorename {
            get {
                return ResImage.GetBitmap("button.normal.ignorename.png");
            }
        }
        internal static global::System.Drawing.Bitmap langen {
            get {
                return ResImage.GetBitmap("button.normal.langen.png");
            }
        }
        internal static global::System.Drawing.Bitmap langzh {
            get {
                return ResImage.GetBitmap("button.normal.langzh.png");
            }
        }
        internal static global::System.Drawing.Bitmap link_d {
            get {
                return ResImage.GetBitmap("button.normal.link_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap link_g {
            get {
                return ResImage.GetBitmap("button.normal.link_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap loginMenu {
            get {
                return ResImage.GetBitmap("button.normal.loginMenu.png");
            }
        }
        internal static global::System.Drawing.Bitmap logingsetting2 {
            get {
                return ResImage.GetBitmap("button.normal.logingsetting2.png");
            }
        }
        internal static global::System.Drawing.Bitmap m_collect {
            get {
                return ResImage.GetBitmap("button.normal.m_collect.png");
            }
        }
        internal static global::System.Drawing.Bitmap m_links {
            get {
                return ResImage.GetBitmap("button.normal.m_links.png");
            }
        }
        internal static global::System.Drawing.Bitmap m_share {
            get {
                return ResImage.GetBitmap("button.normal.m_share.png");
            }
        }
        internal static global::System.Drawing.Bitmap m_sharetome {
            get {
                return ResImage.GetBitmap("button.normal.m_sharetome.png");
            }
        }
        internal static global::System.Drawing.Bitmap more_d {
            get {
                return ResImage.GetBitmap("button.normal.more_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap moredown {
            get {
                return ResImage.GetBitmap("button.normal.moredown.png");
            }
        }
        internal static global::System.Drawing.Bitmap msgHistry {
            get {
                return ResImage.GetBitmap("button.normal.msgHistry.png");
            }
        }
        internal static global::System.Drawing.Bitmap navrefresh {
            get {
                return ResImage.GetBitmap("button.normal.navrefresh.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlined_d {
            get {
                return ResImage.GetBitmap("button.normal.offlined_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlined_g {
            get {
                return ResImage.GetBitmap("button.normal.offlined_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap offlineu_d {
            get {
                return ResImage.GetBitmap("button.normal.offlineu_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap opGroupFile {
            get {
                return ResImage.GetBitmap("button.normal.opGroupFile.png");
            }
        }
        internal static global::System.Drawing.Bitmap org_db {
            get {
                return ResImage.GetBitmap("button.normal.org_db.png");
            }
        }
        internal static global::System.Drawing.Bitmap org_g {
            get {
                return ResImage.GetBitmap("button.normal.org_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap rec_d {
            get {
                return ResImage.GetBitmap("button.normal.rec_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap recode_db {
            get {
                return ResImage.GetBitmap("button.normal.recode_db.png");
            }
        }
        internal static global::System.Drawing.Bitmap recode_g {
            get {
                return ResImage.GetBitmap("button.normal.recode_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap recovery_d {
            get {
                return ResImage.GetBitmap("button.normal.recovery_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap recovery_g {
            get {
                return ResImage.GetBitmap("button.normal.recovery_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap redirect {
            get {
                return ResImage.GetBitmap("button.normal.redirect.png");
            }
        }
        internal static global::System.Drawing.Bitmap rename {
            get {
                return ResImage.GetBitmap("button.normal.rename.png");
            }
        }
        internal static global::System.Drawing.Bitmap search {
            get {
                return ResImage.GetBitmap("button.normal.search.png");
            }
        }
        internal static global::System.Drawing.Bitmap searchEnd_R {
            get {
                return ResImage.GetBitmap("button.normal.searchEnd_R.png");
            }
        }
        internal static global::System.Drawing.Bitmap search_g {
            get {
                return ResImage.GetBitmap("button.normal.search_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap sendCloudFile {
            get {
                return ResImage.GetBitmap("button.normal.sendCloudFile.png");
            }
        }
        internal static global::System.Drawing.Bitmap sendLocaFile {
            get {
                return ResImage.GetBitmap("button.normal.sendLocaFile.png");
            }
        }
        internal static global::System.Drawing.Bitmap setting_b {
            get {
                return ResImage.GetBitmap("button.normal.setting_b.png");
            }
        }
        internal static global::System.Drawing.Bitmap share_d {
            get {
                return ResImage.GetBitmap("button.normal.share_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap share_g {
            get {
                return ResImage.GetBitmap("button.normal.share_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap share_w {
            get {
                return ResImage.GetBitmap("button.normal.share_w.png");
            }
        }
        internal static global::System.Drawing.Bitmap smash_b {
            get {
                return ResImage.GetBitmap("button.normal.smash_b.png");
            }
        }
        internal static global::System.Drawing.Bitmap tran_w {
            get {
                return ResImage.GetBitmap("button.normal.tran_w.png");
            }
        }
        internal static global::System.Drawing.Bitmap uncollect_d {
            get {
                return ResImage.GetBitmap("button.normal.uncollect_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap uncollect_g {
            get {
                return ResImage.GetBitmap("button.normal.uncollect_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap unlink_d {
            get {
                return ResImage.GetBitmap("button.normal.unlink_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap unlink_g {
            get {
                return ResImage.GetBitmap("button.normal.unlink_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap upload_d {
            get {
                return ResImage.GetBitmap("button.normal.upload_d.png");
            }
        }
        internal static global::System.Drawing.Bitmap upload_g {
            get {
                return ResImage.GetBitmap("button.normal.upload_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap warning {
            get {
                return ResImage.GetBitmap("button.normal.warning.png");
            }
        }
        internal static global::System.Drawing.Bitmap wclose_g {
            get {
                return ResImage.GetBitmap("button.normal.wclose_g.png");
            }
        }
        internal static global::System.Drawing.Bitmap wclosed {
            get {
                return ResImage.GetBitmap("button.normal.wclosed.png");
            }
        }
        internal static global::System.Drawing.Bitmap wmin {
            get {
                return ResImage.GetBitmap("button.normal.wmin.png");
            }
        }
    }
}
