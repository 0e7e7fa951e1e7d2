/*
 * A plain data holder for a chat target: its id, its display name and whether it is a group.
 */
namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 聊天对象（用户或讨论组）
    /// </summary>
    public class TempUserClass
    {
        public long UserId { get; set; }
        public string UserName { get; set; }
        public bool IsGroup { get; set; }
    }
}
