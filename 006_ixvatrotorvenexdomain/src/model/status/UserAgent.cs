namespace ixvatro.torvenex.domain.model.status {
    /// <summary>
    /// Client type names sent as the agent value. The desktop client identifies itself as
    /// "pelrafen_desktop", not "desktop".
    /// </summary>
    public class UserAgent {
        public static readonly string web = "web";
        public static readonly string desktop = "pelrafen_desktop";
        public static readonly string android = "android";
        public static readonly string iPhone = "iPhone";
        public static readonly string iPad = "iPad";
    }
}
