/*
 * Two equality comparers for collection operations such as Distinct, Except and dictionary keys:
 * tasks match by TaskId and users by userId. A null equals only another null, and a null item
 * hashes to 0, so nulls do not break grouping.
 */
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 按 TaskId 判断任务相同
    /// </summary>
    public class TaskEntityComparer : IEqualityComparer<TaskEntity>
    {
        /// <summary>
        /// Both null gives true; exactly one null gives false; otherwise the TaskId values decide.
        /// </summary>
        public bool Equals(TaskEntity x, TaskEntity y)
        {
            return x == null ? y == null : y != null && x.TaskId == y.TaskId;
        }

        /// <summary>
        /// Equal TaskId values give equal hashes, which keeps this consistent with Equals.
        /// </summary>
        public int GetHashCode(TaskEntity obj)
        {
            return obj == null ? 0 : obj.TaskId.GetHashCode();
        }
    }

    /// <summary>
    /// 按 userId 判断用户相同
    /// </summary>
    public class UserComparerByUserId : IEqualityComparer<UserNewDTO>
    {
        /// <summary>
        /// The same null rules as the task comparer apply here; only userId is compared.
        /// </summary>
        public bool Equals(UserNewDTO x, UserNewDTO y)
        {
            return x == null ? y == null : y != null && x.userId == y.userId;
        }

        public int GetHashCode(UserNewDTO obj)
        {
            return obj == null ? 0 : obj.userId.GetHashCode();
        }
    }
}
