/*
 * Stores user login records in an STSdb4 file, in one table keyed by a long UserId with UserEntity
 * values. Callers get an instance from CreateInstance, which makes the parent directory and then
 * runs the private constructor to open the file and its table. Queries scan the whole table with
 * LINQ. Writes use Replace, Delete or an indexer assignment on that table, and most then call
 * Commit on the same engine. Lookups by name or id pass the first match through SetUserEntity,
 * which fills in a default download folder. dbClose closes the engine, so it belongs after the
 * last table call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using STSdb4.Database;
using ixvatro.torvenex.repository.model;

namespace ixvatro.torvenex.repository
{
    public class UserLoginRecord
    {

        /// <summary>
        /// Assigned once in the private constructor; every Commit and the final Close go through
        /// this engine.
        /// </summary>
        private readonly IStorageEngine _database = null;
        private const string UsertableName = "UserLogin";
        /// <summary>
        /// Writers store each entity under its own UserId as the key, while lookups filter on the
        /// value's fields.
        /// </summary>
        public ITable<long, UserEntity> UserTable { get; set; }

        public UserEntity[] GetAllUser()
        {
            UserEntity[] data = null;
            // The query is deferred, so Any and ToArray each enumerate the table; the most recent
            // LastLoginTime comes first.
            var users = (from i in UserTable
                         let userEntity = i.Value
                         orderby userEntity.LastLoginTime descending
                         select userEntity);
            // An empty table yields null rather than an empty array, so callers must check for
            // null.
            if (users.Any())
            {
                data = users.ToArray();
            }
            return data;
        }

        public void ReplaceUser(UserEntity user)
        {
            // Finds the stored record whose UserId equals the incoming one.
            var userlist = (from i in UserTable
                            let userEntry = i.Value
                            where userEntry.UserId == user.UserId
                            select userEntry);
            if (userlist.Any())
            {
                // For a known user, the stored download folder and any non-null
                // InteractionTypeList carry over onto the incoming entity, and LastLoginTime is
                // stamped with local time, so a login update keeps settings saved by the other
                // methods.
                var olduser = userlist.First();
                user.UserId = olduser.UserId;
                user.LocaDownFileSaveRoot = olduser.LocaDownFileSaveRoot;
                user.LastLoginTime = DateTime.Now;
                if (olduser.InteractionTypeList != null)
                {
                    user.InteractionTypeList = olduser.InteractionTypeList;
                }
                UserTable.Replace(user.UserId, user);
            }
            else
            {
                // A new user is inserted exactly as given; LastLoginTime is not set on this
                // branch.
                UserTable[user.UserId] = user;
            }
            // Runs on both branches, so either the insert or the replacement is committed.
            _database.Commit();
        }

        /// <summary>
        /// 根据user name 和userid 删除同名但userid不同的旧用户记录
        /// </summary>
        /// <param name="uName"></param>
        /// <param name="uId"></param>
        public void GetUserByUName(String uName,long uId)
        {
            // Any exception from the query or the delete is caught and discarded, so the method
            // returns normally either way.
            try
            {
                var userlist = (from i in UserTable
                                let userEntry = i.Value
                                where userEntry.UserName == uName && userEntry.UserId != uId
                                select userEntry);
                if (userlist.Any())
                {
                    // Only the first record with the same name and a different id is removed per
                    // call; if there are two such records, one remains.
                    var user = userlist.First();
                    UserTable.Delete(user.UserId);
                }
            }
            catch (Exception)
            {
                 
            }
        }

        public void dbClose()
        {
            _database.Close();
        }

        public bool ReplaceUserInterType(UserEntity user)
        {
            // Matches by UserName, not by UserId.
            var userlist = (from i in UserTable
                            let userEntry = i.Value
                            where userEntry.UserName == user.UserName
                            select userEntry);
            if (userlist.Any())
            {
                UserEntity u = userlist.First();
                u.InteractionTypeList = user.InteractionTypeList;
                // Writes the stored entity, now holding the incoming list, back under the incoming
                // user's UserId key; when no name matches, nothing is written and false is
                // returned.
                UserTable.Replace(user.UserId, u);
                _database.Commit();
                return true;
            }
            return false;
        }

        /// <summary>
        /// 保存本地下载路径
        /// </summary>
        /// <param name="user"></param>
        public void UpUserLoca(UserEntity user)
        {
            // Overwrites the whole stored entity under its UserId with the caller's object.
            UserTable.Replace(user.UserId, user);
            _database.Commit();
        }

        /// <summary>
        /// 根据username获取UserEntity信息
        /// </summary>
        /// <param name="userName"></param>
        /// <returns></returns>
        public UserEntity GetUserEntity(string userName)
        {
            UserEntity user = null;
            var userlist = (from i in UserTable
                            let userEntry = i.Value
                            where userEntry.UserName == userName
                            select userEntry);
            if (userlist.Any())
            {
                // The first match gets a download folder filled in before it is returned.
                user = SetUserEntity(userlist);
            }
            return user;
        }

        private static UserEntity SetUserEntity(IEnumerable<UserEntity> data)
        {
            UserEntity user = data.First();
            // Both branches apply one rule: when the saved folder is empty or no longer exists, it
            // becomes D:\pelrafen if a D: root exists, otherwise the first fixed drive's root name
            // plus "pelrafen", e.g. "C:\" gives "C:\pelrafen"; with no fixed drive the result is
            // the relative "pelrafen".
            if (!String.IsNullOrEmpty(user.LocaDownFileSaveRoot))
            {
                if (!Directory.Exists(user.LocaDownFileSaveRoot))
                {
                    String drive = String.Empty;
                    // The scan runs even when D: will be chosen, and only the first fixed drive
                    // found is kept.
                    DriveInfo[] allDrives = DriveInfo.GetDrives();
                    foreach (DriveInfo d in allDrives)
                    {
                        if (d.DriveType == DriveType.Fixed)
                        {
                            drive = d.Name;
                            break;
                        }
                    }
                    if (Directory.Exists("D:\\"))
                    {
                        user.LocaDownFileSaveRoot = "D:\\pelrafen";
                    }
                    else
                    {
                        user.LocaDownFileSaveRoot = drive + "pelrafen";
                    }
                }
            }
            else
            {
                String drive = String.Empty;
                DriveInfo[] allDrives = DriveInfo.GetDrives();
                foreach (DriveInfo d in allDrives)
                {
                    if (d.DriveType == DriveType.Fixed)
                    {
                        drive = d.Name;
                        break;
                    }
                }
                if (Directory.Exists("D:\\"))
                {
                    user.LocaDownFileSaveRoot = "D:\\pelrafen";
                }
                else
                {
                    user.LocaDownFileSaveRoot = drive + "pelrafen";
                }
            }
            // The new folder is set only on the returned entity; this method neither replaces the
            // table record nor commits.
            return user;
        }

        /// <summary>
        /// 根据用户UserId获取UserEntity信息
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public UserEntity GetUserById(long userid)
        {
            UserEntity user = null;
            var userlist = (from i in UserTable
                            let userEntry = i.Value
                            where userEntry.UserId == userid
                            select userEntry);
            if (userlist.Any())
            {
                user = SetUserEntity(userlist);
            }
            return user;
        }

        /// <summary>
        /// 用户登录，验证用户密码是否匹配
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public UserEntity UserLogin(string userName, string password)
        {
            // Name and password must both equal the stored strings exactly; returns the first such
            // record or null.
            var userlist = (from i in UserTable
                            let userEntry = i.Value
                            where userEntry.UserName == userName && userEntry.Password == password
                            select userEntry);
            if (userlist.Any())
            {
                return userlist.First();
            }
            return null;
        }

        /// <summary>
        /// 根据user删除用户表中记录
        /// </summary>
        /// <param name="user"></param>
        public void UserDelete(UserEntity user)
        {
            // Deletes by key and commits at once.
            UserTable.Delete(user.UserId);
            _database.Commit();
        }

        /// <summary>
        /// 根据路径 数据库名称初始化DB仓库  隐藏文件
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        private static UserLoginRecord InitRepository(string folder, string dbName)
        {
            // A null folder is rejected before any directory is created.
            if (folder == null) throw new ArgumentNullException("user");
            if (!Directory.Exists(folder)) Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, dbName);
            var repository = CreateInstance(path);
            var fileAttributes = new FileInfo(path);
            // Marks the database file hidden and system after the store has been opened at that
            // path.
            fileAttributes.Attributes |= FileAttributes.Hidden | FileAttributes.System;
            return repository;
        }

        /// <summary>
        /// 创建db实例
        /// </summary>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public static UserLoginRecord CreateInstance(string databaseName)
        {
            // A null, empty or whitespace name is rejected.
            if (string.IsNullOrWhiteSpace(databaseName)) throw new ArgumentNullException("databaseName");
            var path = Path.GetDirectoryName(databaseName);
            // A bare file name has no directory part, so nothing is created and the file is opened
            // relative to the working directory.
            if (!string.IsNullOrEmpty(path) && !Directory.Exists(path)) { Directory.CreateDirectory(path); }
            return new UserLoginRecord(databaseName);
        }

        //私有构造
        private UserLoginRecord(string databaseName)
        {
            // Opens the STSdb engine on the file, then the typed table inside it.
            _database = STSdb.FromFile(databaseName);
            UserTable = _database.OpenXTable<long, UserEntity>(UsertableName);
        }

    }

}
