// Stand-in for the document server that the client talks to (can't be had)
using System.IO.Compression;
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    /// <summary>待验证的绑定：发出的验证码（没有邮件/短信服务，写进服务器日志）</summary>
    public class BindCode { public long userId; public string account, code; public long sendTime; }

    /// <summary>改过的密码：客户端只送来新密码的 SHA256，登录时由 passwordV3 还原原文再比对</summary>
    public class PwdHash { public long userId; public string sha; }

    /// <summary>
    /// 个人与系统设置：B1 改资料、B2 改密码、B3 图形验证码、B4 发绑定验证码、B5 校验绑定、B11 解除老板绑定、
    /// B12 企业 logo、头像上传（U1/U4 type "icon"）、升级清单 /synclient/AutoUpdateInfo.xml
    /// </summary>
    public static class Settings
    {
        public const string IconSpace = "icon";
        static List<BindCode> Binds => Store.Table<BindCode>("bindcodes");
        static List<PwdHash> Hashes => Store.Table<PwdHash>("pwdhashes");
        /// <summary>ocid → 图形验证码文字</summary>
        static readonly Dictionary<string, string> Captchas = new Dictionary<string, string>();
        static string SynDir => Path.Combine(Store.DataDir, "synclient");

        public static void Map(WebApplication app)
        {
            Api.Post(app, Api.A, "sc/user/current", UpdateUser);
            Api.Post(app, Api.W, "changepwd", ChangePwd);
            Api.Get(app, Api.W, "getcaptcha", Captcha, anon: true);
            Api.Post(app, Api.W, "sendbindmsg", SendBindMsg);
            Api.Post(app, Api.A, "sc/bind/mobile", Activate);
            Api.Post(app, Api.A, "sc/boss/unbund", r =>
            {
                if (!r.User.boss) throw new ApiError("errorNoPermission");
                r.User.boss = false;
                return "";
            });
            Api.Get(app, Api.W, "ent/logo/180x60/qy", r =>
            {
                string logo = Path.Combine(Store.DataDir, "entlogo_" + Login.EntOf(r.User)?.entId + ".png");
                return Results.File(File.Exists(logo) ? File.ReadAllBytes(logo) : Png("", 180, 60), "image/png");
            }, anon: true);
            Api.Get(app, Api.U, "synclient/{**file}", Synclient, anon: true);
        }

        /// <summary>B1：资料里可改的项（邮箱、手机只在智能域版随资料送来）；返回新的当前用户</summary>
        static object UpdateUser(Req r)
        {
            var u = r.User;
            if (r.Long("userId") != u.userId) throw new ApiError("errorNoPermission");
            u.realName = r.Str("realName") ?? u.realName;
            u.gender = r.Str("gender") ?? u.gender;
            u.jobTitle = r.Str("jobTitle") ?? u.jobTitle;
            u.signature = r.Str("signature") ?? u.signature;
            if (r.Data?["mail"] != null) u.mail = Used(u, r.Str("mail"), "mail");
            if (r.Data?["mobile"] != null) u.mobile = Used(u, r.Str("mobile"), "mobile");
            return Login.ToDto(u);
        }

        /// <summary>别人已用的邮箱/手机：errorAccountUsed</summary>
        static string Used(User u, string account, string kind)
        {
            if (!string.IsNullOrEmpty(account) && Auth.Users.Any(x => x != u && (kind == "mail" ? x.mail : x.mobile) == account)) throw new ApiError("errorAccountUsed");
            return account;
        }

        /// <summary>B2：两个密码都是公钥加密的 SHA256；旧的须相符</summary>
        static object ChangePwd(Req r)
        {
            var u = r.User;
            string oldSha = Login.Decrypt(r.Str("oldPasswrod", "oldPassword")), newSha = Login.Decrypt(r.Str("newPassword"));
            if (newSha == null || oldSha == null || oldSha != Sha(u)) throw new ApiError("errorWrongPWD");
            Hashes.RemoveAll(h => h.userId == u.userId);
            Hashes.Add(new PwdHash { userId = u.userId, sha = newSha });
            u.password = null;
            return "";
        }

        static string Sha(User u) => u.password != null ? Login.Sha256(u.password) : Hashes.FirstOrDefault(h => h.userId == u.userId)?.sha;

        /// <summary>登录（A3）：改过密码的用户由 passwordV3 还原原文，与存的 SHA256 相符时记下原文，否则 null</summary>
        public static string PasswordFrom(User u, string nonce, string v3)
        {
            if (string.IsNullOrEmpty(v3) || string.IsNullOrEmpty(nonce)) return null;
            byte[] key = Encoding.UTF8.GetBytes(nonce), data;
            try { data = Convert.FromHexString(v3); } catch (FormatException) { return null; }
            for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
            string p = Encoding.UTF8.GetString(data);
            return Login.Sha256(p) == Sha(u) ? p : null;
        }

        #region 绑定邮箱、手机

        /// <summary>B3：四位数字的图形验证码（PNG，客户端验证码框的 74×23），以 ocid 配对</summary>
        static object Captcha(Req r)
        {
            string text = RandomNumberGenerator.GetInt32(10000).ToString("D4");
            Captchas[r.Q("ocid") ?? ""] = text;
            return Results.File(Png(text, 74, 23), "image/png");
        }

        /// <summary>
        /// B4：给邮箱或手机"发"验证码（写进服务器日志）。带图形验证码时须与该 ocid 的相符（errorCaptchaCode）；
        /// 别人已用 errorAccountUsed，自己已绑 errorAlreadyActived，同一账号 60 秒内再要 errorWaiting。
        /// 邮箱先记在用户上（客户端随即显示为新邮箱），验证码供激活
        /// </summary>
        static object SendBindMsg(Req r)
        {
            var u = r.User;
            string account = r.Str("account") ?? "", captcha = r.Str("captcha");
            bool mail = account.Contains('@');
            if (account.Length == 0) throw new ApiError("errorRequestData");
            if (!string.IsNullOrEmpty(captcha))
            {
                bool ok = Captchas.Remove(r.Str("ocid") ?? "", out string want) && want == captcha.Trim();
                if (!ok) throw new ApiError("errorCaptchaCode");
            }
            if ((mail ? u.mail : u.mobile) == account && Binds.All(b => b.userId != u.userId || b.account != account)) throw new ApiError("errorAlreadyActived");
            Used(u, account, mail ? "mail" : "mobile");
            if (Binds.Any(b => b.userId == u.userId && b.account == account && Api.Now - b.sendTime < 60000)) throw new ApiError("errorWaiting");
            Binds.RemoveAll(b => b.userId == u.userId && b.account == account);
            var code = new BindCode { userId = u.userId, account = account, code = RandomNumberGenerator.GetInt32(1000000).ToString("D6"), sendTime = Api.Now };
            Binds.Add(code);
            if (mail) u.mail = account;
            Console.WriteLine("[sendbindmsg] " + (mail ? "mail" : "sms") + " to " + account + " (user " + u.userName + "): code " + code.code);
            return "";
        }

        /// <summary>B5：验证码相符（10 分钟内）即把该手机（或邮箱）绑到当前用户</summary>
        static object Activate(Req r)
        {
            string account = r.Str("account") ?? "", code = (r.Str("code") ?? "").Trim();
            var b = Binds.FirstOrDefault(x => x.userId == r.User.userId && x.account == account);
            if (b == null || b.code != code || Api.Now - b.sendTime > 600000) throw new ApiError("errorValidationCode");
            Binds.Remove(b);
            if (account.Contains('@')) r.User.mail = account; else r.User.mobile = Used(r.User, account, "mobile");
            return "";
        }

        #endregion

        #region 头像

        /// <summary>头像上传（传输组 Save 对 type "icon" 调用）：内容存进 FilesDir，成为用户的头像（B9、B7/B8）；不进文件列表</summary>
        public static FileItem SaveIcon(User u, string name, string path, string md5)
        {
            string content = "icon_" + u.userId + "_" + md5 + Path.GetExtension(name ?? ".png").ToLowerInvariant();
            File.Copy(path, Path.Combine(Store.FilesDir, content), true);
            u.icon = content;
            return new FileItem { name = name, space = IconSpace, ownerId = u.userId, size = new FileInfo(path).Length, md5 = md5, content = content, version = 1, createTime = Api.Now, updateTime = Api.Now };
        }

        #endregion

        #region 升级

        /// <summary>
        /// 升级包放在 DATA/synclient/&lt;版本&gt;/ 下。AutoUpdateInfo.xml：最高的版本与它的文件（名字、大小、md5）；
        /// 其它路径为文件本身
        /// </summary>
        static object Synclient(Req r)
        {
            string file = (r.Ctx.Request.RouteValues["file"]?.ToString() ?? "").Replace('\\', '/');
            if (file.Equals("AutoUpdateInfo.xml", StringComparison.OrdinalIgnoreCase))
            {
                var dir = Directory.Exists(SynDir) ? new DirectoryInfo(SynDir).GetDirectories()
                    .Where(d => Version.TryParse(d.Name, out _)).OrderByDescending(d => Version.Parse(d.Name)).FirstOrDefault() : null;
                var xml = new System.Xml.Linq.XElement("AutoUpdateInfo", new System.Xml.Linq.XElement("Version", dir?.Name ?? ""),
                    new System.Xml.Linq.XElement("Files", (dir?.GetFiles() ?? Array.Empty<FileInfo>()).Select(f => new System.Xml.Linq.XElement("File",
                        new System.Xml.Linq.XAttribute("Name", f.Name), new System.Xml.Linq.XAttribute("Size", f.Length),
                        new System.Xml.Linq.XAttribute("Md5", Transfer.Md5(File.ReadAllBytes(f.FullName)))))));
                return Results.Text(xml.ToString(), "text/xml");
            }
            string path = Path.GetFullPath(Path.Combine(SynDir, file));
            if (!path.StartsWith(Path.GetFullPath(SynDir)) || !File.Exists(path)) return Results.NotFound();
            return Results.File(File.ReadAllBytes(path), "application/octet-stream");
        }

        #endregion

        #region PNG

        /// <summary>3x5 点阵数字，每位 5 行 3 列</summary>
        static readonly string[] Digits = { "111101101101111", "010110010010111", "111001111100111", "111001111001111", "101101111001001",
            "111100111001111", "111100111101111", "111001010010010", "111101111101111", "111101111001111" };

        /// <summary>w×h 的灰度 PNG：居中画出 text 的数字（每位 3×5 格），有字时加噪点；text 为空即空白图</summary>
        static byte[] Png(string text, int w, int h)
        {
            const int s = 3, step = 16;
            int x0 = (w - step * (text.Length - 1) - 3 * s) / 2, y0 = (h - 5 * s) / 2;
            var raw = new MemoryStream();
            for (int y = 0; y < h; y++)
            {
                raw.WriteByte(0);
                for (int x = 0; x < w; x++)
                {
                    int i = (x - x0) / step, cx = (x - x0) % step / s, cy = (y - y0) / s;
                    bool ink = x >= x0 && i < text.Length && cx < 3 && y >= y0 && cy < 5 && Digits[text[i] - '0'][cy * 3 + cx] == '1';
                    raw.WriteByte((byte)(ink ? 0x30 : (text.Length > 0 && (x * 7 + y * 13) % 17 == 0 ? 0xB0 : 0xF4)));
                }
            }
            var z = new MemoryStream();
            using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) { raw.Position = 0; raw.CopyTo(zs); }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(png, "IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 8, 0, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", z.ToArray());
            Chunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

        static void Chunk(Stream o, string type, byte[] data)
        {
            byte[] td = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint c = 0xFFFFFFFF;
            foreach (byte b in td)
            {
                c ^= b;
                for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
            }
            o.Write(BE(data.Length));
            o.Write(td);
            o.Write(BE((int)~c));
        }

        #endregion
    }
}
