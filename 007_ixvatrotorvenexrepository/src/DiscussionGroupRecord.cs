/*
 * Stores discussion groups in one STSdb table keyed by groupId, inside a database file opened by
 * the static factory. Callers get an instance from CreateInstance, then read, insert, replace,
 * delete or clear groups through that table. Only ReplaceDiscussionGroup commits by itself;
 * inserts, deletes and clears stay pending until Commit is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using STSdb4.Database;
using System.IO;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    public class DiscussionGroupRecord
    {
        private readonly IStorageEngine _database;
        private const string DiscussionGroupTableName = "DiscussionGroup";
        public ITable<long, GroupEntity> DiscussionGroupTable { get; set; }

        public List<GroupEntity> GetDiscussionGroupList()
        {
            // Scans the whole table and takes each stored value; an empty table yields a new empty
            // list rather than null.
            var groups = from i in DiscussionGroupTable
                         select new { entry = i, groupEntry = i.Value } into t
                         select t.groupEntry;
            if (groups.Any())
            {
                return groups.ToList();
            }
            return new List<GroupEntity>();
        }

        public void ReplaceDiscussionGroup(GroupEntity group)
        {
            GroupEntity existing = null;
            // Finds the stored group by scanning every value for a matching groupId rather than by
            // key lookup.
            var matches = from i in DiscussionGroupTable
                          select new { entry = i, groupEntry = i.Value } into t
                          where (t.groupEntry.groupId == @group.groupId)
                          select t.groupEntry;
            if (matches.Any())
            {
                // Copies the incoming fields onto the stored entity and writes it back under its
                // groupId; with no match nothing is written, yet the commit below still runs.
                existing = matches.First();
                existing.name = group.name;
                existing.notice = group.notice;
                existing.createrId = group.createrId;
                existing.createTime = group.createTime;
                existing.memberType = group.memberType;
                existing.groupUserList = group.groupUserList;
                existing.groupFileList = group.groupFileList;
                this.DiscussionGroupTable.Replace(existing.groupId, existing);
            }
            _database.Commit();
        }



        public void DeleteDiscussionGroup(long groupId)
        {
          
               // Not committed here; call Commit to persist the removal.
               this.DiscussionGroupTable.Delete(groupId);
            

        }

        public GroupEntity GetGroupEntityById(long groupId)
        {
            var matches = from i in DiscussionGroupTable
                          select new { entry = i, groupEntry = i.Value } into t
                          where (t.groupEntry.groupId == groupId)
                          select t.groupEntry;
            // Returns null when no stored group has this groupId.
            if (matches.Any())
            {
                return matches.First();
            }
            return null;
        }
        public void InserDiscussionGroup(GroupEntity group)
        {
             // Indexer assignment adds or overwrites the entry keyed by groupId; it stays
             // uncommitted until Commit.
             this.DiscussionGroupTable[group.groupId] = group;
                    
        }

        public void Clear()
        {
            this.DiscussionGroupTable.Clear();
        }

        public void Commit()
        {
            _database.Commit();
        }

        public static DiscussionGroupRecord CreateInstance(string databaseName)
        {
            if (String.IsNullOrWhiteSpace(databaseName))
                throw new ArgumentNullException("databaseName");
            // A bare file name has no directory part, so nothing is created and the path is used
            // as given.
            string directory = Path.GetDirectoryName(databaseName);
            if (!String.IsNullOrEmpty(directory))
            {
                if (Directory.Exists(directory) == false)
                    Directory.CreateDirectory(directory);
            }
            return new DiscussionGroupRecord(databaseName);
        }

        private DiscussionGroupRecord(string databaseName)
        {
            // Private, so every instance passes through CreateInstance's path check and directory
            // creation first.
            _database = STSdb.FromFile(databaseName);
            this.DiscussionGroupTable = _database.OpenXTable<long, GroupEntity>(DiscussionGroupTableName);
        }
    }
}
