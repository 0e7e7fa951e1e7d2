/*
 * Holds the state of one transfer task as plain get/set properties over private fields, with no
 * checks and no defaults, so each list is null until it is assigned.
 */
using System.Collections.Generic;
using ixvatro.torvenex.domain.model.param;

namespace ixvatro.torvenex.winform.component
{
    public class BackgroundClass
    {
        #region 传输类变量
        /// <summary>
        /// 异步线程，线程状态需要实时获取
        /// </summary>
        private PelrafenBackgroundWorker backgroundWorker;

        /// <summary>
        /// Ids of the files in the transfer; the property hands out this same list, so changes made
        /// through it are seen by every holder.
        /// </summary>
        private List<long> fileId;

        /// <summary>
        /// Ids of the folders in the transfer, exposed the same way as fileId.
        /// </summary>
        private List<long> folderId;

        /// <summary>
        /// 被剪切的文件ID组
        /// </summary>
        private List<FileParam> shearIdList;
        /// <summary>
        /// 传输名称
        /// </summary>
        private string fileName;
        /// <summary>
        /// 传输列表类型
        /// </summary>
        private int commandType;
        #endregion
        #region 传输类属性
        /// <summary>
        /// Stored as an int code; its values are not checked here.
        /// </summary>
        public int CommandType
        {
            get
            {
                return commandType;
            }

            set
            {
                commandType = value;
            }
        }

        public string FileName
        {
            get
            {
                return fileName;
            }

            set
            {
                fileName = value;
            }
        }

        public List<long> FileId
        {
            get
            {
                return fileId;
            }

            set
            {
                fileId = value;
            }
        }

        public PelrafenBackgroundWorker BackgroundWorker
        {
            get
            {
                return backgroundWorker;
            }

            set
            {
                backgroundWorker = value;
            }
        }

        public List<long> FolderId
        {
            get { return folderId; }
            set { folderId = value; }
        }

        public List<FileParam> ShearIdList
        {
            get { return shearIdList; }
            set { shearIdList = value; }
        }
        #endregion

    }
}
