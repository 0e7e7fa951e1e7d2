/*
 * Describes one block of a task's file: its size, MD5 and start offset, tied to the task by
 * taskId.
 */
using System;

namespace ixvatro.torvenex.repository.model
{
    public class BlockEntity
    {
        public long taskId { set; get; }
        public Int64 blockSize { set; get; }
        public String blockMd5 { set; get; }
        public Int64 startPosition { set; get; }
    }
}
