// Stand-in for the document server that the client talks to (can't be had)
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Server
{
    /// <summary>
    /// 存储：内存中的表（List&lt;T&gt;），每张表存为 --data 目录下的 &lt;name&gt;.json；
    /// 目录里还没有的表从 seed.json 的同名成员取初值。文件内容放在 Store.FilesDir 下。
    /// 所有访问在 Store.Sync 锁内（Api 的处理函数已在锁内）。
    /// </summary>
    public static class Store
    {
        public static readonly object Sync = new object();
        public static string DataDir;
        public static string FilesDir => Path.Combine(DataDir, "files");
        private static JsonObject _seed;
        private static readonly Dictionary<string, Action> _savers = new Dictionary<string, Action>();
        private static readonly Dictionary<string, object> _tables = new Dictionary<string, object>();

        public static void Open(string dataDir, string seedFile)
        {
            DataDir = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(FilesDir);
            _seed = File.Exists(seedFile) ? JsonNode.Parse(File.ReadAllText(seedFile)) as JsonObject : new JsonObject();
        }

        /// <summary>名为 name 的表；第一次取时从 data 目录或 seed 载入</summary>
        public static List<T> Table<T>(string name)
        {
            lock (Sync)
            {
                if (_tables.TryGetValue(name, out object t)) return (List<T>)t;
                string file = Path.Combine(DataDir, name + ".json");
                string text = File.Exists(file) ? File.ReadAllText(file) : _seed[name]?.ToJsonString();
                var list = text == null ? new List<T>() : JsonSerializer.Deserialize<List<T>>(text, Api.Json);
                _tables[name] = list;
                _savers[name] = () => Write(file, JsonSerializer.Serialize(list, Api.Json));
                return list;
            }
        }

        /// <summary>把所有已载入的表写回 data 目录</summary>
        public static void Save()
        {
            lock (Sync)
            {
                foreach (var s in _savers.Values) s();
            }
        }

        private static void Write(string file, string text)
        {
            File.WriteAllText(file + ".tmp", text);
            File.Move(file + ".tmp", file, true);
        }

        /// <summary>表 name 的下一个编号（比已用的最大编号大）</summary>
        public static long NextId(string name)
        {
            var ids = Table<Counter>("ids");
            var c = ids.FirstOrDefault(x => x.name == name);
            if (c == null) ids.Add(c = new Counter { name = name, value = 1000 });
            return ++c.value;
        }

        public class Counter { public string name; public long value; }
    }

    #region 基础数据：用户、部门、企业、会话

    public class User
    {
        public long userId;
        public string userName;
        /// <summary>明文密码（服务器以它校验登录证明）</summary>
        public string password;
        public string realName;
        public long entId;
        public long deptId;
        public string empNum;
        public string gender;
        public string jobTitle;
        public string mail;
        public string mobile;
        public string signature;
        public int userType;
        public bool boss;
        public long diskSize;
        /// <summary>登录须再给动态密码</summary>
        public bool dynamicPwd;
        /// <summary>已绑定的动态口令密钥（Base32，TOTP）</summary>
        public string dynamicSecret;
        /// <summary>头像文件（data/files 下的相对路径），空则无</summary>
        public string icon;
        public bool locked;
    }

    public class Dept
    {
        public long deptId;
        public long entId;
        public string name;
        public long parentId;
        public int orderValue;
        public long folderId;
    }

    public class Ent
    {
        public long entId;
        public string entName;
        public long entFileSize;
        /// <summary>上传扩展名黑名单，如 ".exe,.bat"</summary>
        public string unsupportType;
    }

    public class Session
    {
        public string ut;
        public string ocid;
        public long userId;
        public long loginTime;
        /// <summary>是否已过动态密码（要动态密码的用户，过了之前只能调 verifydynamicpwd）</summary>
        public bool verified;
    }

    /// <summary>系统消息（M1 sc/receive/sysmsgs）</summary>
    public class SysMsg
    {
        public long msgId;
        /// <summary>pelrafen | enterprise</summary>
        public string type;
        public long entId;
        /// <summary>0 = 所有人，否则只给该用户</summary>
        public long userId;
        public string title;
        public string content;
        public string link;
        public long sendTime;
        /// <summary>已收取的用户</summary>
        public List<long> received = new List<long>();
    }

    #endregion
}
