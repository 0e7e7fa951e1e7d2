/*
 * Builds user avatar bitmaps and thumbnails. CreateImg loads an image from disk, resizes it to the
 * requested box and grays it when the user is offline. If loading fails, it retries with the
 * gender-based default from DefaultImgPath; if that is unavailable, it uses the embedded man icon
 * with a ring drawn by NewImg. GetThumbnail shrinks an image to fit a box while keeping its aspect
 * ratio.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.Res;
namespace ixvatro.torvenex.winform.component
{
    public class ImgHelper
    {
        public static string DefaultImgPath(string gender)
        {
            string imgPath = string.Empty;
            {
                imgPath = FormHelper.GetIxvatroRoot() + @"\resource\images\userimg\man.png";
            }
            // The man image is the default. Any non-empty gender other than exactly "m", including
            // "M", selects the woman image.
            if (!string.IsNullOrEmpty(gender))
            {
                if (!gender.ToString().Equals("m"))
                {
                    imgPath = FormHelper.GetIxvatroRoot() + @"\resource\images\userimg\woman.png";
                }
            }
            return imgPath;
        }

        /// <summary>
        /// 创建头像图片
        /// </summary>
        /// <param name="isOnline"></param>
        /// <param name="imgPath"></param>
        /// <param name="c"></param>
        /// <returns></returns>
        public static Bitmap CreateImg(bool isOnline, string imgPath, Color c, int picWidth = 42, int picHeight = 42)
        {
            Bitmap Backbmp = null;
            try
            {
                // FileShare.ReadWrite lets another handle keep the file open for writing during
                // the read. The stream is disposed only after the resized copy exists, because the
                // first Bitmap reads from it.
                FileStream fs = new FileStream(imgPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                Backbmp = new Bitmap(fs);
                Backbmp = new Bitmap(Backbmp, picWidth, picHeight);
                //是否置灰
                Backbmp = IsToGray(isOnline, Backbmp);
                fs.Dispose();
            }
            catch (Exception)
            {
                //默认头像图片
                string defaultImg = DefaultImgPath(DomainCache.UserInfo.gender);
                // The path comparison ends the recursion: if the default image itself fails to
                // load, the nested catch sees the same path and falls through to the embedded
                // icon. This branch reads DomainCache.UserInfo, so that must be set.
                if (File.Exists(defaultImg) && !string.Equals(defaultImg, imgPath, StringComparison.OrdinalIgnoreCase))
                {
                    Backbmp = CreateImg(isOnline, defaultImg, Color.FromArgb(233, 245, 253), picWidth, picHeight);
                }
                else
                {
                    // Only this last fallback gets the ring; images loaded from disk come back
                    // without it. In the recursive call, the ring uses the fixed color passed
                    // there rather than c.
                    Backbmp = Res.user.icon.man;
                    Backbmp = new Bitmap(Backbmp, picWidth, picHeight);
                    //是否置灰
                    Backbmp = IsToGray(isOnline, Backbmp);
                    //加线
                    Backbmp = NewImg(c, Backbmp);
                }
            }
            return Backbmp;
        }

        /// <summary>
        /// 是否置灰
        /// </summary>
        /// <param name="isOnline"></param>
        /// <param name="Backbmp"></param>
        /// <returns></returns>
        private static Bitmap IsToGray(bool isOnline, Bitmap Backbmp)
        {
            if (!isOnline)
            {
                Backbmp = ToGray(Backbmp);
            }
            return Backbmp;
        }

        /// <summary>
        /// 创建带线的图片
        /// </summary>
        /// <param name="c"></param>
        /// <param name="Backbmp"></param>
        /// <returns></returns>
        private static Bitmap NewImg(Color c, Bitmap Backbmp)
        {
            try
            {
                // The pen width is a tenth of the image width, 4.2 px for 42 px. The ellipse box
                // for 42x42 is (-15, -14, 71, 64), so only part of the ring falls inside the
                // bitmap. On OS major versions below 6 nothing is drawn, and drawing errors are
                // logged while the bitmap is returned as it stands.
                float pincel = (float)(Backbmp.Width * 0.1);
                using (Graphics g = Graphics.FromImage(Backbmp))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    using (Brush b = new SolidBrush(c))
                    {
                        using (Pen pa = new Pen(b, pincel))
                        {
                            pa.DashStyle = DashStyle.Custom;
                            if (Environment.OSVersion.Version.Major >= 6)
                            {
                                g.DrawEllipse(pa, new Rectangle(-15, -14, Math.Abs(Backbmp.Width) + 29, Math.Abs(Backbmp.Height) + 22));
                            }
                            g.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.严重错误, DomainCache.UserInfo.userName, "NewImg", "创建图片失败：" + ex.Message);
            }
            return Backbmp;
        }
        /// <summary> 
        /// 用白色填充位图的透明像素 
        /// </summary> 
        /// <param name="bmp">需要处理的位图</param> 
        /// <returns>处理后的位图</returns> 
        private static Bitmap TranToWhite(Bitmap bmp)
        {
            // Works in place: fully transparent pixels become opaque white, every other pixel is
            // left as it is, and the same bitmap is returned.
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color pixelColor = bmp.GetPixel(x, y);
                    int iModel = 255;
                    if (pixelColor.A == 0)
                    {
                        Color newColor = Color.FromArgb(iModel, iModel, iModel);
                        bmp.SetPixel(x, y, newColor);
                    }
                }
            }
            return bmp;
        }
        /// <summary> 
        /// 将位图灰度化 
        /// </summary> 
        /// <param name="bmp">需要灰度化的位图</param> 
        /// <returns>灰度化后的位图</returns> 
        private static Bitmap ToGray(Bitmap bmp)
        {
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    Color pixelColor = bmp.GetPixel(x, y);
                    // Fully transparent pixels are skipped. The rest get weights 0.30, 0.59 and
                    // 0.11, so (200, 100, 50) becomes 124.5, truncated to 124. FromArgb with three
                    // values makes the pixel opaque, so partial transparency is lost.
                    if (pixelColor.A != 0)
                    {
                        int iModel = (int)(pixelColor.R * 0.30 + pixelColor.G * 0.59 + pixelColor.B * 0.11);
                        Color newColor = Color.FromArgb(iModel, iModel, iModel);
                        bmp.SetPixel(x, y, newColor);
                    }
                }
            }
            return bmp;
        }

        /// <summary>
        /// 利用Image对象生成缩略图
        /// （等比缩略图）
        /// </summary>
        /// <param name="b">Image对象</param>
        /// <param name="destHeight">缩略图高度</param>
        /// <param name="destWidth">缩略图宽度</param>
        /// <returns>生成缩略图的Image对象</returns>
        public static Bitmap GetThumbnail(Bitmap b, int destHeight = 80, int destWidth = 80)
        {
            Image img = b;
            ImageFormat thisFormat = img.RawFormat;
            //缩略图宽、高计算
            int newWidth = 0;
            int newHeight = 0;
            int originWidth = img.Width;
            // Images larger than the box in either dimension shrink to fit; smaller ones keep
            // their size. For 200x100 into 80x80, 200*80 > 100*80, so the width becomes 80 and the
            // height 80*100/200 = 40, with integer division rounding down.
            int originHeight = img.Height;

            //原图超出模版尺寸
            if (originHeight > destHeight || originWidth > destWidth)
            {
                //如果宽的比例大于模版
                if ((originWidth * destHeight) > (originHeight * destWidth))
                {
                    //宽按模版，高按比例缩放
                    newWidth = destWidth;
                    newHeight = destWidth * originHeight / originWidth;
                }
                else
                {
                    //高按模版，宽按比例缩放
                    newHeight = destHeight;
                    newWidth = originWidth * destHeight / originHeight;
                }
            }
            else
            {
                //否则生成原始尺寸
                newWidth = originWidth;
                newHeight = originHeight;
            }
            //生成新图
            //新建一个bmp图片
            Bitmap bitmap = new Bitmap(newWidth, newHeight);
            //新建一个画板
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(Color.Transparent);
            g.CompositingQuality = CompositingQuality.HighQuality;

            //设置高质量,低速度呈现平滑程度
            g.SmoothingMode = SmoothingMode.HighQuality;

            //设置高质量插值法
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
             g.DrawImage(img, new Rectangle(0, 0, newWidth, newHeight)
                , 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
            g.Dispose();
            //设置压缩质量
            EncoderParameters encoderParams = new EncoderParameters();
            long[] quality = new long[1];
            quality[0] = 100;

            EncoderParameter encoderParam = new EncoderParameter(Encoder.Quality, quality);
            encoderParams.Param[0] = encoderParam;
            // The input bitmap b is disposed here, so the caller must not use it afterwards.
            img.Dispose();

            return bitmap;
        }
    }
}
