/*
 * Shows the recently used documents of local interactive editing in a grid and keeps each row's
 * status text in step with their upload tasks. The constructor builds the grid, then IntControls
 * adds the title, close and delete controls, fills the grid through LoadRecentUseDocAll and
 * subscribes to file-service, task-queue and error-prompt events. Each row's Tag holds its
 * TaskEntity, and a status cell whose Tag is "Failed" marks a row that can be retried by clicking
 * that cell. Handlers that may run off the UI thread route grid updates through BeginInvoke.
 * Deleting ticked rows removes their tasks, reloads the grid and commits the task store.
 */
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.Themes;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 最近使用文档
    /// </summary>
    public partial class FrmIsinteractTranTask : RadSkinMain
    {
        /// <summary>
        /// Events raised on this instance drive the grid: InteractEvent reloads the whole list and
        /// InteracPaseEvent updates one row.
        /// </summary>
        FileServiceLogic _fileService = FileServiceLogic.CIFileServiceLogic();
        BaseOpreator _baseOpreator = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Used only to release the file lock when a failed row is deleted.
        /// </summary>
        FileService fileService = new FileService();
        /// <summary>
        /// Obtained through the same factory call as _fileService; used here only to raise
        /// CommandEvent after a delete.
        /// </summary>
        FileServiceLogic fileServiceLogic = FileServiceLogic.CIFileServiceLogic();
        private string _ModuleName = "FrmIsinteractTranTask";
        /// <summary>
        /// Folder of file-type icons; LoadGridData appends the number returned by
        /// FormHelper.GetImage and ".png" to it.
        /// </summary>
        private string imgPath = FormHelper.GetIxvatroRoot() + @"\resource\images\filetype\48x48\";
        public FrmIsinteractTranTask()
        {
            // InitializeComponent must run first, because IntControls adds columns to
            // radIsinteractList and fills it, and that grid is created there.
            InitializeComponent();
            IntControls();
        }


        /// <summary>
        /// 初始化控件及事件
        /// </summary>
        private void IntControls()
        {
            //设置颜色主题
            this.BackColor = MyCache.SystemThemeColor;
            this.Text = CultureHelper.GetValue("RecentlyUsedDocuments");
            PelrafenLabel laFrmTitle = new PelrafenLabel()
            {
                AutoSize = true,
                Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel),
                ForeColor = System.Drawing.Color.White,
                Location = new System.Drawing.Point(8, 7),
                Name = "laFrmTitle",
                Size = new System.Drawing.Size(93, 20),
                TabIndex = 0,
                Text = CultureHelper.GetValue("RecentlyUsedDocuments")
            };
            //关闭按钮
            System.Windows.Forms.PictureBox picClose = new System.Windows.Forms.PictureBox();
            picClose.Cursor = Cursors.Hand;
            picClose.Image = Res.button.normal.wclosed;
            picClose.ImeMode = ImeMode.NoControl;
            picClose.Location = new System.Drawing.Point(685, 2);
            picClose.Name = "picClose";
            picClose.Size = new System.Drawing.Size(33, 29);
            picClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            picClose.TabIndex = 19;
            picClose.TabStop = false;
            picClose.Click += new EventHandler(picClose_Click);
            //删除
            PelrafenHeaderOperationButton btnDeleteTran = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Delete"));
            btnDeleteTran.Cursor = Cursors.Hand;
            btnDeleteTran.Image = Res.button.normal.rec_d;
            btnDeleteTran.Location = new Point(20, 11);
            btnDeleteTran.Name = "btnDeleteTran";
            btnDeleteTran.TabIndex = 0;
            btnDeleteTran.IsEnable = true;
            btnDeleteTran.TabStop = false;
            btnDeleteTran.Click += new EventHandler(BtnDeleteTran_Click);


            //打印错误数据（隐藏）
            PelrafenHeaderOperationButton btnClearAllh = new PelrafenHeaderOperationButton()
            {
                TabStop = false,
                Cursor = Cursors.Hand,
                Image = Res.button.normal.wclose_g,
                Location = new System.Drawing.Point(118, 11),
                Name = "btnClearAll",
                Size = new System.Drawing.Size(85, 26),
                TabIndex = 1,
                Text = "    打印错误数据",
                Visible = false
            };


            //头部
            System.Windows.Forms.Panel panHead = new System.Windows.Forms.Panel();
            panHead.BackColor = System.Drawing.Color.White;
            panHead.Location = new System.Drawing.Point(0, 35);
            panHead.Name = "panTopMenu";
            panHead.Size = new System.Drawing.Size(720, 47);
            panHead.TabIndex = 20;
            panHead.Controls.Add(btnDeleteTran);
            panHead.Controls.Add(btnClearAllh);
            // Columns are added before LoadRecentUseDocAll below, since LoadGridData writes cells
            // by column name and cannot fill a grid without them.
            InGridColumns();
            this.Controls.Add(picClose);
            this.Controls.Add(laFrmTitle);
            this.Controls.Add(panHead);




            // Subscriptions follow the first load. InteractEvent and the error-prompt event both
            // reload the whole list, while the two queue events and InteracPaseEvent update a
            // single row through TaskStatusEditEvent.
            LoadRecentUseDocAll();
            _fileService.InteractEvent += LoadRecentUseDocAll;
            _fileService.InteracPaseEvent += _fileService_InteracPaseEvent;
            this.radIsinteractList.CellClick += RadIsinteractList_CellClick;
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent += TaskEntity_NotifyUpdatedTranQueenEvent;
            TaskEntity.NotifyUpdatedDownloadTaskTranQueenEvent += TaskEntity_NotifyUpdatedTranQueenEvent;
            FrmIsinteractErrPrompt.IsinteractErrPromptEvent += LoadRecentUseDocAll;
        }

        /// <summary>
        /// Resubmits a failed upload when the user clicks its status cell.
        /// </summary>
        private void RadIsinteractList_CellClick(object sender, GridViewCellEventArgs e)
        {

            try
            {
                // Column 5 is taskCompleteTime, the sixth column added in InGridColumns (checkbox,
                // icon, name, path, create time, status). A non-null Tag there is the "Failed"
                // marker set for UploadFailed or UploadError rows, so clicks on other cells, or on
                // rows that have not failed, do nothing.
                if (e.ColumnIndex == 5 && e.Row.Cells["taskCompleteTime"].Tag != null)
                {
                    TaskEntity task = (TaskEntity)e.Row.Tag;
                    if (task != null)
                    {
                        // The row is shown as uploading and its marker is cleared before the task
                        // is resubmitted, so a second click does nothing until a new failure sets
                        // the marker again. The checkbox is unticked so a later Delete skips the
                        // row.
                        e.Row.Cells["taskCompleteTime"].Value = CultureHelper.GetValue("Uploading");
                        e.Row.Cells["taskCompleteTime"].Tag = null;
                        e.Row.Cells["fileChecked"].Value = false;
                        // Setting Waiting with ManualRetry and replacing the task in the
                        // online-edit task store resubmits it;
                        // TaskEntity_NotifyUpdatedTranQueenEvent reacts only to tasks in this
                        // ManualRetry mode.
                        task.TaskStatus = TaskStatus.Waiting;
                        task.TaskType = TaskMode.ManualRetry;
                        MyCache.GetOnlineEditTasks().ReplaceTask(task);
                    }

                }
            }
            catch (Exception ex)
            {

                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, "RadIsinteractList_CellClick 列表点击异常：" + ex.Message);
            }
        }


        /// <summary>
        /// Passes every task to TaskStatusEditEvent without filtering, posting the call to the UI
        /// thread when the event is raised on another thread.
        /// </summary>
        void _fileService_InteracPaseEvent(TaskEntity task)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(() =>
                {
                    TaskStatusEditEvent(task);
                }));
            }
            else
            {
                TaskStatusEditEvent(task);
            }
        }

        void TaskEntity_NotifyUpdatedTranQueenEvent(TaskEntity task)
        {
            // Only interactive tasks whose status is Uploading in ManualRetry mode are handled
            // here; all other queue updates leave the grid unchanged.
            if (task.Isinteract && task.TaskStatus == TaskStatus.Uploading && task.TaskType == TaskMode.ManualRetry)
            {
                // BeginInvoke posts the update and returns at once, so the raising thread does not
                // wait for the grid.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        TaskStatusEditEvent(task);

                    }));
                }
                else
                {
                    TaskStatusEditEvent(task);
                }
            }
        }

        /// <summary>
        /// Finds the row whose TaskEntity has the same FileId and rewrites its status cell; a null
        /// task or grid leaves everything as it is.
        /// </summary>
        private void TaskStatusEditEvent(TaskEntity task)
        {
            try
            {
                if (this.radIsinteractList != null && task != null)
                {
                    foreach (GridViewRowInfo dr in this.radIsinteractList.Rows)
                    {
                        // Every row's Tag is expected to hold a TaskEntity, as LoadGridData sets
                        // it.
                        if (((TaskEntity)dr.Tag).FileId == task.FileId)
                        {
                            // The Failed marker is cleared first and set again only for the two
                            // failure statuses. Any other status outside the cases below leaves
                            // the text and checkbox unchanged but removes the retry marker.
                            dr.Cells["taskCompleteTime"].Tag = null;
                            switch (task.TaskStatus)
                            {
                                case TaskStatus.Uploading:
                                    // An uploading row cannot be ticked for deletion.
                                    dr.Cells["fileChecked"].ReadOnly = true;
                                    dr.Cells["taskCompleteTime"].Value = CultureHelper.GetValue("Uploading");

                                    break;
                                case TaskStatus.UploadFailed:
                                case TaskStatus.UploadError:
                                    // A failed row can be ticked again and, with the Failed
                                    // marker, retried through RadIsinteractList_CellClick.
                                    dr.Cells["fileChecked"].ReadOnly = false;
                                    dr.Cells["taskCompleteTime"].Value = CultureHelper.GetValue("UploadFaild");
                                    dr.Cells["taskCompleteTime"].Tag = "Failed";
                                    break;
                            }
                            // Stops at the first row that matches, so only one row is changed even
                            // if several share the FileId.
                            break;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmIsinteractTranTask_TaskStatusEditEvent", "本地交互上传队列状态改变事件修改列表异常：" + ex.Message);
            }
        }


        /// <summary>
        /// 添加grid数据列
        /// </summary>
        private void InGridColumns()
        {
            // The order in which columns are added fixes their indexes.
            // RadIsinteractList_CellClick relies on the status column staying at index 5.
            GridViewCheckBoxColumn chkColumn = new GridViewCheckBoxColumn();
            chkColumn.Name = "fileChecked";
            chkColumn.FieldName = "fileChecked";
            chkColumn.HeaderText = "";
            chkColumn.Width = 40;
            chkColumn.AllowResize = false;
            chkColumn.AllowReorder = false;
            this.radIsinteractList.Columns.Add(chkColumn);

            // The file-name header sits on this icon column, while the name column added next has
            // an empty header.
            GridViewImageColumn imgcolumn = new GridViewImageColumn();
            imgcolumn.Name = "fileImage";
            imgcolumn.FieldName = "fileImage";
            imgcolumn.HeaderText = CultureHelper.GetValue("FileName");
            imgcolumn.Width = 50;
            imgcolumn.AllowResize = false;
            imgcolumn.AllowReorder = false;
            this.radIsinteractList.Columns.Add(imgcolumn);
            //文件名
            GridViewTextBoxColumn textColumn = new GridViewTextBoxColumn();
            textColumn.FieldName = "fileName";
            textColumn.Name = "fileName";
            textColumn.HeaderText = "";
            textColumn.ReadOnly = true;
            textColumn.Width = 200;
            textColumn.AllowResize = false;
            textColumn.AllowReorder = false;
            this.radIsinteractList.Columns.Add(textColumn);

            //路径
            GridViewTextBoxColumn textColumn2 = new GridViewTextBoxColumn();
            textColumn2.FieldName = "filePath";
            textColumn2.Name = "filePath";
            textColumn2.HeaderText = CultureHelper.GetValue("Path");
            textColumn2.ReadOnly = true;
            textColumn2.Width = 155;
            textColumn2.AllowResize = false;
            textColumn2.AllowReorder = false;
            this.radIsinteractList.Columns.Add(textColumn2);

            //创建时间列表
            GridViewTextBoxColumn textColumn3 = new GridViewTextBoxColumn();
            textColumn3.FieldName = "taskCreatTime";
            textColumn3.Name = "taskCreatTime";
            textColumn3.HeaderText = CultureHelper.GetValue("CreateTime");
            textColumn3.ReadOnly = true;
            textColumn3.Width = 130;
            textColumn3.AllowResize = false;
            textColumn3.AllowReorder = false;
            this.radIsinteractList.Columns.Add(textColumn3);

            //任务状态
            GridViewTextBoxColumn textColumn6 = new GridViewTextBoxColumn();
            // This column shows either a completion time or a status text, and its cell Tag
            // carries the Failed marker.
            textColumn6.FieldName = "taskCompleteTime";
            textColumn6.Name = "taskCompleteTime";
            textColumn6.HeaderText = CultureHelper.GetValue("CompleteTime");
            textColumn6.ReadOnly = true;
            textColumn6.Width = 130;
            textColumn6.AllowResize = false;
            textColumn6.AllowReorder = false;
            this.radIsinteractList.Columns.Add(textColumn6);

            this.radIsinteractList.TableElement.RowHeight = 50;
            this.radIsinteractList.CellFormatting += radIsinteractList_CellFormatting;
        }


        /// <summary>
        /// Only data cells are restyled; other cell types fail the as-cast and keep the theme's
        /// look.
        /// </summary>
        private void radIsinteractList_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {
                GridDataCellElement dataCell = e.CellElement as GridDataCellElement;
                if (dataCell != null)
                {
                    dataCell.DrawFill = false;
                    dataCell.DrawBorder = true;
                    dataCell.BorderBoxStyle = BorderBoxStyle.FourBorders;
                    dataCell.BorderDrawMode = BorderDrawModes.RightOverTop;
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmSelectFiles_RadGridViewFileList_CellFormatting", "发送云盘文件列表数据加载异常：" + ex.Message);
            }
        }

        //删除
        private void BtnDeleteTran_Click(object sender, EventArgs e)
        {
            try
            {
                bool isChecked = false;
                foreach (GridViewRowInfo item in radIsinteractList.Rows)
                {
                    // Convert.ToBoolean turns a null value, from a checkbox that was never ticked,
                    // into false.
                    if (Convert.ToBoolean(item.Cells["fileChecked"].Value))
                    {
                        isChecked = true;
                        TaskEntity taskEntity = (TaskEntity)item.Tag;
                        //删除失败文件或同步失败文件时解锁
                        if (taskEntity.TaskStatus == TaskStatus.UploadFailed || taskEntity.TaskStatus == TaskStatus.UploadError)
                        {
                            try
                            {
                                fileService.FileLock("un", taskEntity.FileId, DtoConverter.ToFileType(taskEntity.FileType), DomainCache.ActivationBossModel);
                                MyCache.GetOnlineEditTasks().DeleteUseDocTask(taskEntity.FileId);
                                MyCache.GetOnlineEditTasks().Delete(taskEntity);
                            }
                            catch (Exception ex)
                            {
                                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, "BtnDeleteTran_Click", "本地交互使用文档回车失败删除记录解锁：" + ex.Message);
                            }
                        }
                        else
                        {
                            // Other rows lose their recent-use record. The task itself is deleted
                            // only when it has not succeeded, so succeeded tasks are never passed
                            // to Delete.
                            MyCache.GetOnlineEditTasks().DeleteUseDocTask(taskEntity.FileId);
                            if (taskEntity.TaskStatus != TaskStatus.UploadSucceed)
                                MyCache.GetOnlineEditTasks().Delete(taskEntity);
                        }

                    }
                }
                // After any deletion the grid reloads from the store, CommandEvent is raised and
                // the task store is committed. When nothing is ticked, only a prompt is shown.
                if (isChecked)
                {
                    LoadRecentUseDocAll();
                    fileServiceLogic.CommandEvent();
                    MyCache.GetOnlineEditTasks().Commit(false);
                }
                else
                {
                    _baseOpreator.ShowMsgInfo(("PlsSelectToDeleteItem"), "Information", true);
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriterLog(LogHelper.LogType.Error, _ModuleName, "BtnDeleteTran_Click删除本地交互记录异常：" + ex.Message);
            }

        }

        private void FrmIsinteractTranTask_Load(object sender, EventArgs e)
        {

        }

        private void picClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 最近使用文档加载
        /// </summary>
        private void LoadRecentUseDocAll()
        {
            // Fetches the list on the calling thread and moves only the grid update to the UI
            // thread. A null list empties the grid, and an empty list also ends with an empty grid
            // through LoadGridData.
            try
            {
                this.SuspendLayout();
                List<TaskEntity> recentUseDocs = _baseOpreator.GetRecentUseDocAll();
                if (recentUseDocs != null)
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            LoadGridData(recentUseDocs);
                        }));
                    }
                    else
                    {
                        LoadGridData(recentUseDocs);
                    }
                }
                else
                {
                    if (this.InvokeRequired)
                    {
                        this.BeginInvoke(new MethodInvoker(() =>
                        {
                            this.radIsinteractList.Rows.Clear();
                        }));
                    }
                    else
                    {
                        this.radIsinteractList.Rows.Clear();
                    }
                }
                this.ResumeLayout();

            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmIsinteractTranTask_LoadRecentUseDocAll", "本地交互最近使用文档加载数据异常：" + ex.Message);
            }
        }

        private void LoadGridData(List<TaskEntity> recentUseDocs)
        {
            try
            {
                // The grid is rebuilt from scratch on every load, so rows never pile up. Tasks are
                // added with the newest CreateTime first.
                this.radIsinteractList.Rows.Clear();
                foreach (TaskEntity item in recentUseDocs.OrderByDescending(o => o.CreateTime))
                {
                    // The count taken before AddNew is the new row's index: with three rows
                    // present, the new row becomes Rows[3].
                    int rowIndex = this.radIsinteractList.Rows.Count();
                    this.radIsinteractList.Rows.AddNew();
                    // GetImage maps the extension to a number used as the icon's file name; a
                    // result of 7 loads imgPath + "7.png". A missing file throws and ends the
                    // whole load in the catch below.
                    int image = FormHelper.GetImage(false, Path.GetExtension(item.File.FileName), false, false, false, false);
                    this.radIsinteractList.Rows[rowIndex].Cells["fileImage"].Value = Image.FromFile(imgPath + image + ".png");

                    this.radIsinteractList.Rows[rowIndex].Cells["fileName"].Value = item.File.FileName;
                    this.radIsinteractList.Rows[rowIndex].Cells["filePath"].Value = item.File.Path;
                    this.radIsinteractList.Rows[rowIndex].Cells["taskCreatTime"].Value = item.CreateTime;
                    this.radIsinteractList.Rows[rowIndex].Tag = item;
                    // Each row starts with an editable checkbox and no marker, and the branches
                    // below set its final state.
                    this.radIsinteractList.Rows[rowIndex].Cells["fileChecked"].ReadOnly = false;
                    this.radIsinteractList.Rows[rowIndex].Cells["taskCompleteTime"].Tag = null;
                    // Worked case: an UploadSucceed task whose TaskType is Original fails this
                    // test and falls to the last branch, so it shows the waiting text with a
                    // read-only checkbox.
                    if (item.TaskStatus == TaskStatus.UploadSucceed && item.TaskType != TaskMode.Original)
                    {
                        this.radIsinteractList.Rows[rowIndex].Cells["taskCompleteTime"].Value = item.CompleteTime;
                    }
                    else if (item.TaskStatus == TaskStatus.UploadFailed || item.TaskStatus == TaskStatus.UploadError)
                    {
                        this.radIsinteractList.Rows[rowIndex].Cells["taskCompleteTime"].Value = CultureHelper.GetValue("UploadFaild");
                        this.radIsinteractList.Rows[rowIndex].Cells["taskCompleteTime"].Tag = "Failed";
                    }
                    else
                    {
                        // Every remaining status, including waiting and uploading, makes the
                        // checkbox read-only, so the row cannot be ticked for deletion.
                        this.radIsinteractList.Rows[rowIndex].Cells["fileChecked"].ReadOnly = true;
                        if (item.TaskType == TaskMode.Original)
                        {
                            this.radIsinteractList.Rows[rowIndex].Cells["taskCompleteTime"].Value = CultureHelper.GetValue("WattingUpload");
                        }
                        else
                        {
                            this.radIsinteractList.Rows[rowIndex].Cells["taskCompleteTime"].Value = CultureHelper.GetValue("Uploading");
                        }

                    }
                }
            }
            catch (Exception)
            {


            }
        }
    }
}
