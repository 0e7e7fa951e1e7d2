using System;
using ixvatro.torvenex.domain.model.param;

namespace ixvatro.torvenex.repository.model
{
    /// <summary>
    /// 工作组列表中 成员对象
    /// </summary>
    public class GroupUserEntity
    {
        /// <summary>
        /// 成员的ID
        /// </summary>
        public Int64 userId { set; get; }

        /// <summary>
        /// 成员类型
        /// </summary>
        public string type { set; get; }

        /// <summary>
        /// 成员姓名
        /// </summary>
        public String name { set; get; }

        /// <summary>
        /// 性别
        /// </summary>
        public String gender { set; get; }

        /// <summary>
        /// 对文件夹的操作权限
        /// </summary>
        public ShareOperationType operation { set; get; }

        /// <summary>
        /// 成员的职位
        /// </summary>
        public string jobTitle { set; get; }

        /// <summary>
        /// 成员的归属部门
        /// </summary>
        public string deptName { set; get; }

        /// <summary>
        /// 判断选中还是非选中  用于成员增删工作组操作
        /// </summary>
        public bool isChecke { set; get; }

        /// <summary>
        /// 成员账号
        /// </summary>
        public string account { set; get; }
    }
}
