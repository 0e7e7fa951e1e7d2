namespace ixvatro.torvenex.domain.model.param
{
    /// <summary>
    /// 用户确认接收消息的参数
    /// </summary>
    public class UserConfirmMsgParam
    {
        /// <summary>
        /// 企业ID
        /// </summary>
        public long entId { get; set; }
        ///<summary>
        ///接收人ID
        ///</summary>
        public long receiverId { get; set; }
        /// <summary>
        /// 发送人ID
        /// </summary>
        public long senderId { get; set; }

        /// <summary>
        /// 发送时间
        /// </summary>
        public long sendTime { get; set; }
        /// <summary>
        /// 消息ID
        /// </summary>
        public long msgId { get; set; }
    }


    /// <summary>
    /// 用户确认接收消息的参数
    /// </summary>
    public class UserConfirmMsgParamEx
    {
        /// <summary>
        /// 消息类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 消息ID
        /// </summary>
        public long msgId { get; set; }
    }
}
