namespace ixvatro.torvenex.winform.Res.logo {

    /// <summary>
    ///   强类型资源类：图片嵌入在程序集中（资源名 ixvatro.torvenex.winform.Res.logo.logoRes.*），由 ResImage 读取。
    /// </summary>
    internal class logoRes {

        internal static global::System.Drawing.Icon _public {
            get {
                return ResImage.GetIcon("logo.logoRes._public.ico");
            }
        }
        internal static global::System.Drawing.Bitmap _public1 {
            get {
                return ResImage.GetBitmap("logo.logoRes._public1.png");
            }
        }
        internal static global::System.Drawing.Bitmap companyLogo1 {
            get {
                return ResImage.GetBitmap("logo.logoRes.companyLogo1.png");
            }
        }
        internal static global::System.Drawing.Bitmap logologin {
            get {
                return ResImage.GetBitmap("logo.logoRes.logologin.png");
            }
        }
        internal static global::System.Drawing.Bitmap logotopleft {
            get {
                return ResImage.GetBitmap("logo.logoRes.logotopleft.png");
            }
        }
        internal static global::System.Drawing.Bitmap logotopleftus {
            get {
                return ResImage.GetBitmap("logo.logoRes.logotopleftus.png");
            }
        }
    }
}
