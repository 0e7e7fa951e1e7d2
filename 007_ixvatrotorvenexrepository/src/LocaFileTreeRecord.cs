/*
 * Persists local file-tree entries in an STSdb table keyed by each entry's locaId. CreateInstance
 * makes the parent folder before the private constructor opens the table. Insert and update both
 * overwrite the row stored under locaId, and Clear empties the table. None of these three commits,
 * so a caller must call Commit afterwards to persist them. The queries return null instead of an
 * empty collection when nothing matches.
 */
using ixvatro.torvenex.repository.model;
using STSdb4.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ixvatro.torvenex.repository
{
    public class LocaFileTreeRecord
    {
        private readonly IStorageEngine _database;

        private const string tableName = "LocaFileTree";//同步文件表

        public ITable<long, LocaFileEntity> LocaFileTreeTable { get; set; }


        public void Commit()
        {
            _database.Commit();
        }

        /// <summary>
        /// An existing locaId is silently overwritten, so this behaves the same as updateFile.
        /// </summary>
        public void InserLocaFile(LocaFileEntity locaFile)
        {
            LocaFileTreeTable[locaFile.locaId] = locaFile;
        }

        public void Clear()
        {
            LocaFileTreeTable.Clear();
        }

        /// <summary>
        /// Returns null for an empty table, so callers must null-check before iterating.
        /// </summary>
        public List<LocaFileEntity> GetLocaFileList()
        {
            var localFile = from kv in LocaFileTreeTable
                            select kv.Value;

            if (localFile.Any())
            {
                return localFile.ToList();
            }
            else
            {
                return null;
            }
        }

        public List<LocaFileEntity> GetLocaFileListNoFolder()
        {
            var locaFile = from kv in LocaFileTreeTable
                           where kv.Value.isFolder == false
                           select kv.Value;

            if (locaFile.Any())
            {
                return locaFile.ToList();
            }
            else
            {
                return null;
            }
        }


        /// <summary>
        /// Selects entries whose isFolder is false and whose parent id matches. It returns the lazy
        /// query itself rather than a list, so each enumeration rescans the table and reflects
        /// later changes.
        /// </summary>
        public IEnumerable<LocaFileEntity> GetFolderListByParentId(long parentId)
        {
            var folderList = from kv in LocaFileTreeTable
                             where kv.Value.isFolder == false
                             && kv.Value.locaParentFolderId == parentId
                             select kv.Value;

            if (folderList.Any())
            {
                return folderList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Finds the row by scanning every value's locaId rather than by key lookup, and returns
        /// the first match or null.
        /// </summary>
        public LocaFileEntity GetFolderListByFileId(long fileId)
        {
            var locafile = from kv in LocaFileTreeTable
                           where kv.Value.locaId == fileId
                           select kv.Value;

            if (locafile.Any())
            {
                return locafile.First();
            }
            else
            {
                return null;
            }
        }

        public void updateFile(LocaFileEntity file)
        {
            LocaFileTreeTable[file.locaId] = file;

        }




        /// <summary>
        /// A whitespace-only name is rejected like null. A name without a directory part skips
        /// folder creation.
        /// </summary>
        public static LocaFileTreeRecord CreateInstance(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }

            var parentFolderPath = Path.GetDirectoryName(databaseName);

            if (!string.IsNullOrEmpty(parentFolderPath) && !Directory.Exists(parentFolderPath))
            {
                Directory.CreateDirectory(parentFolderPath);
            }

            return new LocaFileTreeRecord(databaseName);
        }

        #region 初始化和对应数据表


        private LocaFileTreeRecord(string databaseName)
        {
            //创建数据库
            _database = STSdb.FromFile(databaseName);
            //文件表
            LocaFileTreeTable = _database.OpenXTable<long, LocaFileEntity>(tableName);
        }
        #endregion
    }

}
