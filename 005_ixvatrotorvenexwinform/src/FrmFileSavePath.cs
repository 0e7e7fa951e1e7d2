/*
 * Shows a dialog where the user picks a target folder in a personal or enterprise folder tree,
 * then moves, copies, saves a copy, transfers or sends files there. The operation code is 0 move,
 * 1 copy, 2 save copy, 3 transfer, 4 send to, and it decides the titles, which tab is disabled and
 * where the OK click goes. Each constructor ends in InitBtnStyle, which creates the OK worker and
 * sets _toFiletype; the Load event then builds the tree lazily, one folder level per expand. On
 * OK, butOK_Click reads the selected node and runs IsOkCheck, then codes 0 and 1 go to a detached
 * background task and close the form, while codes 2 to 4 run on _btnOkWork and close only when
 * that work sets isClose.
 */
using NLog;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using Telerik.WinControls.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TreeView = System.Windows.Forms.TreeView;

namespace ixvatro.torvenex.winform
{
    public partial class FrmFileSavePath : RadSkinMain
    {
        /// <summary>
        /// Instance service used for every server call here: folder listing, move, copy and save to
        /// disk.
        /// </summary>
        private FileService _fileService = new FileService();
        private static string _ModuleName = "FrmFileSavePathModule";
        private static readonly Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Operation code 0 to 4; read by InitTreeData for titles and tab limits, by IsOkCheck for
        /// the same-folder rules and by butOK_Click to choose the execution path.
        /// </summary>
        private int _operationType;
        /// <summary>
        /// Together with _entfiles, read only by MoveFileOrFolder; which list is sent depends on
        /// _fileType.
        /// </summary>
        private List<FileParam> _perfiles;        //个人文件路径source
        private List<FileParam> _entfiles;             //企业文件路径source
        /// <summary>
        /// Id lists from the batch constructor, passed only to FileService.Copy for code 1.
        /// </summary>
        private List<long> _fileIds; 
        private List<long> _folderIds; 
        /// <summary>
        /// Also selects which tab a move (code 0) disables, and which of the two move lists
        /// MoveFileOrFolder sends.
        /// </summary>
        private FileEntityType _fileType { get; set; }  //文件所在位置，转存，移动，复制专用；保存到，保存副本，发送到专用
        /// <summary>
        /// Target side; it decides which tree InitTreeData shows and which tree butOK_Click reads.
        /// InitBtnStyle overwrites it on every successful tab switch, including the call in each
        /// constructor.
        /// </summary>
        private FileEntityType _toFiletype { get; set; }
        /// <summary>
        /// Set from the selected node's fileId in butOK_Click; -100 is the root node, which
        /// IsOkCheck rejects for enterprise targets. MoveFileOrFolder resets it to 0 afterwards.
        /// </summary>
        private long tofolderId;       //目标文件夹ID
        /// <summary>
        /// _version and _fileId are used only by SaveFileToDisk, which serves code 2.
        /// </summary>
        private long _version;
        private long _fileId;
        private AllViewType _selType;
        private long _shareId;
        /// <summary>
        /// Written only when the target is the personal tree; for an enterprise target it keeps its
        /// previous value, 0 unless set earlier.
        /// </summary>
        private long _toShareId;//目标文件夹共享ID
        private long _currentFolderId;//源文件所在文件夹ID

        /// <summary>
        /// Static, so every instance of this form shares one operator for messages and upload
        /// tasks.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();

        private string _locaSaveRoot = string.Empty;
        /// <summary>
        /// Also the prefix of every child node's tooltip, so a tooltip reads as the root name
        /// followed by the folder path.
        /// </summary>
        private string pentRoot = string.Empty;//界面显示的根目录名（企业文件/个人文件）
        private string selectTipText = string.Empty;

        /// <summary>
        /// _fileList and _taskBatchId are used only by code 4, which hands them to LoadUploadTask.
        /// </summary>
        private string[] _fileList;
        private long _taskBatchId;
        /// <summary>
        /// Created once by the first InitBtnStyle call; all four constructors make that call, so it
        /// exists before butOK_Click checks IsBusy.
        /// </summary>
        private BackgroundWorker _btnOkWork;        //确定线程
        /// <summary>
        /// Public flag set when the user cancels or closes via the title-bar picture; separate from
        /// the private isClose, which records success of the OK work.
        /// </summary>
        public bool IsClose { get; set; }

        public bool IsRefresh { get; set; }

        /// <summary>
        /// Static, so the chosen target folder stays readable after this form instance has closed;
        /// written only for codes 3 and 4.
        /// </summary>
        public static long TofolderId { get; set; }

        /// <summary>
        /// Static event that MoveFileOrFolder invokes directly after each move, passing _selType.
        /// </summary>
        public static event PelrafenDelegate.GvDocInfoRefreshBySelType SaveFileGvDocInfoRefreshEvent;

        /// <summary>
        /// Set by _btnOkWork_DoWork on the worker thread and read in _btnOkWork_RunWorkerCompleted
        /// to decide whether to close with DialogResult.OK.
        /// </summary>
        private bool isClose = false; //线程标记
        /// <summary>
        /// 转存准备，上传准备
        /// </summary>
        /// <param name="OperationType"></param>
        /// <param name="fileType"></param>
        /// <param name="toFileType"></param>
        public FrmFileSavePath(int OperationType, FileEntityType fileType, FileEntityType toFileType)
        {
            // Hides the enterprise tab and tree. InitBtnStyle(btnP) then sets _toFiletype to
            // Personal, overwriting the toFileType argument.
            this.InitializeComponent();
            this._operationType = OperationType;
            this._fileType = fileType;
            this._toFiletype = toFileType;
            this.BackColor = MyCache.SystemThemeColor;

            butOK.BackColor = MyCache.SystemThemeColor;
            butOK.FlatAppearance.BorderColor = MyCache.SystemThemeColor;

            butCancel.ForeColor = MyCache.SystemThemeColor;
            butCancel.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
            this.LoadControlsText();

            this.Icon = new Icon(MyCache.sysIconPath);
            this.btnE.Visible = false;
            this.treeFolderInfoE.Visible = false;
            this.treeFolderInfoP.Visible = true;
            this.InitBtnStyle(this.btnP);
        }

        /// <summary>
        /// Default texts only; InitTreeData replaces the window title, heading and OK text for each
        /// operation code when a tree is first built.
        /// </summary>
        private void LoadControlsText()
        {
            this.butOK.Text = CultureHelper.GetValue("Confirm");
            this.butCancel.Text = CultureHelper.GetValue("Cancel");
            this.label6.Text = "     " + CultureHelper.GetValue("Move");
            this.btnP.Text = CultureHelper.GetValue("PersonalFiles");
            this.btnE.Text = CultureHelper.GetValue("EnterpriseFiles");
            this.laShowtatile.Text = CultureHelper.GetValue("PlsSelectFolder");
            this.Text = CultureHelper.GetValue("Move");
        }

        private void _btnOkWork_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Codes 3 and 4 do no server work for the chosen folder beyond storing it, so they
                // always mark the form for closing unless LoadUploadTask throws.
                if (_operationType == 3 || _operationType == 4)//转存&发送到
                {
                    // Published before isClose is set, so the value is in place when the
                    // completion handler closes the form.
                    TofolderId = this.tofolderId;
                    isClose = true;
                    if (_operationType == 4)//发送到：调用批量创建文件接口
                    {
                        _opreatorDoc.LoadUploadTask(_toFiletype, TofolderId, _taskBatchId, _fileList);
                    }
                }
                else
                {
                    // Reached only by code 2, because butOK_Click sends only codes 2 to 4 to this
                    // worker. A false result leaves isClose unset, so the form stays open.
                    if (_fileService.SaveFileToDisk(_fileId, tofolderId, _version, DtoConverter.ToFileType(_fileType), DtoConverter.ToFileType(_toFiletype)))
                    {
                        _opreatorDoc.ShowMsgInfo("SavedSuccess", "Information", true);
                        isClose = true;
                    }
                }
            }
            catch (Exception ek)
            {
                // The exception message is treated as an error key and turned into a user message.
                this.ErrPrint(ek.Message);
            }
        }

        private void ErrPrint(string errInfo)
        {
            string ename = errInfo;
            // General lookup first; the switch below overrides it with this form's own texts for
            // the listed keys. Any other key keeps the lookup result.
            string msgKey = ErrInfo.GetErrInfo(ename);
            switch (ename)
            {
                case "errorEditSysFolder":
                    msgKey = CultureHelper.GetValue("ErrorEditSysFolderFFSP");
                    break;
                case "errorSameFile":
                    msgKey = CultureHelper.GetValue("ErrorSameFileFFSP");
                    break;
                case "errorSameFolder":
                    msgKey = CultureHelper.GetValue("ErrorSameFolderFFSP");
                    break;
                case "errorNoPermission":
                    msgKey = CultureHelper.GetValue("ErrorNoPermissionFFSP");
                    break;
                case "errorCopyToSubFolder":
                    msgKey = CultureHelper.GetValue("ErrorCopyToSubFolderFFSP");
                    break;
                case "errorMoveToSubFolder":
                    msgKey = CultureHelper.GetValue("ErrorMoveToSubFolderFFSP");
                    break;
                case "errorFileLocked":
                    msgKey = CultureHelper.GetValue("ErrorFileLockedFFSP");
                    break;
                case "errorNoSpace"://空间不足时提示
                    msgKey = CultureHelper.GetValue("ErrorNoSpaceFFSP");
                    break;
                case "errorVersionConflict"://版本冲突时提示
                    msgKey = CultureHelper.GetValue("ErrorVersionConflictFFSP");
                    break;
                default:
                    break;
            }
            // Logs the key and the original message, which here are the same string.
            LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, ename + ":" + errInfo);
            // Passes false, unlike the other calls in this form, which pass resource keys such as
            // "SavedSuccess" with true.
            _opreatorDoc.ShowMsgInfo(msgKey, "Information", false);
        }

        /// <summary>
        /// 企业、个人文件移动  最后一位参数表示右侧列表模式
        /// </summary>
        /// <param name="OperationType"></param>
        /// <param name="fileType"></param>
        /// <param name="perfiles"></param>
        /// <param name="entFiles"></param>
        /// <param name="locaRoot"></param>
        /// <param name="version"></param>
        /// <param name="fileId"></param>
        /// <param name="toFileType"></param>
        public FrmFileSavePath(int OperationType, FileEntityType fileType, List<FileParam> perfiles, List<FileParam> entFiles, string locaRoot, long version, long fileId, FileEntityType toFileType, long currentFolderId, long shareId, AllViewType selType)
        {
            // Move constructor, taking full FileParam lists for each side; the source type picks
            // the initial tab and with it _toFiletype.
            this.InitializeComponent();
            this._currentFolderId = currentFolderId;
            this._operationType = OperationType;
            this._fileType = fileType;
            this._perfiles = perfiles;
            this._entfiles = entFiles;
            this._locaSaveRoot = locaRoot;
            this._version = version;
            this._fileId = fileId;
            this._shareId = shareId;
            this._toFiletype = toFileType;
            this._selType = selType;

            this.BackColor = MyCache.SystemThemeColor;

            butOK.BackColor = MyCache.SystemThemeColor;
            butOK.FlatAppearance.BorderColor = MyCache.SystemThemeColor;

            butCancel.ForeColor = MyCache.SystemThemeColor;
            butCancel.FlatAppearance.BorderColor = MyCache.SystemThemeColor;

            this.Icon = new Icon(MyCache.sysIconPath);
            this.LoadControlsText();
            // Starts on the source's own side, so an enterprise move opens the enterprise tree.
            if (fileType == FileEntityType.Enterprise)
            {
                this.InitBtnStyle(this.btnE);
            }
            else
            {
                this.InitBtnStyle(this.btnP);
            }
        }

        /// <summary>
        /// 批量企业、个人文件移动
        /// </summary>
        /// <param name="OperationType"></param>
        /// <param name="fileType"></param>
        /// <param name="fileIds"></param>
        /// <param name="folderIds"></param>
        /// <param name="locaRoot"></param>
        /// <param name="version"></param>
        /// <param name="fileId"></param>
        /// <param name="toFileType"></param>
        public FrmFileSavePath(int OperationType, FileEntityType fileType, List<long> fileIds, List<long> folderIds, string locaRoot, long version, long fileId, FileEntityType toFileType, long currentFolderId, long shareId, AllViewType selType)
        {
            // Batch constructor taking id lists; these lists feed FileService.Copy.
            this.InitializeComponent();
            this._currentFolderId = currentFolderId;
            this._operationType = OperationType;
            this._fileType = fileType;
            this._fileIds = fileIds;
            this._folderIds = folderIds;
            this._locaSaveRoot = locaRoot;
            this._version = version;
            this._fileId = fileId;
            this._shareId = shareId;
            this._toFiletype = toFileType;
            this._selType = selType;

            this.BackColor = MyCache.SystemThemeColor;

            butOK.BackColor = MyCache.SystemThemeColor;

            butCancel.ForeColor = MyCache.SystemThemeColor;

            this.Icon = new Icon(MyCache.sysIconPath);
            this.LoadControlsText();
            // Code 2 starts on the personal tab; every other code starts on enterprise.
            // InitTreeData later also disables the enterprise tab for code 2.
            if (OperationType == 2)//保存副本限制个人文件
            {
                this.InitBtnStyle(this.btnP);
            }
            else
            {
                this.InitBtnStyle(this.btnE);
            }
        }

        /// <summary>
        /// 发送到
        /// </summary>
        /// <param name="OperationType"></param>
        /// <param name="fileType"></param>
        /// <param name="fileList">提供新建文件夹的文件列表</param>
        /// <param name="locaRoot"></param>
        /// <param name="version"></param>
        /// <param name="fileId"></param>
        /// <param name="toFileType"></param>
        public FrmFileSavePath(int OperationType, FileEntityType fileType, string[] fileList, long taskBatchId, string locaRoot, long version, long fileId, FileEntityType toFileType, long currentFolderId, long shareId, AllViewType selType)
        {
            // Send-to constructor; the file list and batch id are kept for LoadUploadTask in
            // _btnOkWork_DoWork.
            this.InitializeComponent();
            this._currentFolderId = currentFolderId;
            this._operationType = OperationType;
            this._fileType = fileType;
            this._locaSaveRoot = locaRoot;
            this._version = version;
            this._fileId = fileId;
            this._fileList = fileList;
            this._taskBatchId = taskBatchId;
            this._shareId = shareId;
            this._toFiletype = toFileType;
            this._selType = selType;

            //加载语言
            this.LoadControlsText();

            this.BackColor = MyCache.SystemThemeColor;

            butOK.BackColor = MyCache.SystemThemeColor;

            butCancel.ForeColor = MyCache.SystemThemeColor;

            this.Icon = new Icon(MyCache.sysIconPath);
            if (OperationType == 2)//保存副本限制个人文件
            {
                this.InitBtnStyle(this.btnP);
            }
            else
            {
                this.InitBtnStyle(this.btnE);
            }
        }

        /// <summary>
        /// Builds the tree for the tab chosen in the constructor; later tab clicks call
        /// InitTreeData again.
        /// </summary>
        private void FrmFileSavePath_Load(object sender, EventArgs e)
        {
            this.InitTreeData();
        }

        /// <summary>
        /// 初始化树结构文件夹数据
        /// </summary>
        private void InitTreeData()
        {
            try
            {
                // Removes both trees, so only the tree added at the end of this method is shown.
                this.panelContent.Controls.Clear();
                // Parsed as (enterprise tree empty and target enterprise) or (personal tree empty
                // and target personal), so each tree is built once and reused when the user
                // switches back to its tab.
                if (this.treeFolderInfoE.Nodes.Count == 0 && _toFiletype == FileEntityType.Enterprise || this.treeFolderInfoP.Nodes.Count == 0 && _toFiletype == FileEntityType.Personal)
                {
                    // Sets titles and tab limits for the operation code; any code outside 0 to 4
                    // keeps the texts from LoadControlsText.
                    switch (_operationType)
                    {
                        //全部移动到...  0：移动  1：复制
                        case 0:
                            //移动
                            this.Text = CultureHelper.GetValue("MoveTo");
                            laShowtatile.Text = CultureHelper.GetValue("MoveToFolder");
                            butOK.Text = CultureHelper.GetValue("ConfrimMove");
                            // A move stays on its own side: the other tab gets Tag "No", which
                            // InitBtnStyle treats as disabled, and is greyed out.
                            if (_fileType == FileEntityType.Enterprise)//企业文件不能移动到个人路径
                            {
                                btnP.Tag = "No";
                                btnP.ForeColor = Color.FromArgb(200, 200, 200);
                                treeFolderInfoP.Visible = false;
                            }
                            else
                            {
                                treeFolderInfoE.Visible = false;
                                btnE.Tag = "No";
                                btnE.ForeColor = Color.FromArgb(200, 200, 200);
                            }
                            break;
                        case 1:
                            //复制
                            this.Text = CultureHelper.GetValue("CopyTo");
                            laShowtatile.Text = CultureHelper.GetValue("CopyToFolder");
                            butOK.Text = CultureHelper.GetValue("Save");
                            break;
                        //转存到：2.保存副本3.转存4.发送到
                        case 2:
                            //保存副本
                            this.Text = CultureHelper.GetValue("SaveAsToPre");
                            laShowtatile.Text = CultureHelper.GetValue("CopyToFolder");
                            butOK.Text = CultureHelper.GetValue("Save");
                            // Save copy is limited to personal folders, so the enterprise tab is
                            // disabled the same way.
                            btnE.Tag = "No";
                            btnE.ForeColor = Color.FromArgb(200, 200, 200);
                            this.treeFolderInfoE.Visible = false;
                            break;
                        case 3:
                            //转存
                            this.Text = CultureHelper.GetValue("SaveAsTo");
                            laShowtatile.Text = CultureHelper.GetValue("SaveAsToFolder");
                            butOK.Text = CultureHelper.GetValue("Save");
                            break;
                        case 4:
                            //发送到
                            this.Text = CultureHelper.GetValue("SendTo");
                            laShowtatile.Text = CultureHelper.GetValue("SendToFolder");
                            butOK.Text = CultureHelper.GetValue("Save");
                            break;
                    }
                    // Root caption follows the target side and is reused as the tooltip prefix in
                    // LoadLitView.
                    if (_toFiletype == FileEntityType.Enterprise)
                    {
                        pentRoot = CultureHelper.GetValue("EnterpriseFiles");
                    }
                    else
                    {
                        pentRoot = CultureHelper.GetValue("PersonalFiles");
                    }
                    // Root node with fileId -100; IsOkCheck refuses it as an enterprise target,
                    // and expanding it passes -100 to LoadLitView.
                    FileNewDTO fileRoot = new FileNewDTO();
                    fileRoot.fileId = -100;
                    TreeNode tNode = new TreeNode();
                    tNode.Text = pentRoot;
                    tNode.Tag = fileRoot;

                    // Title label mirrors the window title with leading spaces that leave room for
                    // the label's image.
                    this.label6.Text = "    " + this.Text;

                    //加载占位子节点，使根节点可展开
                    FileNewDTO fileNull = new FileNewDTO();
                    // A dummy child with fileId -1 makes the root show an expand glyph before its
                    // children are loaded; LoadLitView clears it on expand.
                    fileNull.fileId = -1;
                    TreeNode tNodenull = new TreeNode();
                    tNodenull.Text = "";
                    tNodenull.Tag = fileNull;
                    tNodenull.ToolTipText = "";
                    tNode.Nodes.Add(tNodenull);

                    if (_toFiletype == FileEntityType.Enterprise)
                    {
                        this.treeFolderInfoE.Nodes.Add(tNode);
                    }
                    else
                    {
                        this.treeFolderInfoP.Nodes.Add(tNode);
                    }

                }
                // Runs on every call, including when the tree already existed, so switching tabs
                // shows the tree that was built before.
                if (this._toFiletype == FileEntityType.Enterprise)
                {
                    this.panelContent.Controls.Add(this.treeFolderInfoE);
                }
                else
                {
                    this.panelContent.Controls.Add(this.treeFolderInfoP);
                }
            }
            catch (Exception ex)
            {
                // Failures here are logged only, leaving whatever tree state was reached.
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "加载文件树失败：" + ex.Message);
            }
        }

        /// <summary>
        /// 加载节点下的子文件夹
        /// </summary>
        /// <param name="node"></param>
        /// <param name="folderId"></param>
        /// <param name="selectedFile"></param>
        public void LoadLitView(TreeNode node, long folderId, FileNewDTO selectedFile)
        {
            // Clears the placeholder or earlier children, so each expand reloads the level from
            // the server.
            node.Nodes.Clear();
            FilesDTO tmp = _fileService.GetFolderByFilePath(DtoConverter.ToFileType(_toFiletype), folderId, _shareId, DomainCache.ActivationBossModel);
            // counter is the number of folders added so far and is used as the paging offset;
            // pageStart remembers counter before each page.
            int counter = 0;
            int pageStart = 0;
            do
            {
                pageStart = counter;
                // Fetches one page of size MySetting.GetFrmPageSize() starting at offset counter.
                tmp = _fileService.GetFiles(folderId, DtoConverter.ToFileType(_toFiletype), MySetting.GetFrmPageSize(), counter, 0, 0, FileModeType.Normal.ToString(), selectedFile.shareId, SearchDocType.Name, 0);
                if (tmp != null)
                {
                    foreach (FileNewDTO file in tmp.files)
                    {
                        counter++;
                        TreeNode lstNode = new TreeNode();
                        // Children whose shareId is 0 inherit the parent's shareId, which is later
                        // used for the next level and read into _toShareId.
                        file.shareId = file.shareId == 0 ? selectedFile.shareId : file.shareId;
                        lstNode.Text = file.name;
                        lstNode.Tag = file;
                        // The server path with slashes turned into backslashes, prefixed by the
                        // root caption; butOK_Click copies it into selectTipText.
                        lstNode.ToolTipText = pentRoot + file.path.Replace('/', '\\');
                        node.Nodes.Add(lstNode);
                        //插入lstNode节点作为新建文件夹容器
                        FileNewDTO fileNull = new FileNewDTO();
                        fileNull.fileId = -1;
                        TreeNode tNodenull = new TreeNode();
                        tNodenull.Text = "";
                        tNodenull.Tag = fileNull;
                        tNodenull.ToolTipText = pentRoot + file.path.Replace('/', '\\');
                        lstNode.Nodes.Add(tNodenull);
                    }
                }
            }
            while (tmp != null && counter != pageStart && counter != tmp.resultCount && (counter <= tmp.resultCount && tmp.resultCount != 0));
        }

        /// <summary>
        /// Sets IsClose before closing so the caller can see the dialog was dismissed.
        /// </summary>
        private void butCancel_Click(object sender, EventArgs e)
        {
            this.IsClose = true;
            this.Close();
        }

        /// <summary>
        /// 树结构根据节点查询下面的子目录用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeFolderInfo_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            try
            {
                // Both trees share this handler; the root passes -100 as the folder id to
                // LoadLitView.
                if (e.Node.Tag is FileNewDTO)
                {
                    FileNewDTO selectedFile = (FileNewDTO)e.Node.Tag;
                    this.LoadLitView(e.Node, selectedFile.fileId, selectedFile);
                }
            }
            catch (Exception ek)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, DomainCache.UserInfo.userName, _ModuleName, "加载文件树失败：" + ek.Message);
            }

        }

        /// <summary>
        /// 进度条
        /// </summary>
        /// <param name="isShow"></param>
        public void WaitingBar(bool isShow)
        {
            // The bar covers most of the panel while visible; layout is suspended so showing it
            // and starting or stopping the animation apply together.
            this.SuspendLayout();
            this.radWaitingBar1.Visible = isShow;
            if (isShow)
            {
                radWaitingBar1.StartWaiting();
            }
            else
            {
                radWaitingBar1.StopWaiting();
            }
            this.ResumeLayout();
        }

        private void butOK_Click(object sender, EventArgs e)
        {
            try
            {
                // Clicks while code 2 to 4 work is still running are ignored.
                if (!_btnOkWork.IsBusy)
                {
                    this.selectTipText = string.Empty;
                    // With no node selected, SelectedNode is null and the access throws; the catch
                    // below then asks the user to pick a folder.
                    if (_toFiletype == FileEntityType.Enterprise)
                    {
                        FileNewDTO file = (FileNewDTO)this.treeFolderInfoE.SelectedNode.Tag;
                        tofolderId = file.fileId;
                        selectTipText = treeFolderInfoE.SelectedNode.ToolTipText;
                    }
                    else
                    {
                        FileNewDTO file = (FileNewDTO)this.treeFolderInfoP.SelectedNode.Tag;
                        tofolderId = file.fileId;
                        // The target share id is taken only from the personal tree.
                        this._toShareId = file.shareId;
                        selectTipText = treeFolderInfoP.SelectedNode.ToolTipText;
                    }
                    //目的路径判断
                    if (this.IsOkCheck())
                    {
                        // Codes 2 to 4 run on _btnOkWork and close only after success; codes 0 and
                        // 1 close at once and continue in the background.
                        if (_operationType >= 2)//转存&发送到
                        {
                            this.WaitingBar(true);
                            this._btnOkWork.RunWorkerAsync();
                        }
                        else
                        {
                            //移动&复制
                            this.FileCommandCopyOrMoveNewBack();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception in this handler, not only a missing selection, shows this prompt.
                _opreatorDoc.ShowMsgInfo("PlsSelectedFolder", "Information", true);
            }
        }

        /// <summary>
        /// 目标文件夹OK时计算目标文件夹是否合法
        /// </summary>
        /// <returns></returns>
        private bool IsOkCheck()
        {
            // Returns true unless one of the rules below matches. Enterprise targets refuse the
            // root and a move or copy into the source folder on the same side; personal targets
            // refuse only a personal move into its own folder.
            bool result = true;
            if (this._toFiletype == FileEntityType.Enterprise)
            {
                // -100 is the root node from InitTreeData.
                if (this.tofolderId != -100)
                {
                    // Move within the same side into the folder the items already sit in.
                    if (this._operationType == 0 && this._fileType == _toFiletype)
                    {
                        if (_currentFolderId == this.tofolderId)
                        {
                            _opreatorDoc.ShowMsgInfo("SouceToThis", "Information", true);
                            result = false;
                        }
                    }
                    else
                    {
                        // Copy within the same side into the source folder; codes 2 to 4 pass this
                        // check.
                        if (this._operationType == 1 && this._fileType == _toFiletype && _currentFolderId == this.tofolderId)
                        {
                            _opreatorDoc.ShowMsgInfo("ErrorSameFileFFSP", "Information", true);
                            result = false;
                        }
                    }
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("InfoRootFolderCantSave", "Information", true);
                    result = false;
                }
            }
            else//个人
            {
                // The personal root is not refused here; a selection with fileId -100 can reach
                // the server.
                if (this._fileType == FileEntityType.Personal && this._operationType == 0)
                {
                    if (_currentFolderId == this.tofolderId)
                    {
                        _opreatorDoc.ShowMsgInfo("SouceToThis", "Information", true);
                        result = false;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 移动/复制
        /// </summary>
        /// <returns></returns>
        private void FileCommandCopyOrMoveNewBack()
        {
            // Shared limit across the application: the task is started only while the global list
            // has fewer than backMaxTaskCount entries.
            if (MyCache.backTaskList.Count < MyCache.backMaxTaskCount)
            {
                MyCache.isBackTaskClose = false;
                BackgroundClass backgroundClass = new BackgroundClass();
                PelrafenBackgroundWorker work = new PelrafenBackgroundWorker();
                work.WorkerSupportsCancellation = true;
                work.DoWork += new DoWorkEventHandler(this.FileCommand_DoWork);
                work.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.FileCommand_RunWorkerCompleted);
                work.RunWorkerAsync();
                // The id assigned here is what FileCommand_RunWorkerCompleted uses to find and
                // remove this entry.
                work.BackId = TaskEntity.TaskIdGen.NextId();
                backgroundClass.BackgroundWorker = work;
                // The task is registered globally and the form closes right away; results arrive
                // later as messages from FileCopyOrMove or ErrPrint.
                MyCache.backTaskList.Add(backgroundClass);
                this.Close();
            }
            else
            {
                _opreatorDoc.ShowMsgInfo("BackgroundMax", "Information", true);
            }
        }

        private void FileCommand_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Drops the finished worker from the global list so another task fits under the
                // limit; a worker not found is ignored.
                PelrafenBackgroundWorker back = (PelrafenBackgroundWorker)sender;
                BackgroundClass backgroundClass = MyCache.backTaskList.Find(o => o.BackgroundWorker.BackId == back.BackId);
                if (backgroundClass != null)
                {
                    MyCache.backTaskList.Remove(backgroundClass);
                }
            }
            catch (Exception retEx)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "GvDocInfo_PasterWork_RunWorkerCompleted", "移除Back线程异常：" + retEx.Message);
            }
        }

        //移动/复制
        private void FileCommand_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.FileCopyOrMove();
            }
            catch (Exception ek)
            {
                this.ErrPrint(ek.Message);
            }
        }

        private void FileCopyOrMove()
        {
            // Both branches for code 0 call MoveFileOrFolder; any other code reaching here, in
            // practice 1, copies.
            if (this._fileType == FileEntityType.Personal && this._operationType == 0)
            {
                if (this.MoveFileOrFolder())
                {
                    _opreatorDoc.ShowMsgInfo("MovedSuccess", "Information", true);
                }
                return;
            }
            if (this._operationType == 0)
            {
                if (this.MoveFileOrFolder())
                {
                    _opreatorDoc.ShowMsgInfo("MovedSuccess", "Information", true);
                }
            }
            else
            {
                // Copy uses the id lists from the batch constructor; the target share id is
                // whatever butOK_Click left in _toShareId.
                if (_fileService.Copy(this._fileIds, this._folderIds, this.tofolderId, DtoConverter.ToFileType(_toFiletype), DtoConverter.ToFileType(_fileType), this._shareId, this._toShareId))
                {
                    _opreatorDoc.ShowMsgInfo("CopySuccess", "Information", true);
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("CopyFaild", "Information", true);

                }
            }
        }

        /// <summary>
        /// 移动方法
        /// </summary>
        /// <returns></returns>
        private bool MoveFileOrFolder()
        {
            bool reb = false;
            if (_fileType == FileEntityType.Personal)
            {
                // The source type picks the list; the other list is not sent.
                reb = this._fileService.MoveFileOrFolder(this._perfiles, this.tofolderId, DtoConverter.ToFileType(_fileType), DtoConverter.ToFileType(_toFiletype), this._shareId, this._toShareId);
            }
            else
            {
                reb = this._fileService.MoveFileOrFolder(this._entfiles, this.tofolderId, DtoConverter.ToFileType(_fileType), DtoConverter.ToFileType(_toFiletype), this._shareId, this._toShareId);
            }

            // Cleared whether the move succeeded or failed.
            this.tofolderId = 0;
            // Raised even when the move failed.
            SaveFileGvDocInfoRefreshEvent(_selType);
            return reb;
        }

        protected override void WndProc(ref Message m)
        {
            // Listed cases that only break fall through to base.WndProc like the default case;
            // 0x84 and 0xa3 return without it.
            switch (m.Msg)
            {
                case 0x201:
                    break;
                case 0x202:
                    break;
                case 0x14:
                    break;
                // Runs default processing first and replaces a result of 1 with 2 before
                // returning, skipping base.WndProc.
                case 0x84:
                    DefWndProc(ref m);
                    if (m.Result.ToInt32() == 0x1)
                        m.Result = (IntPtr)(0x2);
                    return;
                // Returning here drops the message, so neither default nor base processing sees
                // it.
                case 0xa3:
                    return;
                case 0x4E:
                    break;
                default:
                    break;
            }
            base.WndProc(ref m);
        }

        #region 按钮方法组

        private void picClosed_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBox2.BackColor = MyCache.SystemThemeColor;
        }

        private void picClosed_MouseHover(object sender, EventArgs e)
        {
            this.pictureBox2.BackColor = System.Drawing.Color.Red;
        }

        private void picMined_MouseLeave(object sender, EventArgs e)
        {
            this.pictureBox3.BackColor = MyCache.SystemThemeColor;
        }

        private void picMined_MouseHover(object sender, EventArgs e)
        {
            this.pictureBox3.BackColor = Color.LightGray;
        }

        /// <summary>
        /// Hides instead of minimizing, since MinimizeBox is off; the form stays alive and can be
        /// shown again.
        /// </summary>
        private void picMined_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Same path as cancel, setting IsClose before closing.
        /// </summary>
        private void picClosed_Click(object sender, EventArgs e)
        {
            this.IsClose = true;
            this.Close();
        }
        #endregion

        /// <summary>
        /// 切换个人企业文件界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnP_Click(object sender, EventArgs e)
        {
            // InitTreeData runs only when InitBtnStyle accepts the tab, so a disabled tab leaves
            // the current tree in place.
            if (this.InitBtnStyle((Button)sender))
            {
                this.InitTreeData();
            }
        }

        private void btnE_Click(object sender, EventArgs e)
        {
            if (this.InitBtnStyle((Button)sender))
            {
                this.InitTreeData();
            }
        }

        /// <summary>
        /// 初始化按钮点击状态
        /// </summary>
        /// <param name="btn"></param>
        private bool InitBtnStyle(Button btn)
        {
            // Done before the Tag check so the worker exists even when the first call is refused.
            if (this._btnOkWork == null)
            {
                this._btnOkWork = new BackgroundWorker();
                this._btnOkWork.DoWork += new DoWorkEventHandler(this._btnOkWork_DoWork);
                this._btnOkWork.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._btnOkWork_RunWorkerCompleted);
            }
            bool result = true;
            // Decided by control name, so any button other than btnE is handled as the personal
            // tab.
            if (btn.Name == "btnE")
            {
                if (btn.Tag == null)
                {
                    btnE.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
                    btnE.BackColor = MyCache.SystemThemeColor;
                    btnE.ForeColor = System.Drawing.Color.White;
                    btnE.FlatAppearance.MouseOverBackColor = MyCache.SystemButtonHoverColor;

                    // The other tab is reset to the plain style only when it is not disabled, so a
                    // disabled tab keeps its grey text.
                    if (btnP.Tag == null)
                    {
                        btnP.FlatAppearance.BorderColor = Color.White;
                        btnP.BackColor = Color.White;
                        btnP.ForeColor = MyCache.SystemThemeColor;
                        btnP.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
                    }
                    this._toFiletype = FileEntityType.Enterprise;
                }
                else
                {
                    // Tag "No" set by InitTreeData marks the tab as disabled; the message depends
                    // on whether the operation is a move.
                    result = false;
                    if (this._operationType == 0)
                    {
                        _opreatorDoc.ShowMsgInfo("PreCantMoveToEnt", "Information", true);
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("PreCantSavedToEnt", "Information", true);
                    }
                }
            }
            else
            {
                if (btn.Tag == null)
                {
                    if (btnE.Tag == null)
                    {
                        btnE.FlatAppearance.BorderColor = Color.White;
                        btnE.BackColor = Color.White;
                        btnE.ForeColor = MyCache.SystemThemeColor;
                        btnE.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
                    }
                    btnP.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
                    btnP.BackColor = MyCache.SystemThemeColor;
                    btnP.ForeColor = System.Drawing.Color.White;
                    btnP.FlatAppearance.MouseOverBackColor = MyCache.SystemButtonHoverColor;
                    this._toFiletype = FileEntityType.Personal;
                }
                else
                {
                    result = false;
                    _opreatorDoc.ShowMsgInfo("EntCantMoveToPre", "Information", true);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs on the UI thread after _btnOkWork_DoWork. The bar is always hidden, but the form
        /// closes with DialogResult.OK only if the work set isClose.
        /// </summary>
        private void _btnOkWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.WaitingBar(false);
                if (this.isClose)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmFileSavePath_btnOkWork_RunWorkerCompleted", "确定完成事件异常：" + ex.Message);
            }
        }
    }
}
