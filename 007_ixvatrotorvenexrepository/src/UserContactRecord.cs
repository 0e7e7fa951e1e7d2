/*
 * Keeps contact records (UserNewDTO) in one STSdb4 file-backed table keyed by a long, and answers
 * lookups by user id, name, department and status by scanning the table's rows. Callers can get an
 * instance only through CreateInstance, which checks the path, creates its folder and opens the
 * database and the table once; every method then works on that one table handle. InserUser,
 * ReplaceUser and UpdatedUserOnlineStatus do not commit, so a caller must call Commit after them,
 * while ClearUser and DeleteUserByDeptId commit on their own. Empty results come back as null from
 * GetAllUser, GetUserById and GetUserByName, but as an empty list from the list queries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using STSdb4.Database;
using ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 联系人数据库access lay
    /// </summary>
    public class UserContactRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UserContactRecord"/> class.
        /// </summary>
        /// <param name="databaseName">Database Name</param>
        private UserContactRecord(string databaseName)
        {
            // Opens the database at the given path; the engine is kept in a field so that Commit,
            // ClearUser and DeleteUserByDeptId can persist table changes later.
            _database = STSdb.FromFile(databaseName);
            // The table is opened once under the fixed name and reused by every query and write
            // below.
            UserContactTable = _database.OpenXTable<long, UserNewDTO>(UsertableName);
        }

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="databaseName">databaseName</param>
        /// <returns>StorageEngine</returns>
        public static UserContactRecord CreateInstance(string databaseName)
        {
            // Whitespace-only names are rejected along with null and empty ones, before any
            // directory or file work starts.
            if (string.IsNullOrWhiteSpace(databaseName))
            {
                throw new ArgumentNullException("databaseName");
            }
            // GetDirectoryName returns an empty string for a bare file name; such a name refers to
            // the current directory, so no folder is created for it.
            var baseDir = Path.GetDirectoryName(databaseName);
            if (!string.IsNullOrEmpty(baseDir) && !Directory.Exists(baseDir))
            {
                Directory.CreateDirectory(baseDir);
            }
            // Each call runs the private constructor, so each call opens the file through a new
            // engine.
            return new UserContactRecord(databaseName);
        }

        /// <summary>
        /// 联系人表名
        /// </summary>
        private const string UsertableName = "UserContact";

        /// <summary>
        /// 数据存储对象
        /// </summary>
        private readonly IStorageEngine _database;

        /// <summary>
        /// 联系人表
        /// key: AppID+ UserID
        /// </summary>
        public ITable<long, UserNewDTO> UserContactTable { get; set; }

        /// <summary>
        /// 获取人员列表
        /// </summary>
        /// <returns>人员列表</returns>
        public UserNewDTO[] GetAllUser()
        {
            UserNewDTO[] users = null;
            // The query only projects each row's value; it is deferred, so Any and ToArray each
            // enumerate the table.
            var tables = from i in UserContactTable
                          let userEntity = i.Value
                          select new { i, userEntity }
                          into t
                          select t.userEntity;
            // With no rows the method returns null rather than an empty array, so callers must
            // check for null.
            if (tables.Any())
            {
                users = tables.ToArray();
            }
            return users;
        }

        /// <summary>
        /// 获取人员信息
        /// </summary>
        /// <param name="userId">UserId</param>
        /// <returns>人员信息</returns>
        public UserNewDTO GetUserById(long userId)
        {
            // The match is on the userId field inside the stored value, not on the table key, so
            // rows are scanned in table order; if several rows share a userId the first one is
            // returned.
            var tables = from i in UserContactTable
                          let userEntity = i.Value
                          select new { i, userEntity }
                          into t
                          where t.userEntity.userId == userId
                          select t.userEntity;

            if (tables.Any())
            {
                return tables.First();
            }
            return null;
        }

        /// <summary>
        /// 通过姓名获取联系人列表
        /// </summary>
        /// <param name="name">搜索姓名</param>
        /// <returns>联系人列表</returns>
        public UserNewDTO[] GetUserByName(string name)
        {
            // Any exception raised while reading or filtering, for example from Contains when name
            // is null, is caught and the method returns null, the same value as for no match.
            try
            {
                // A row matches when userName or realName contains the text as a case-sensitive
                // substring; null names are tested first so they are skipped instead of throwing.
                var tables = from i in UserContactTable
                             let userEntity = i.Value
                             select new { i, userEntity }
                                 into t
                                 where (t.userEntity.userName != null && t.userEntity.userName.Contains(name)) || (t.userEntity.realName != null && t.userEntity.realName.Contains(name))
                                 select t.userEntity;

                if (tables.Any())
                {
                    return tables.ToArray();
                }
                return null;
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// 更新联系人
        /// </summary>
        /// <param name="user">联系人</param>
        public void ReplaceUser(UserNewDTO user)
        {
            // Existence is judged by userId, but both branches write under the key locaDbKeyID, so
            // the userId check only chooses between Replace and the indexer.
            var exist = from i in UserContactTable
                        let userEntry = i.Value
                        select new { i, userEntry }
                            into t
                            where t.userEntry.userId == user.userId
                            select t.userEntry;
            if (exist.Any())
            {

                // Uncommitted until Commit is called.
                UserContactTable.Replace(user.locaDbKeyID, user);
            }
            else
            {
                UserContactTable[user.locaDbKeyID] = user;
            }
        }

        /// <summary>
        /// 更新人员在线状态
        /// </summary>
        /// <param name="userId">userId</param>
        /// <param name="onlineStatus">onlinestatus</param>
        public void UpdatedUserOnlineStatus(long userId, string onlineStatus)
        {
            // Only the first row with the userId is changed; rows sharing that userId keep their
            // old status.
            var tables = from i in UserContactTable
                         let userEntry = i.Value
                         select new { i, userEntry }
                             into t
                             where t.userEntry.userId == userId
                             select t.userEntry;

            if (tables.Any())
            {
                var userNewDTO = tables.First();
                userNewDTO.onlineStatus = onlineStatus;
                // The modified object is written back under its own locaDbKeyID; nothing is
                // committed here.
                UserContactTable.Replace(userNewDTO.locaDbKeyID, userNewDTO);
            }
        }

        /// <summary>
        /// 存在指定用户
        /// </summary>
        /// <param name="userId">userId</param>
        /// <returns>存在情况</returns>
        public bool GetUserEntityByUserId(long userId)
        {
            // Returns true as soon as any row carries the userId, and false for an empty table.
            var tables = from i in UserContactTable
                         let userEntry = i.Value
                         select new { i, userEntry }
                             into t
                             where t.userEntry.userId == userId
                             select t.userEntry;
            if (tables.Any())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="user">person entity</param>
        public void InserUser(UserNewDTO user)
        {
            // Writes under locaDbKeyID through the indexer with no userId check and no commit.
            UserContactTable[user.locaDbKeyID] = user;
        }

        /// <summary>
        /// 清空数据库
        /// </summary>
        public void ClearUser()
        {
            UserContactTable.Clear();
            // Unlike the single-record writes, clearing the table is committed at once.
            _database.Commit();
        }

        /// <summary>
        /// 获取人员列表，下级
        /// </summary>
        /// <param name="deptId">部门id</param>
        /// <returns>人员列表</returns>
        public List<UserNewDTO> GetUserListByDeptId(long deptId)
        {
            // Keeps rows whose deptId matches and whose userStatus, lowercased with the current
            // culture, equals "act"; null statuses are checked first so ToLower never runs on
            // them.
            var tables = from i in UserContactTable
                         let userEntry = i.Value
                         select new { i, userEntry }
                             into t
                             where t.userEntry.userStatus != null &&
                                   t.userEntry.deptId == deptId && t.userEntry.userStatus.ToLower().Equals("act")
                             select t.userEntry;
            if (tables.Any())
            {
                return tables.ToList();
            }
            // No match gives an empty list, never null, unlike GetAllUser.
            return new List<UserNewDTO>();
        }

        /// <summary>
        /// 获取人员列表，根部门
        /// </summary>
        /// <returns>人员列表</returns>
        public List<UserNewDTO> GetUserListByDeptId()
        {
            // This overload drops the department filter and returns every row with an "act" status
            // regardless of deptId.
            var tables = from i in UserContactTable
                         let userEntry = i.Value
                         select new { i, userEntry }
                             into t
                             where t.userEntry.userStatus != null && t.userEntry.userStatus.ToLower().Equals("act")
                             select t.userEntry;
            if (tables.Any())
            {
                return tables.ToList();
            }
            return new List<UserNewDTO>();
        }

        /// <summary>
        /// 获取联系人，属于实习，离职等员工
        /// </summary>
        /// <returns>联系人列表</returns>
        public List<UserNewDTO> GetUserListByNoDept()
        {
            // Active rows qualify only when depts is null; a row whose depts is an empty, non-null
            // collection is excluded.
            var tables = from i in UserContactTable
                         let userEntry = i.Value
                         select new { i, userEntry }
                             into t
                             where t.userEntry.userStatus != null &&
                                   t.userEntry.userStatus.ToLower().Equals("act") &&
                                   t.userEntry.depts == null
                             select t.userEntry;

            if (tables.Any())
            {
                return tables.ToList();
            }
            return new List<UserNewDTO>();
        }

        /// <summary>
        /// 根据关键字获取联系人
        /// </summary>
        /// <param name="key">姓名或座机</param>
        /// <returns>联系人</returns>
        public List<UserNewDTO> GetUserListByLinkKey(string key)
        {
            // Combines the case-sensitive name match with the "act" status check and also requires
            // userId above 1, so rows with userId 0 or 1 are never returned; for example a
            // matching active row with userId 1 is left out, while one with userId 2 is kept.
            var tables = from i in UserContactTable
                        let userEntry = i.Value
                        select new { i, userEntry }
                            into t
                            where ((t.userEntry.realName != null && t.userEntry.realName.Contains(key)) || (t.userEntry.userName != null && t.userEntry.userName.Contains(key))) && t.userEntry.userStatus != null &&
                                   t.userEntry.userStatus.ToLower().Equals("act") && t.userEntry.userId > 1
                            select t.userEntry;

            if (tables.Any())
            {
                return tables.ToList();
            }
            return new List<UserNewDTO>();
        }

        /// <summary>
        /// 根据deptid删除用户
        /// </summary>
        /// <param name="deptid">deptid</param>
        public void DeleteUserByDeptId(long deptid)
        {
            // Matches on the deptId field inside each value; rows of other departments are
            // untouched.
            var tables = from i in UserContactTable
                         let userEntry = i.Value
                         select new { i, userEntry }
                             into t
                             where t.userEntry.deptId == deptid
                             select t.userEntry;
            if (tables.Any())
            {
                foreach (var userNewDTO in tables)
                {
                    // Each matching row is removed by its locaDbKeyID while the deferred query
                    // over the same table is being enumerated.
                    UserContactTable.Delete(userNewDTO.locaDbKeyID);
                }
            }
            // The commit runs whether or not any row matched, so earlier uncommitted writes are
            // persisted here too.
            _database.Commit();
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        public void Commit()
        {
            // Persists writes made by InserUser, ReplaceUser and UpdatedUserOnlineStatus, which do
            // not commit themselves.
            _database.Commit();
        }
    }
}
