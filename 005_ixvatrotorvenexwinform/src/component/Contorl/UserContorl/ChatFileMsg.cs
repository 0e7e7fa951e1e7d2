/*
 * Shows one file message in a chat as a card with an icon, name, size, a thin progress bar and a
 * status line with two clickable labels. The constructor copies fields from the message DTO, then
 * IntControls chooses the starting state for a received or sent file. Clicking Accept queues a
 * download TaskEntity and subscribes to the static task events, which call back on the UI thread
 * into FileComplete or RefuseFile. SetProgressValue is driven from outside during a transfer. Each
 * label's Tag sets what it does: 1 means Accept/Reject, 0 means Open/Open folder.
 */
using Newtonsoft.Json.Linq;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class ChatFileMsg : UserControl
    {
        /// <summary>
        /// Shared by all instances; used to post the accept or reject reply text into the
        /// conversation.
        /// </summary>
        private static ChatOpreator _ChartOpreatorDoc = ChatOpreator.CIOpreatorFLogic();

        /// <summary>
        /// Shared helper that opens files and folders and shows information boxes by resource key.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();

        /// <summary>
        /// Source name passed to LogHelper so that log entries from this control can be told apart.
        /// </summary>
        private string controsName = "ChatFileMsg";

        /// <summary>
        /// Folder of 48x48 file-type icons, ending with a separator so a numeric icon id plus
        /// ".png" can be appended directly; for example, id 12 gives ...48x48\12.png.
        /// </summary>
        private string imgPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48") + Path.DirectorySeparatorChar;

        private string _fileName = string.Empty;

        /// <summary>
        /// Starts as the message's LocalFilePath plus LocalFileName and is replaced with the
        /// download task's path after a successful receive.
        /// </summary>
        private string _filePath = string.Empty;

        private bool _isCloudFile;

        /// <summary>
        /// True when the sender is not the logged-in user, meaning the file was received; false
        /// when this user sent it. Every status branch switches on it.
        /// </summary>
        private bool _exType;

        private long _fileSize;

        private MsgContentDTO _msgContent;

        private TempUserClass _CurrentUser;

        private FileService _fileService = new FileService();

        /// <summary>
        /// Created by the Accept click and null until then; FileComplete(true) on a received file
        /// reads its LocalPath and LocalFileName.
        /// </summary>
        private TaskEntity _task;

        /// <summary>
        /// Set once an accept or reject reply has been posted, so that later completions or clicks
        /// do not post another one.
        /// </summary>
        private bool isSend;

        /// <summary>
        /// Every field must be filled before IntControls runs, because IntControls reads all of
        /// them.
        /// </summary>
        public ChatFileMsg(MsgContentDTO msgContent, TempUserClass user)
        {
            InitializeComponent();

            _fileName = msgContent.msgFileBody.fileDTO.name;
            // Plain concatenation, so the path is valid only if LocalFilePath ends with a
            // separator.
            _filePath = msgContent.LocalFilePath + msgContent.LocalFileName;
            _isCloudFile = msgContent.isCloudFile;
            _fileSize = msgContent.msgFileBody.fileDTO.size;
            _exType = !(DomainCache.UserInfo.userId == msgContent.senderId);
            _msgContent = msgContent;
            _CurrentUser = user;
            IntControls();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void IntControls()
        {
            // Any failure here, such as a missing icon PNG in Image.FromFile, is logged and leaves
            // the card partly filled instead of throwing out of the constructor.
            try
            {
                this.laOpFile.ForeColor = MyCache.SystemThemeColor;
                this.laOpFolder.ForeColor = MyCache.SystemThemeColor;
                this.laFileName.Text = _fileName;
                this.laFileSize.Text = FileSize.Format(_fileSize);
                string extension = Path.GetExtension(_fileName);
                // Maps the extension to the numeric icon id that names a PNG under imgPath.
                int fileType = FormHelper.GetImage(false, extension, false);
                this.picFileType.Image = Image.FromFile(imgPath + fileType + ".png");
                // The bar starts empty; SetProgressValue and FileComplete move it later.
                this.FileTaskProgress.Value1 = 0;
                // A received file is shown as rejected, as already accepted, or as waiting for
                // Accept/Reject. A sent file is shown as cloud or direct, each marked success or
                // failure from IsUploadComplete.
                if (_exType)
                {
                    if (!_msgContent.IsRejectDownload)
                    {
                        if (!_msgContent.IsReceiverDownload)
                        {
                            ReceiverDownloadStatus();
                        }
                        else
                        {
                            this.laStatus.Text = CultureHelper.GetValue("Accept")+ CultureHelper.GetValue("Success");
                        }
                    }
                    else
                    {
                        RefuseFile(CultureHelper.GetValue("Rejected"));
                    }
                }
                else
                {
                    if (_isCloudFile)
                    {
                        // For cloud-file sends both action labels are hidden, so this card offers
                        // no Open or Open folder.
                        this.laOpFile.Visible = false;
                        this.laOpFolder.Visible = false;
                        this.laStatus.Text = _msgContent.IsUploadComplete ? CultureHelper.GetValue("SendCloudFile") + CultureHelper.GetValue("Success") : CultureHelper.GetValue("SendCloudFile") + CultureHelper.GetValue("Faild");
                    }
                    else
                    {
                        this.laStatus.Text = _msgContent.IsUploadComplete ? CultureHelper.GetValue("SendFile") + CultureHelper.GetValue("Success") : CultureHelper.GetValue("SendFile") + CultureHelper.GetValue("Faild");
                    }                        
                 }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, controsName, "IntControls:异常错误信息：" + ex.Message);
            }
        }

        /// <summary>
        /// 收件人还没下载文件状态的描述，显示允许接收和拒绝接收
        /// </summary>
        private void ReceiverDownloadStatus()
        {
            // Tag 1 on both labels makes the click handlers act as Accept and Reject. The labels
            // shift right to 230 and 262 from the designer's 201 and 233, and the status text is
            // hidden.
            this.laOpFile.Tag = 1;
            this.laOpFile.Text = CultureHelper.GetValue("Accept");
            this.laOpFile.Visible = true;
            this.laOpFolder.Text = CultureHelper.GetValue("Reject");
            this.laOpFolder.Visible = true;
            this.laOpFile.Location = new Point(230, 7);
            this.laOpFolder.Location = new Point(262, 7);
            this.laOpFolder.Tag = 1;
            this.laStatus.Visible = false;
        }

        /// <summary>
        /// The designer wires this to both the card panel and the bottom bar; a click on either
        /// does nothing.
        /// </summary>
        private void PanFile_MouseClick(object sender, MouseEventArgs e)
        {
 
        }

        /// <summary>
        /// 进度
        /// </summary>
        /// <param name="num"></param>
        public void SetProgressValue(int num)
        {
            // Each call writes num straight into Value1 and resets the status to Accepting or
            // Sending. This also shows the status again after ReceiverDownloadStatus hid it.
            try
            {
                this.FileTaskProgress.Value1 = num;
                this.laStatus.Visible = true;
                if (_exType)
                {
                    this.laStatus.Text = CultureHelper.GetValue("Accepting");
                }
                else
                {
                    this.laStatus.Text = CultureHelper.GetValue("Sending");
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, controsName, "SetProgressValue:异常错误信息：" + ex.Message);
            }
        }

        /// <summary>
        /// 发送或者下载文件完成
        /// </summary>
        /// <param name="isOk">上传或者下载是否成功</param>
        public void FileComplete(bool isOk)
        {
            // On success both labels move to Tag 0 (Open and Open folder) at the designer
            // positions. The status colour goes back to gray, undoing the red that RefuseFile
            // sets.
            try
            {
                if (isOk)
                {
                    this.laOpFile.Tag = 0;
                    this.laOpFile.Text = CultureHelper.GetValue("Open");
                    this.laOpFile.Location = new Point(201, 7);
                    this.laOpFolder.Location = new Point(233, 7);
                    this.laOpFile.Visible = true;
                    this.laOpFolder.Text = CultureHelper.GetValue("OpenFolder");
                    this.laOpFolder.Visible = true;
                    this.laOpFolder.Tag = 0;
                    this.laStatus.Visible = true;
                    this.laStatus.ForeColor = Color.FromArgb(153, 153, 153);
                    if (_exType)
                    {
                        // The accept notice is posted only in one-to-one chats, only once per
                        // card, and tied to the message's LocalMsgId.
                        if (!_CurrentUser.IsGroup && !isSend)
                        {
                            isSend = true;
                            _ChartOpreatorDoc.SendMsg(CultureHelper.GetValue("AcceptFile")+ _fileName, _CurrentUser, false, _msgContent.LocalMsgId);
                        }
                        // Points _filePath at the downloaded copy so that Open and Open folder act
                        // on it.
                        _filePath = _task.LocalPath + _task.LocalFileName;
                        this.laStatus.Text = CultureHelper.GetValue("Accept") + CultureHelper.GetValue("Success");
                    }
                    else
                    {
                        this.laStatus.Text = CultureHelper.GetValue("Send") + CultureHelper.GetValue("Success");
                    }
                }
                else
                {
                    // On failure a received file returns to Accept/Reject so the user can try
                    // again, with a failed status shown below. A sent file only reports failure.
                    this.FileTaskProgress.Value1 = 0;
                    if (_exType)
                    {
                        ReceiverDownloadStatus();
                        this.laStatus.Visible = true;
                        this.laStatus.Text = CultureHelper.GetValue("Accept") + CultureHelper.GetValue("Faild");
                    }
                    else
                    {
                        this.laStatus.Visible = true;
                        this.laStatus.Text = CultureHelper.GetValue("Send") + CultureHelper.GetValue("Faild");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, controsName, "FileComplete:异常错误信息:" + ex.Message);
            }
        }

        private void laFileName_MouseHover(object sender, EventArgs e)
        {
            this.toolTip1.ToolTipTitle = _fileName;
        }

        private void laOpFile_Click(object sender, EventArgs e)
        {
            try
            {
                // A Tag above 0 means Accept: build and queue a download task. Otherwise it means
                // Open: launch the local file, or report FileMoved if the file is no longer there.
                if (Convert.ToInt32(((Label)sender).Tag) > 0)
                {
                    FileEntityType fileType = DtoConverter.ToFileEntryType(this._msgContent.msgFileBody.fileDTO.type);
                    // A backslash is appended because the task later joins LocalPath and
                    // LocalFileName by plain concatenation.
                    string localPath = MyCache.tmpLoginUser.LocaDownFileSaveRoot + "\\";
                    _task = new TaskEntity();
                    _task.IsReceiveFile = true;
                    _task.LocalMsgId = this._msgContent.LocalMsgId;
                    _task.FileSenderId = this._CurrentUser.UserId;
                    _task.TaskType = TaskMode.DownLoad;
                    // A groupId of 0 or less is a personal message. CopyPersonFile copies the
                    // sender's file for this user, and the returned DTO supplies the id, size and
                    // name.
                    if (_msgContent.groupId <= 0)
                    {
                        FileNewDTO fileDto = _fileService.CopyPersonFile(Convert.ToInt64(_msgContent.msgFileBody.fileDTO.fileId), DtoConverter.ToFileType(fileType), _CurrentUser.UserId);
                        if (fileDto != null)
                        {
                            _task.FileId = fileDto.fileId;
                            _task.FileSize = fileDto.size;
                            _task.FileName = fileDto.name;
                            _task.LocalFileName = fileDto.name;
                            _task.LocalPath = localPath;
                            fileType = FileEntityType.PERSONAL_FILE;
                        }
                    }
                    else
                    {
                        long _fileId = this._msgContent.msgFileBody.fileDTO.fileId;
                        // Looks up the group by the current chat's UserId, then finds the file in
                        // its groupFileList by the message's fileId.
                        GroupEntity group = MyCache.GetDiscussionGroupRecore().GetGroupEntityById(_CurrentUser.UserId);
                        FileEntity file = group.groupFileList.Find(o => o.FileId == _fileId);
                        if (file != null)
                        {
                            _task.FileId = file.FileId;
                            _task.FileSize = file.FileSize;
                            _task.FileName = file.FileName;
                            _task.LocalFileName = file.FileName;
                            _task.LocalPath = localPath;
                            _task.GroupId = group.groupId;
                            fileType = FileEntityType.GROUP_FILE;
                        }
                    }
                    _task.FileType = fileType;
                    // Hands the task to the shared download queue. Progress and completion then
                    // come back through the static TaskEntity events attached below.
                    MyCache.GetDownTasks().ReplaceTaskByDownLoad(_task);
                    // One handler serves both the upload and download events; it compares TaskId
                    // so that updates for other tasks are ignored.
                    TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent += new TaskEntity.NotifyUpdatedTranQueenHandler(TaskEntity_NotifyUpdatedTranQueenEvent);
                    TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent += new TaskEntity.NotifyUpdatedTranQueenHandler(TaskEntity_NotifyUpdatedTranQueenEvent);
                }
                else
                {
                    // If OpenFile returns the string "error" the user sees UnknownFile; if the
                    // file is missing they see FileMoved.
                    if (File.Exists(this._filePath))
                    {
                        if (_opreatorDoc.OpenFile(this._filePath).Equals("error"))
                        {
                            _opreatorDoc.ShowMsgInfo("UnknownFile", "Information");
                        }
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("FileMoved", "Information");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, controsName, "laOpFile_Click:异常错误信息" + ex.Message);
            }
        }

        /// <summary>
        /// May run on whichever thread raises the task event, so UI changes go through BeginInvoke.
        /// The handle and disposal checks stop BeginInvoke on a control without a window or one
        /// already closed.
        /// </summary>
        private void TaskEntity_NotifyUpdatedTranQueenEvent(TaskEntity task)
        {
            if (task.TaskId == this._task.TaskId && this.IsHandleCreated && !this.IsDisposed)
            {
                switch (task.TaskStatus)
                {
                    // TaskDone maps to success. Cancelled, error and deleted map to failure.
                    // Pending and waiting show a red FileAccepting message with the labels hidden.
                    // Any other status is ignored.
                    case TaskStatus.TaskDone:
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            FileComplete(true);
                        }));
                        break;
                    case TaskStatus.TaskCancled:
                    case TaskStatus.TaskError:
                    case TaskStatus.TaskDeleted:
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            FileComplete(false);
                        }));
                        break;
                    case TaskStatus.TaskPending:
                    case TaskStatus.TaskWaiting:
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            RefuseFile(CultureHelper.GetValue("FileAccepting"));
                        }));
                        break;
                    default: break;
                }
            }
        }

        /// <summary>
        /// A Tag above 0 means Reject. In one-to-one chats, and only if no reply was posted yet, it
        /// sends a reject notice with the extra true argument and shows Rejected. Otherwise it
        /// passes the folder and file path to OpenFolder.
        /// </summary>
        private void laOpFolder_Click(object sender, EventArgs e)
        {
            try
            {
                if (Convert.ToInt32(((Label)sender).Tag) > 0)
                {
                    if (!_CurrentUser.IsGroup && !isSend)
                    {
                        isSend = true;
                        _ChartOpreatorDoc.SendMsg(CultureHelper.GetValue("RejectAccept") + _fileName, _CurrentUser, false, _msgContent.LocalMsgId, true);
                        RefuseFile(CultureHelper.GetValue("Rejected"));
                    }
                }
                else
                {
                    // The folder is everything before the last backslash; for example,
                    // C:\Down\a.txt gives C:\Down. A path with no backslash makes LastIndexOf
                    // return -1, Substring throws, and the catch logs it.
                    string localPath = this._filePath.Substring(0, this._filePath.LastIndexOf('\\'));
                    if (Directory.Exists(localPath))
                    {
                        if (_opreatorDoc.OpenFolder(localPath, this._filePath).Equals("error"))
                        {
                            _opreatorDoc.ShowMsgInfo("UnknownFile", "Information");
                        }
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("FileMoved", "Information");
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, controsName, "laOpFolder_Click:异常错误信息" + ex.Message);
            }
        }

        /// <summary>
        /// 拒绝文件，并且显示拒绝文件或者等待接收文件的状态描述
        /// </summary>
        private void RefuseFile(string statusInfo)
        {
            // Used for both the rejected state and the waiting state: it hides both action labels
            // and shows the given text in red, which FileComplete(true) later turns back to gray.
            this.laOpFile.Visible = false;
            this.laOpFolder.Visible = false;
            this.laStatus.Visible = true;
            this.laStatus.Text = statusInfo;
            this.laStatus.ForeColor = Color.Red;
        }
    }
}
