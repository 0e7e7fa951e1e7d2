/*
 * Stores block records in an STSdb table under generated long keys, with a second table holding a
 * single counter row that supplies those keys. CreateInstance checks the path and creates its
 * folder, then the private constructor opens both tables. Inserts draw the next key from the
 * counter. Reads return blocks sorted by startPosition, either all of them or only those of one
 * taskId. Changes reach the file through Commit, which insert calls by default and delete always
 * calls; Close ends use of the storage engine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STSdb4.Database;
using ixvatro.torvenex.repository.model;
using System.IO;

namespace ixvatro.torvenex.repository
{
    public class BlockRecord
    {
        private readonly IStorageEngine _database;

        private const string BlockTableName = "Block";//数据块
        private const string AutoIncrementTableName = "AutoIncrementTableName";//自增表

        public ITable<string, long> AutoIncrementTable { get; private set; }

        /// <summary>
        /// The counter lives under one fixed key in the same database as the blocks, so it is
        /// committed together with them. The first call seeds 0 and returns 1, and later calls
        /// return 2, 3 and so on. The lock is per instance, so it only orders calls made through
        /// this object.
        /// </summary>
        private long AutoIncrement()
        {
            lock (lockObj)
            {
                if (!AutoIncrementTable.Exists("AutoIncrementKey"))
                {
                    AutoIncrementTable["AutoIncrementKey"] = 0;
                }
                AutoIncrementTable["AutoIncrementKey"] += 1;
                return AutoIncrementTable["AutoIncrementKey"];
            }
        }


        public ITable<long, BlockEntity> BlockTable { get; private set; }
        /// <summary>
        /// 创建实例
        /// </summary>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public static BlockRecord CreateInstance(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }

            // For a bare file name GetDirectoryName yields an empty string, so no folder is
            // created and the file is opened relative to the working directory.
            var parentFolderPath = Path.GetDirectoryName(databaseName);

            if (!string.IsNullOrEmpty(parentFolderPath) && !Directory.Exists(parentFolderPath))
            {
                Directory.CreateDirectory(parentFolderPath);
            }

            return new BlockRecord(databaseName);
        }

        #region 初始化和对应数据表

        private object lockObj = new object();
        private BlockRecord(string databaseName)
        {
            //创建数据库

            _database = STSdb.FromFile(databaseName);

            //数据块表
            BlockTable = _database.OpenXTable<long, BlockEntity>(BlockTableName);
            AutoIncrementTable = _database.OpenXTable<string, long>(AutoIncrementTableName);

            this.GetAllTaskBlockList();

        }
        #endregion

        #region 数据操作方法

        /// <summary>
        /// 获取所有任务数据块列表
        /// </summary>
        /// <returns></returns>
        public List<BlockEntity> GetAllTaskBlockList()
        {
            var blockList = new List<BlockEntity>();
            // The query is lazy, so Any() and ToList() each scan the table. An empty table gives
            // an empty list, and an exception while building the list gives null, so callers must
            // handle both.
            var blocks = from kv in BlockTable
                         let taskEntry = kv.Value
                         orderby taskEntry.startPosition ascending
                         select taskEntry;

            if (blocks.Any())
            {
                try
                {
                    blockList = blocks.ToList();
                }
                catch (Exception e)
                {

                    return null;
                }

            }

            return blockList;

        }

        /// <summary>
        /// 获取指定任务数据块列表
        /// </summary>
        /// <returns></returns>
        public List<BlockEntity> GetTaskBlockList(long taskId)
        {
            var blockList = new List<BlockEntity>();
            // Same shape as the full listing, filtered to one taskId; an unknown taskId yields an
            // empty list, not null.
            var blocks = from kv in BlockTable
                         let taskEntry = kv.Value
                         where taskEntry.taskId == taskId
                         orderby taskEntry.startPosition ascending
                         select taskEntry;

            if (blocks.Any())
            {
                try
                {
                    blockList = blocks.ToList();
                }
                catch (Exception e)
                {

                    return null;
                }

            }

            return blockList;
        }

        /// <summary>
        /// 删除指定taskId的任务数据块信息
        /// </summary>
        /// <param name="taskId"></param>
        public void DeleteTaskBlock(long taskId)
        {
            var blocks = from kv in BlockTable
                         let taskEntry = kv.Value
                         where taskEntry.taskId == taskId
                         select kv;

            if (blocks != null)
            {
                foreach (var item in blocks)
                {
                    BlockTable.Delete(item.Key);
                }
            }

            // Commits even when no row matched, so any earlier uncommitted inserts are flushed
            // here as well.
            this.Commit();
        }

        /// <summary>
        /// 新增任务数据块
        /// </summary>
        /// <param name="block"></param>
        public void InsertNewTaskBlock(BlockEntity block, bool isCommit = true)
        {
            // The key is always generated and never taken from the block, so inserting the same
            // entity twice stores two rows. Passing isCommit false lets a caller batch several
            // inserts and commit once.
            var blockId = this.AutoIncrement();
            BlockTable[blockId] = block;

            if (isCommit)
            {
                this.Commit();
            }

        }

        public void Commit()
        {
            _database.Commit();
        }

        public void Close()
        {
            _database.Close();
        }
        #endregion
    }

}
