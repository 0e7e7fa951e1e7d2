/*
 * Holds the values for one approval action on a file: flow, file, user, numeric status, comment
 * and share.
 */
namespace ixvatro.torvenex.domain.model.param
{
    class ApprovalParam
    {
        public long flowId { get; set; }
        public long fileId { get; set; }
        public string fileType { get; set; }
        public long userId { get; set; }
        public int status { get; set; }
        public string comment { get; set; }
        public long shareId { get; set; }
    }
}
