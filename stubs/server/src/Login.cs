// Stand-in for the document server that the client talks to (can't be had)
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    /// <summary>
    /// 启动与登录：A1–A11（ocid、公钥、登录、上传黑名单、当前用户、企业、容量、时间、版本、动态密码、登出），
    /// B7/B8/B9（头像），C1/C2（部门、组织），C4/C5（讨论组、成员），M1（系统消息）
    /// </summary>
    public static class Login
    {
        /// <summary>登录公钥（客户端以它加密密码）；私钥用来校验</summary>
        private static readonly RSA Rsa = RSA.Create(2048);

        /// <summary>已用空间：(用户, 企业空间?) → 字节。文件组登记真正的计算，未登记时为 0</summary>
        public static Func<User, bool, long> UsedSize = (u, ent) => 0;

        public static List<Dept> Depts => Store.Table<Dept>("departments");
        public static List<Ent> Ents => Store.Table<Ent>("enterprises");
        public static List<Group> Groups => Store.Table<Group>("groups");

        public static Ent EntOf(User u) => Ents.FirstOrDefault(e => e.entId == u?.entId) ?? Ents.FirstOrDefault();

        public static void Map(WebApplication app)
        {
            Api.Get(app, Api.U, "getocid", r => new { ocid = Guid.NewGuid().ToString("N") }, anon: true);
            Api.Get(app, Api.U, "getpublickey", r => new { publicKey = Convert.ToBase64String(Rsa.ExportSubjectPublicKeyInfo()) }, anon: true);
            Api.Post(app, Api.W, "login", Logon, anon: true);
            // 客户端按 ':' 切开正文取第三段：data 必须紧跟 statusCode，且是最后一个字段
            Api.Get(app, Api.U, "unsupporttype", r => Results.Text("{\"statusCode\":\"OK\",\"data\":\"" + EntOf(r.User)?.unsupportType + "\"}", "application/json"), anon: true);
            Api.Get(app, Api.A, "sc/user/current", r => ToDto(r.User));
            Api.Get(app, Api.A, "sc/user", r => ToDto(Auth.UserById(r.QLong("userid"))));
            Api.Get(app, Api.A, "sc/entinfo", r => new { EntOf(r.User).entId, EntOf(r.User).entName });
            Api.Get(app, Api.A, "sc/file/disksise", r => DiskSize(r.User));
            Api.Get(app, Api.U, "timestamp", r => new { timestamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") }, anon: true);
            Api.Get(app, Api.U, "version", r => Results.Text("pelrafen.v4"), anon: true);
            Api.Post(app, Api.W, "verifydynamicpwd", VerifyDynamic, anon: true);
            Api.Post(app, Api.W, "logout", r => { Auth.Sessions.RemoveAll(s => s.ut == r.Token); return null; }, anon: true);
            Api.Post(app, Api.W, "multiusers/icon", r => J.Longs(r.Data as System.Text.Json.Nodes.JsonArray ?? new System.Text.Json.Nodes.JsonArray())
                .Select(Auth.UserById).Where(u => !string.IsNullOrEmpty(u?.icon)).Select(u => new { u.userId, iconUrl = IconUrl(u) }).ToList());
            Api.Get(app, Api.U, "usericon/{file}", r => Icon(Auth.UserById(J.Long(Path.GetFileNameWithoutExtension(r.Ctx.Request.RouteValues["file"]?.ToString())))), anon: true);
            Api.Get(app, Api.W, "user/icon", r => Icon(r.User));
            Api.Get(app, Api.A, "sc/user/depts", r => new
            {
                deptResultCount = Depts.Count(d => d.entId == r.User.entId),
                departments = Depts.Where(d => d.entId == r.User.entId).OrderBy(d => d.orderValue).ToList(),
            });
            Api.Get(app, Api.A, "sc/organization", Organization);
            Api.Get(app, Api.A, "sc/groups", r =>
            {
                var mine = Groups.Where(g => g.members.Any(m => m.userId == r.User.userId)).ToList();
                return new
                {
                    groups = Page(mine, r).Select(g => new { g.groupId, g.name, g.notice, g.createrId, g.createTime, memberType = g.members.First(m => m.userId == r.User.userId).type }).ToList(),
                    resultCount = mine.Count,
                };
            });
            Api.Get(app, Api.A, "sc/group/members", r =>
            {
                var g = Groups.FirstOrDefault(x => x.groupId == r.QLong("groupid") && x.members.Any(m => m.userId == r.User.userId));
                var members = g?.members ?? new List<GroupMember>();
                return new
                {
                    users = Page(members, r).Select(m => new { m.userId, m.type, name = Auth.UserById(m.userId)?.realName, gender = Auth.UserById(m.userId)?.gender }).ToList(),
                    resultCount = members.Count,
                };
            });
            Api.Post(app, Api.A, "sc/receive/sysmsgs", ReceiveSysMsgs);
        }

        #region 登录

        /// <summary>
        /// A3：账号存在、未锁定，且正文里给出的每个证明都与存着的密码相符：
        /// hashKey = SHA256(account + 密码 + nonce)；passwordV3 = 以 nonce 异或密码的十六进制；
        /// password = 公钥加密的 SHA256(密码)（域登录为密码原文）
        /// </summary>
        private static object Logon(Req r)
        {
            string account = r.Str("account") ?? "", nonce = r.Str("nonce") ?? "";
            var user = Auth.Users.FirstOrDefault(u => string.Equals(u.userName, account, StringComparison.OrdinalIgnoreCase)
                || (!string.IsNullOrEmpty(u.mail) && u.mail == account) || (!string.IsNullOrEmpty(u.mobile) && u.mobile == account));
            if (user == null) throw new ApiError("errorWrongAccount");
            if (user.locked) throw new ApiError("errorUserLocked");
            if (user.password == null && (user.password = Settings.PasswordFrom(user, nonce, r.Str("passwordV3"))) == null) throw new ApiError("errorWrongPWD");
            string hashKey = r.Str("hashKey"), v3 = r.Str("passwordV3"), enc = r.Str("password");
            bool ok = hashKey != null || v3 != null || enc != null;
            if (hashKey != null) ok &= string.Equals(hashKey, Sha256(account + user.password + nonce), StringComparison.OrdinalIgnoreCase);
            if (v3 != null) ok &= string.Equals(v3, Convert.ToHexString(Xor(nonce, user.password)), StringComparison.OrdinalIgnoreCase);
            if (enc != null) ok &= Decrypt(enc) is string p && (p == Sha256(user.password) || p == user.password);
            if (!ok) throw new ApiError("errorWrongPWD");
            var s = new Session
            {
                ut = Auth.NewToken(),
                ocid = CookieOcid(r) ?? Guid.NewGuid().ToString("N"),
                userId = user.userId,
                loginTime = Api.Now,
                verified = !user.dynamicPwd,
            };
            Auth.Sessions.Add(s);
            return new { s.ut, s.ocid, account = user.userName, vip = false, user.userId, user.dynamicPwd, bindAuth = !string.IsNullOrEmpty(user.dynamicSecret) };
        }

        private static string CookieOcid(Req r) => r.Ctx.Request.Cookies["ocid"];

        public static string Sha256(string text) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();

        private static byte[] Xor(string nonce, string password)
        {
            byte[] key = Encoding.UTF8.GetBytes(nonce), data = Encoding.UTF8.GetBytes(password);
            for (int i = 0; i < data.Length && key.Length > 0; i++) data[i] ^= key[i % key.Length];
            return data;
        }

        public static string Decrypt(string base64)
        {
            try { return Encoding.UTF8.GetString(Rsa.Decrypt(Convert.FromBase64String(base64), RSAEncryptionPadding.Pkcs1)); }
            catch (Exception e) when (e is FormatException || e is CryptographicException) { return null; }
        }

        /// <summary>
        /// A10：登录后尚未通过动态密码的会话，以 TOTP（RFC 6238，30 秒，6 位，前后各容一步）校验
        /// </summary>
        private static object VerifyDynamic(Req r)
        {
            var s = Auth.Sessions.FirstOrDefault(x => x.ut == r.Token);
            var user = s == null ? null : Auth.UserById(s.userId);
            if (user == null || r.Long("userId") != user.userId) throw new ApiError("errorTokenInvalid");
            if (string.IsNullOrEmpty(user.dynamicSecret)) throw new ApiError("errorServerNotBindSecret");
            long step = DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 30, code = r.Long("password");
            if (!new[] { step - 1, step, step + 1 }.Any(t => Totp(user.dynamicSecret, t) == code)) throw new ApiError("errorDynamicpwd");
            s.verified = true;
            return null;
        }

        public static int Totp(string base32Secret, long step)
        {
            var key = new List<byte>();
            int buffer = 0, bits = 0;
            foreach (char c in base32Secret.ToUpperInvariant().TrimEnd('='))
            {
                buffer = (buffer << 5) | "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567".IndexOf(c);
                if ((bits += 5) >= 8) key.Add((byte)(buffer >> (bits -= 8)));
            }
            byte[] counter = BitConverter.GetBytes(step);
            if (BitConverter.IsLittleEndian) Array.Reverse(counter);
            byte[] h = HMACSHA1.HashData(key.ToArray(), counter);
            int o = h[^1] & 0xf;
            return ((h[o] & 0x7f) << 24 | h[o + 1] << 16 | h[o + 2] << 8 | h[o + 3]) % 1000000;
        }

        #endregion

        #region 用户、组织、讨论组、系统消息

        public static object ToDto(User u)
        {
            if (u == null) return null;
            var dept = Depts.FirstOrDefault(d => d.deptId == u.deptId);
            long used = UsedSize(u, false);
            return new
            {
                u.userId, u.userName, u.realName, u.entId, u.deptId, deptName = dept?.name,
                depts = dept == null ? new List<Dept>() : new List<Dept> { dept },
                u.empNum, u.gender, u.jobTitle, u.signature, u.mail, mailAuthed = !string.IsNullOrEmpty(u.mail), u.mobile,
                u.userType, userStatus = "act", onlineStatus = Socket.IsOnline(u.userId) ? "online" : "logout",
                u.boss, u.diskSize, diskUsed = used, diskEnabled = true, icon = string.IsNullOrEmpty(u.icon) ? null : IconUrl(u), iconUrl = IconUrl(u),
            };
        }

        private static object DiskSize(User u)
        {
            var ent = EntOf(u);
            long entUsed = UsedSize(u, true), used = UsedSize(u, false);
            return new
            {
                entFileSize = ent.entFileSize, entFileUsed = entUsed, entFileAvailable = Math.Max(0, ent.entFileSize - entUsed),
                personalFileSize = u.diskSize, personalFileUsed = used, personalFileAvailable = Math.Max(0, u.diskSize - used),
            };
        }

        /// <summary>C2：一个部门的直属用户与下级部门；deptid=-1 为没有部门的用户</summary>
        private static object Organization(Req r)
        {
            long id = r.QLong("deptid");
            var users = Auth.Users.Where(u => u.entId == r.User.entId && (id == -1 ? !Depts.Any(d => d.deptId == u.deptId) : u.deptId == id)).ToList();
            var subs = Depts.Where(d => d.entId == r.User.entId && d.parentId == id && id > 0).ToList();
            return new { deptResultCount = subs.Count, departments = subs, userResultCount = users.Count, users = users.Select(ToDto).ToList() };
        }

        private static IEnumerable<T> Page<T>(List<T> list, Req r)
        {
            long max = r.QLong("max");
            return list.Skip((int)r.QLong("skip")).Take(max > 0 ? (int)max : int.MaxValue);
        }

        /// <summary>M1：收取（收过的不再给）给本企业或本人的系统消息，一次至多 max 条</summary>
        private static object ReceiveSysMsgs(Req r)
        {
            long max = r.Long("max");
            string type = r.Str("type");
            var msgs = Store.Table<SysMsg>("sysmsgs")
                .Where(m => (m.userId == 0 || m.userId == r.User.userId) && (m.type == "pelrafen" || m.entId == r.User.entId)
                    && (string.IsNullOrEmpty(type) || m.type == type) && !m.received.Contains(r.User.userId))
                .OrderBy(m => m.sendTime).Take(max > 0 ? (int)max : int.MaxValue).ToList();
            msgs.ForEach(m => m.received.Add(r.User.userId));
            return new { msgs = msgs.Select(m => new { m.type, m.title, m.content, m.link, m.sendTime, status = "0" }).ToList() };
        }

        /// <summary>头像地址；没上传过头像的用户为服务器的默认头像（usericon.png）</summary>
        public static string IconUrl(User u) => "/usericon/" + u.userId + (string.IsNullOrEmpty(u.icon) ? ".png" : Path.GetExtension(u.icon));

        private static IResult Icon(User u)
        {
            if (u == null) return Results.NotFound();
            string path = string.IsNullOrEmpty(u.icon) ? Path.Combine(AppContext.BaseDirectory, "usericon.png") : Path.Combine(Store.FilesDir, u.icon);
            return Results.File(File.ReadAllBytes(path), "image/" + Path.GetExtension(path).TrimStart('.'));
        }

        #endregion
    }

    #region 讨论组（C4/C5；聊天组的 C6–C8 也用这张表）

    public class Group
    {
        public long groupId;
        public string name;
        public string notice;
        public long createrId;
        public long createTime;
        public List<GroupMember> members = new List<GroupMember>();
    }

    public class GroupMember
    {
        public long memberId;
        public long userId;
        /// <summary>manager | member</summary>
        public string type;
    }

    #endregion
}
