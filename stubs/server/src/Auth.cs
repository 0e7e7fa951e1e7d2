// Stand-in for the document server that the client talks to (can't be had)
namespace Server
{
    /// <summary>令牌 ut 与客户端标识 ocid</summary>
    public static class Auth
    {
        public static List<User> Users => Store.Table<User>("users");
        public static List<Session> Sessions => Store.Table<Session>("sessions");

        /// <summary>令牌对应的已登录（且已过动态密码的）用户，否则 null</summary>
        public static User UserOf(string ut)
        {
            if (string.IsNullOrEmpty(ut)) return null;
            lock (Store.Sync)
            {
                var s = Sessions.FirstOrDefault(x => x.ut == ut);
                return s == null || !s.verified ? null : Users.FirstOrDefault(u => u.userId == s.userId);
            }
        }

        public static User UserById(long id) => Users.FirstOrDefault(u => u.userId == id);

        public static string NewToken() => Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
    }
}
