/*
 * Keeps department records in an STSdb4 table inside a database file, keyed by each record's
 * deptId. CreateInstance makes sure the file's folder exists and then opens the file and the
 * table. Reads scan every entry and filter on fields of the stored value. Writes store under
 * dept.deptId, so that key matches the value's deptId field, which is what the lookups compare.
 * ClearDept and DeleteDeptById commit on their own, while InserDept and ReplaceDept stay
 * uncommitted until Commit is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ixvatro.torvenex.domain.model.dto;
using System.IO;
using System.Data.Common;
using STSdb4.Database;

namespace ixvatro.torvenex.repository
{
    /// <summary>
    /// 组织架构仓储类
    /// </summary>
    public class DeptRecord
    {
        /// <summary>
        /// Engine opened from the file in the constructor; every commit in this class goes through
        /// it.
        /// </summary>
        private readonly IStorageEngine _database;

        private const string tableName = "OrganizationalStructure";

        /// <summary>
        /// Table opened under tableName, with deptId as the key.
        /// </summary>
        public ITable<long, DeptDTO> UserContactTable { get; set; }

        /// <summary>
        /// 获取全部部门
        /// </summary>
        /// <returns></returns>
        public DeptDTO[] GetAllDept()
        {
            // Stays null when the table is empty, so callers get null rather than an empty array.
            DeptDTO[] entity = null;
            var sql = from i in UserContactTable
                      let t = new { i, deptEntity = i.Value }
                      select t.deptEntity;

            if (sql.Any())
                entity = sql.ToArray();
            return entity;
        }

        /// <summary>
        ///根据部门ID获取对应的部门信息
        /// </summary>
        /// <param name="deptId"></param>
        /// <returns></returns>
        public DeptDTO GetDeptById(long deptId)
        {
            // Full scan, because the match is on the stored value's deptId and not on the key.
            var sql = from i in UserContactTable
                      let t = new { i, deptEntity = i.Value }
                      where t.deptEntity.deptId == deptId
                      select t.deptEntity;

            // Returns the first match, or null when no entry has this deptId.
            if (sql.Any())
                return sql.First();
            return null;
        }

        /// <summary>
        /// 替换部门
        /// </summary>
        /// <param name="dept"></param>
        public void ReplaceDept(DeptDTO dept)
        {
            // Checks for an existing value with this deptId to choose Replace over adding through
            // the indexer; both branches write under key dept.deptId.
            if (UserContactTable.Select(i => new { i, deptEntity = i.Value })
                .Where(t => t.deptEntity.deptId == dept.deptId)
                .Select(t => t.deptEntity).Any())
                UserContactTable.Replace(dept.deptId,dept);
            else
                UserContactTable[dept.deptId] = dept;
        }

        /// <summary>
        /// 新增部门
        /// </summary>
        /// <param name="dept"></param>
        public void InserDept(DeptDTO dept)
        {
            // The indexer overwrites any entry with the same key; nothing is committed here.
            UserContactTable[dept.deptId] = dept;
        }


        /// <summary>
        /// 根据父节点ID获取对应的部门信息
        /// </summary>
        /// <param name="parentId"></param>
        /// <returns></returns>
        public List<DeptDTO> GetDeptListByParentId(long parentId)
        {
            var sql = from i in UserContactTable
                      let t = new { i, deptEntity = i.Value }
                      where t.deptEntity.parentId == parentId
                      select t.deptEntity;

            if (sql.Any())
                return sql.ToList();
            // Unlike GetAllDept, no match gives an empty list, not null.
            return new List<DeptDTO>();
        }

        /// <summary>
        /// 清除部门
        /// </summary>
        public void ClearDept()
        {
            UserContactTable.Clear();
            // Commits straight away, so the emptied table is persisted without a separate Commit
            // call.
            _database.Commit();
        }


        /// <summary>
        /// 删除树状结构中某个父级节点的直接子节点
        /// </summary>
        /// <param name="deptid"></param>
        public void DeleteDeptById(long deptid)
        {
            // Selects direct children only; for deptid 5, entries with parentId 5 go, while
            // department 5 itself and its grandchildren stay.
            var sql = from i in UserContactTable
                      let t = new { i, deptEntity = i.Value }
                      where t.deptEntity.parentId == deptid
                      select t.deptEntity;

            if (sql.Any())
            {
                foreach (var item in sql)
                {
                    UserContactTable.Delete(item.deptId);
                }
            }
            // Commits even when no child matched.
            _database.Commit();
        }

        /// <summary>
        /// 提交数据库
        /// </summary>
        public void Commit()
        {
            // Persists pending InserDept and ReplaceDept writes.
            _database.Commit();
        }

        /// <summary>
        /// 创建于更新数据库文件名
        /// </summary>
        /// <param name="databaseName"></param>
        /// <returns></returns>
        public static DeptRecord CreateInstance(string databaseName)
        {
            //检查文件是否存在，不存在则新建
            if (string.IsNullOrWhiteSpace(databaseName))
                throw new ArgumentNullException("databaseName");
            // For "data/org.db" this gives "data", which is created if it does not exist.
            string dir = Path.GetDirectoryName(databaseName);
            // GetDirectoryName returns null for a root path and an empty string for a bare file
            // name; neither is passed to Directory.Exists.
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
            return new DeptRecord(databaseName);
        }

        private DeptRecord(string databaseName)
        {
            // Opens the database file.
            _database = STSdb.FromFile(databaseName);
            UserContactTable = _database.OpenXTable<long,DeptDTO>(tableName);
        }
    }
}
