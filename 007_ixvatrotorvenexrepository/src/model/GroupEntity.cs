/*
 * Describes a work group with its creator, notice, member type and times, plus lists of its
 * members and the files it owns.
 */
using System;
using System.Collections.Generic;

namespace ixvatro.torvenex.repository.model
{
    public class GroupEntity
    {
        public long groupId { set; get; }

        public String name { set; get; }

        public String notice { set; get; }

        public Int64 createrId { set; get; }

        /// <summary>
        /// Times are kept as Int64 values here, unlike the DateTime fields in FileEntity.
        /// </summary>
        public Int64 createTime { set; get; }

        public String memberType { set; get; }

        public Int64 lastUpdateTime { set; get; }

        /// <summary>
        /// 工作组成员的列表
        /// </summary>
        public List<GroupUserEntity> groupUserList { set; get; }

        /// <summary>
        /// 此工作组拥有的文件的列表
        /// </summary>
        public List<FileEntity> groupFileList { set; get; }
    }
}
