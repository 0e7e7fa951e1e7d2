/*
 * Keeps file and folder records in an STSdb4 database file, as two tables keyed by long with
 * FileEntity values. Instances come only from CreateInstance, which makes the parent directory
 * before the private constructor opens the file and both tables. Queries scan every FileTable
 * entry with LINQ and filter on the stored values. Each write method commits on the shared engine
 * right after changing FileTable. Close commits, closes and disposes that engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ixvatro.torvenex.repository.model;
using STSdb4.Database;

namespace ixvatro.torvenex.repository
{
    public class Repository
    {
        /// <summary>
        /// Single engine behind both tables; every commit and the final dispose go through it.
        /// </summary>
        private IStorageEngine _database;
        private const string FileTableName = "File";
        private const string ArchiveTableName = "Archive";

        /// <summary>
        /// FromFile opens the database at this path and both tables are opened by name from it.
        /// </summary>
        private Repository(string databaseName)
        {
            DatabaseFile = databaseName;
            _database = STSdb.FromFile(DatabaseFile);
            FileTable = _database.OpenXTable<long, FileEntity>(FileTableName);
            ArchiveTable = _database.OpenXTable<long, FileEntity>(ArchiveTableName);
        }

        /// <summary>
        /// Null, empty and whitespace-only names all raise ArgumentNullException. For
        /// "data/files.db" the folder "data" is created if missing.
        /// </summary>
        public static Repository CreateInstance(string databaseName)
        {
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }

            //若目录不存在，则初始化
            var parent = Path.GetDirectoryName(databaseName);
            // GetDirectoryName gives null for a root path and an empty string for a bare file
            // name; both cases are skipped.
            if (!string.IsNullOrEmpty(parent) && !Directory.Exists(parent))
            {
                Directory.CreateDirectory(parent);
            }

            return new Repository(databaseName);
        }


        public string DatabaseFile { get; private set; }

        public ITable<long, FileEntity> FileTable { get; private set; }

        public ITable<long, FileEntity> ArchiveTable { get; private set; }

        /// <summary>
        /// Full scan filtered on ParentFolderId, ordered by FileId then FileName; an empty list,
        /// never null, comes back when nothing matches.
        /// </summary>
        public List<FileEntity> GetAllByFolderId(long folderId)
        {
            var result = new List<FileEntity>();
            var query = from t in FileTable
                        let file = t.Value
                        where file.ParentFolderId == folderId
                        orderby file.FileId, file.FileName
                        select file;

            if (query.Any())
            {
                result = query.ToList();
            }
            return result;
        }

        /// <summary>
        /// The edited entity is written back under its own FileId; the commit runs even when no
        /// entity was found.
        /// </summary>
        public void FileReName(long fileId,string fileName)
        {
            FileEntity file = FileTable[fileId];
            if(file!=null)
            {
                file.FileName = fileName;
                FileTable.Replace(file.FileId, file);
            }
            _database.Commit();
        }

        /// <summary>
        /// Checks the key only, without reading the stored value.
        /// </summary>
        public bool Contain(long fileId)
        {
            return FileTable.Exists(fileId);
        }

        /// <summary>
        /// Direct key lookup, unlike GetFileById, which scans values.
        /// </summary>
        public FileEntity Get(long fileId)
        {
            return FileTable[fileId];
        }

        public List<FileEntity> GetAll()
        {
            var result = new List<FileEntity>();

            var query = from it in FileTable
                        let file = it.Value
                        orderby file.FileId, file.FileName
                        select file;

            if (query.Any())
            {
                result = query.ToList();
            }

            return result;
        }

        /// <summary>
        /// Full scan; returns the first entry with that PhysicalId, or null.
        /// </summary>
        public FileEntity GetPhysicalId(long physicalId)
        {
            var query = from t in FileTable
                        let file = t.Value
                        where file.PhysicalId == physicalId
                        select file;

            var entity = query.FirstOrDefault();
            return entity;
        }

        /// <summary>
        /// Equals on strings is ordinal and case-sensitive, so a path that differs only in letter
        /// case is not found.
        /// </summary>
        public FileEntity GetPathFullName(string fullName)
        {
            var query = from t in FileTable
                        let file = t.Value
                        where file.Path.Equals(fullName)
                        select file;
            var entity = query.FirstOrDefault();
            return entity;
        }

        /// <summary>
        /// Matches the FileId held inside each value rather than the table key, and returns null
        /// when none matches.
        /// </summary>
        public FileEntity GetFileById(long fileid)
        {
            var query = from t in FileTable
                        let file = t.Value
                        where file.FileId==fileid
                        select file;
            var entity = query.FirstOrDefault();
            return entity;
        }

        /// <summary>
        /// Exact, case-sensitive name match within one parent folder.
        /// </summary>
        public bool GetFileByName(string fileName, long folderId)
        {
            var query = from t in FileTable
                        let file = t.Value
                        where file.FileName== fileName && file.ParentFolderId==folderId
                        select file;
            if (query.Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares only name and parent folder and returns the first such entry, or null.
        /// </summary>
        public FileEntity GetFileByNameAndMd5(string fileName, long folderId)
        {
            var query = from t in FileTable
                        let file = t.Value
                        where file.FileName == fileName && file.ParentFolderId == folderId
                        select file;
            if (query.Any())
            {
                return query.First();
            }
            return null;
        }

        /// <summary>
        /// Deletes a folder and everything under it, depth first. Children are copied into a list
        /// before any deletes, so the table is not changed while the query runs. For folder 1
        /// holding file 2 and folder 3 with file 4: 2 is deleted, the recursive call deletes 4 then
        /// 3 and commits, then 1 is deleted and committed.
        /// </summary>
        public void DeleteFile(long folderId)
        {
            List<FileEntity> list = new List<FileEntity>();
            var query = from t in FileTable
                        let file = t.Value
                        where file.ParentFolderId == folderId
                        select file;
            if (query.Any())
            {
                list = query.ToList();
            }

            foreach(var file in list)
            {
                if (file.IsFolder)
                {
                    DeleteFile(file.FileId);
                }
                else
                {
                    FileTable.Delete(file.FileId);
                }
            }
            // The folder itself goes last, after all of its children.
            FileTable.Delete(folderId);
            _database.Commit();
        }

        /// <summary>
        /// Either branch leaves the entity stored under file.FileId; the scan only picks Replace or
        /// the indexer.
        /// </summary>
        public void Replace(FileEntity file)
        {
            if (FileTable.Select(it => new { id = it.Key, fileEntity = it.Value })
                         .Where(t => t.fileEntity.FileId == file.FileId)
                         .Select(t => t.fileEntity).Any())
            {
                FileTable.Replace(file.FileId, file);
            }
            else
            {
                FileTable[file.FileId] = file;
            }
            _database.Commit();
        }

        /// <summary>
        /// Reads the stored entity, changes its size and writes it back under the same key.
        /// </summary>
        public void ReplaceSize(long fileId, long fileSize)
        {
            FileEntity file = FileTable[fileId];
            
            file.FileSize = fileSize;
            FileTable[fileId] = file;
            _database.Commit();
        }

        /// <summary>
        /// Moves the entry to parent pentId and returns its name, or an empty string when no entry
        /// has that FileId.
        /// </summary>
        public string ServiceUpreplace(long fileId, long pentId)
        {
            string fileName = string.Empty;
            var query = from it in FileTable
                        let file = it.Value
                        where file.FileId == fileId
                        select file;
            if (query.Any())
            {
              var  file = query.First();              
              file.ParentFolderId = pentId;
              fileName = file.FileName;
              FileTable.Replace(file.FileId, file);
                
            }
            _database.Commit();
            return fileName;
        }

        /// <summary>
        /// Removes only this key; children of a folder stay, unlike DeleteFile.
        /// </summary>
        public void Delete(long fileId)
        {
            FileTable.Delete(fileId);
            _database.Commit();
        }

        /// <summary>
        /// Empties FileTable only; ArchiveTable keeps its entries.
        /// </summary>
        public void Clear()
        {
            FileTable.Clear();
            _database.Commit();
        }

        public void Close()
        {
            // Commit first, so pending writes are saved before the engine is closed and disposed.
            _database.Commit();
            _database.Close();
            _database.Dispose();
        }
    }
}
