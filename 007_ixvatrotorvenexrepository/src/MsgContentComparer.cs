/*
 * Equality comparers that treat two messages as equal when they share a sender id, or a receiver
 * id. Passing one of them to LINQ Distinct or to a HashSet keeps only one message per sender or
 * per receiver.
 */
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 按发送人比较消息（同一发送人的消息视为相同）
    /// </summary>
    public class MsgContentComparerBySenderId : IEqualityComparer<MsgContentDTO>
    {
        public bool Equals(MsgContentDTO x, MsgContentDTO y)
        {
            // A null x or y throws NullReferenceException. Equality and hash use the same field,
            // as the comparer contract requires.
            return x.senderId == y.senderId;
        }

        public int GetHashCode(MsgContentDTO obj)
        {
            return obj.senderId.GetHashCode();
        }
    }

    /// <summary>
    /// 按接收人比较消息（同一接收人的消息视为相同）
    /// </summary>
    public class MsgContentComparerByReceiverId : IEqualityComparer<MsgContentDTO>
    {
        public bool Equals(MsgContentDTO x, MsgContentDTO y)
        {
            return x.receiverId == y.receiverId;
        }

        public int GetHashCode(MsgContentDTO obj)
        {
            return obj.receiverId.GetHashCode();
        }
    }
}
