/*
 * Stores share dynamics and system messages in a local STSdb4 file. CreateInstance checks the
 * path, creates the folder and opens the engine, which also opens the SysMsg table.
 * ReplaceSDymainc writes dynamics into one table per type and commits only when asked, while
 * ReplaceSysMsg commits on every call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ixvatro.torvenex.domain.model.dto;
using STSdb4.Database;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 其它通知消息记录（共享/空间动态、系统消息）
    /// </summary>
    public class OtherMsgRecord
    {
        private readonly IStorageEngine _database;

        private const string SysMsgTableName = "SysMsg";

        public ITable<long, SysMsgContentDTO> SysMsgTable { get; set; }

        /// <summary>
        /// 保存动态消息，按动态类型分表（dynamicId 为键）
        /// </summary>
        public void ReplaceSDymainc(ShareDynamicDTO dynamic, int type, bool isCommit)
        {
            // The table name is "Dynamic" plus the type number, so type 2 goes to Dynamic2. A
            // dynamic whose dynamicId already exists replaces the old row. With isCommit false,
            // the write stays pending until a later Commit on the same engine.
            _database.OpenXTable<long, ShareDynamicDTO>("Dynamic" + type).Replace(dynamic.dynamicId, dynamic);
            if (isCommit)
            {
                _database.Commit();
            }
        }

        /// <summary>
        /// 读取某类动态消息（类型同 ReplaceSDymainc），新的在前
        /// </summary>
        public List<ShareDynamicDTO> GetSDymaincs(int type)
        {
            // Loads every row of the type's table and then sorts by updateTime, newest first.
            return _database.OpenXTable<long, ShareDynamicDTO>("Dynamic" + type).Select(o => o.Value).OrderByDescending(o => o.updateTime).ToList();
        }

        /// <summary>
        /// 保存系统消息（sendTime 为键）
        /// </summary>
        public void ReplaceSysMsg(SysMsgContentDTO msg)
        {
            // Because sendTime is the key, a later message with the same timestamp overwrites the
            // earlier one.
            SysMsgTable.Replace(msg.sendTime, msg);
            _database.Commit();
        }

        public static OtherMsgRecord CreateInstance(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }
            var directoryName = Path.GetDirectoryName(databaseName);
            if (!string.IsNullOrEmpty(directoryName) && !Directory.Exists(directoryName))
            {
                Directory.CreateDirectory(directoryName);
            }
            return new OtherMsgRecord(databaseName);
        }

        /// <summary>
        /// The constructor is private, so every instance goes through the path check and folder
        /// creation in CreateInstance.
        /// </summary>
        private OtherMsgRecord(string databaseName)
        {
            _database = STSdb.FromFile(databaseName);
            SysMsgTable = _database.OpenXTable<long, SysMsgContentDTO>(SysMsgTableName);
        }
    }
}
