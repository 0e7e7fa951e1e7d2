/*
 * Shows the child items of one parent transfer task in a grid and lets the user stop, start,
 * cancel, clear, rename or delete them. When the form is shown, the first load runs on a separate
 * thread while the UI thread keeps pumping messages. That load reads live and history child
 * records from MyCache, merges and dedups them, and puts a clone of each finished or
 * failed-with-message item at the top; destSourceTaskDic maps every clone back to its source. Two
 * timers then keep the view current: one turns updates queued by a static TaskEntity event into
 * new clone rows, the other refreshes the start/stop button and the completed count. Bulk buttons
 * set comType and rerun the same DoWork/RunWorkerCompleted pair through the BackgroundWorker, so
 * each bulk action ends in a full reload.
 */
using ixvatro.component;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.Res.button;
using ixvatro.torvenex.winform.Res.status;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// Each instance is tied to one parent task id and one TaskMode, both fixed in the constructor;
    /// loading, bulk actions and the filtering of incoming task updates all use that id.
    /// </summary>
    public class FrmTranTaskChild : RadSkinMain
    {
        /// <summary>
        /// Raised with (1, false) after a single item has been restarted from its grid icon.
        /// </summary>
        public static event PelrafenDelegate.NotifyTransmissionTaskCompleteHandler TransmissionTaskCompleteEvent;
        /// <summary>
        /// Raised with the cloud file info of a row when its open-cloud-folder icon is clicked,
        /// with the row's ShareId copied onto that info first.
        /// </summary>
        public static event PelrafenDelegate.NotifySearchFileHandler NotifySearchFileEvent;
        /// <summary>
        /// Raised with true when an instance is constructed and with false once it has closed, so
        /// listeners can tell whether this window is open.
        /// </summary>
        public static event PelrafenDelegate.NotifyTaskChildShowHandler NotifyTaskChildShowEvent;

        /// <summary>
        /// 传入父级任务Id
        /// </summary>
        /// <param name="superiorId"></param>
        public FrmTranTaskChild(long superiorId, TaskMode taskMode)
        {
            // The show notification fires before any control exists; the matching false is sent
            // from FormClosed.
            NotifyTaskChildShowEvent(true);
            InitializeComponent();
            this.Text = CultureHelper.GetValue("TransmissionList");
            _superiorId = superiorId;
            _taskMode = taskMode;
            // Closing stops both timers; Closed then detaches the static task event and sends the
            // hide notification.
            FormClosing += FrmTranTaskChild_FormClosing;
            FormClosed += FrmTranTaskChild_FormClosed;
            pelrafenPanel1.MouseDown += HeaderPanel_Move;
        }

        private void FrmTranTaskChild_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The event is static, so without this removal the closed form would stay referenced
            // by it and keep collecting task updates.
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent -= TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
            NotifyTaskChildShowEvent(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FrmTranTaskChild_FormClosing(object sender, FormClosingEventArgs e)
        {
            // loadTaskCountTime is a System.Timers.Timer whose callback marshals onto the grid;
            // stopping it here prevents new callbacks, though one already running can still
            // finish.
            listenerUploadTaskUpdatedTimer.Stop();
            loadTaskCountTime.Stop();
        }

        private void FrmTranTaskChild_NotifyRestartNoPauseTaskEventHandler()
        {
            try
            {
                // Only raises a flag, so the handler itself touches no control; the next UI-thread
                // tick past the 5-second mark acts on it.
                isRestartNoPauseTask = true;
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FrmTranTaskChild_NotifyRestartNoPauseTaskEventHandler", ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Load only prepares the form; data loading starts in the Shown handler, once the window
        /// is visible.
        /// </summary>
        private void FrmTranTaskChild_Load(object sender, EventArgs e)
        {
            LoadLogo();
            LoadControlsText();
            // IntWork has to run before Shown, because the Shown path starts the timers whose
            // handlers are attached here.
            IntWork();
        }

        /// <summary>
        /// Wires the worker, both timers and the static update event without starting anything;
        /// RunWorkerCompleted starts the timers after the first load, so no refresh runs before
        /// bindTaskList exists.
        /// </summary>
        private void IntWork()
        {
            //后台线程调用服务器服务
            _worke = new BackgroundWorker();
            _worke.DoWork += new DoWorkEventHandler(_worke_DoWork);
            _worke.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_worke_RunWorkerCompleted);

            // A WinForms timer: Tick runs on the UI thread, so its handler can edit bindTaskList
            // without Invoke.
            this.listenerUploadTaskUpdatedTimer.Tick += ListenerUploadTaskUpdatedTimer_Tick;
            this.listenerUploadTaskUpdatedTimer.Interval = 2000;

            // A System.Timers.Timer raises Elapsed on a thread-pool thread, which is why its
            // handler marshals to the grid before touching any control.
            this.loadTaskCountTime.Elapsed += LoadTaskCountTime_Elapsed;
            this.loadTaskCountTime.Interval = 1000;
            this.loadTaskCountTime.AutoReset = true;

            // From here on, updates from the upload side are only queued in tempUploadTaskList;
            // the 2-second tick turns them into rows.
            TaskEntity.NotifyUpdatedUploadTaskTranQueenEvent += TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent;
        }

        /// <summary>
        /// Fires every 2 seconds but only does work once watchUpload shows at least 5000 ms. The
        /// update branch restarts the stopwatch, so grid insertions happen at most about once per 5
        /// seconds. The timer is stopped while the handler runs and started again at the end, even
        /// after an exception, so a slow pass cannot overlap the next tick.
        /// </summary>
        private void ListenerUploadTaskUpdatedTimer_Tick(object sender, EventArgs e)
        {
            listenerUploadTaskUpdatedTimer.Stop();
            try
            {
                if (watchUpload.ElapsedMilliseconds >= 5000)
                {
                    // After a restart notification, success clones are dropped instead of new rows
                    // being added. The stopwatch is not restarted in this branch, so the next tick
                    // 2 seconds later goes straight on to UpdateGridInfo.
                    if (isRestartNoPauseTask)
                    {
                        // List-change notifications are suspended while matches are removed one at
                        // a time; a single ResetBindings at the end refreshes the grid once
                        // instead of once per removed row.
                        this.bindTaskList.RaiseListChangedEvents = false;
                        TaskEntity restartNoTask = bindTaskList.FirstOrDefault(p => p.IsCloneObj && p.TaskStatus == TaskStatus.success);
                        while (restartNoTask != null)
                        {
                            bindTaskList.Remove(restartNoTask);
                            restartNoTask = bindTaskList.FirstOrDefault(p => p.IsCloneObj && p.TaskStatus == TaskStatus.success);
                        }
                        this.bindTaskList.RaiseListChangedEvents = true;
                        bindTaskList.ResetBindings();
                        isRestartNoPauseTask = false;
                    }
                    else
                    {
                        UpdateGridInfo();
                        this.watchUpload.Restart();
                    }
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "ListenerUploadTaskUpdatedTimer_Elapsed", "修改传输列表异常：" + ex.Message);
            }
            listenerUploadTaskUpdatedTimer.Start();
        }

        /// <summary>
        /// Runs on the UI thread, either as the BackgroundWorker's completion or through Invoke
        /// from the Shown path with null arguments; e is never read, so both callers work.
        /// </summary>
        private void _worke_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Rebuilds bindTaskList from the freshly loaded AllTaskList, which replaces any
                // rows the timers had inserted since the last load.
                this.ShowTaskList(AllTaskList);
                this.radWaitingBar1.Visible = false;
                this.radWaitingBar1.StopWaiting();
                // Timers and stopwatch first start here after the initial load; on later reloads,
                // calling Start on an already running timer or stopwatch changes nothing.
                this.listenerUploadTaskUpdatedTimer.Start();
                this.loadTaskCountTime.Start();
                this.watchUpload.Start();
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "_worke_RunWorkerCompleted", "传输列表后台线程加载异常：" + ex.Message);
            }
            finally
            {
                // Paired with the removal at the start of DoWork: no restart notification is
                // handled while a reload runs, and a completed reload leaves a single
                // subscription.
                MyCache.GetTaskChildRecord().NotifyRestartNoPauseTaskEventHandler += FrmTranTaskChild_NotifyRestartNoPauseTaskEventHandler;
            }
        }

        /// <summary>
        /// Runs off the UI thread, on the worker's thread or on the Shown path's own thread.
        /// comType picks a bulk action on the parent and its children, and every case then falls
        /// through to LoadData. comType is still 0 at the Shown load, so no case matches and only
        /// LoadData runs.
        /// </summary>
        private void _worke_DoWork(object sender, DoWorkEventArgs e)
        {
            MyCache.GetTaskChildRecord().NotifyRestartNoPauseTaskEventHandler -= FrmTranTaskChild_NotifyRestartNoPauseTaskEventHandler;

            switch (comType)
            {
                // Cancel all: the child records of this parent are deleted, the parent is
                // completed in the upload task list, then the child store is committed.
                case 1:
                    MyCache.GetTaskChildRecord().DeleteTaskBySuperiorId(_superiorId, false);
                    TaskEntity taskComplete = MyCache.GetUploadTasks().GetTaskByTaskId(_superiorId);
                    if (taskComplete != null)
                    {
                        MyCache.GetUploadTasks().Complete(taskComplete);
                    }
                    MyCache.GetTaskChildRecord().DBCommit(false);
                    break;

                // Start all: the global stop flag is cleared, and the folder stop marker only if
                // it points at this parent; then the children are re-queued through NewTask and
                // the parent is restarted.
                case 2:
                    MyCache.upLoadStop = false;
                    if (MyCache.upLoadStopTaskFolderId == _superiorId)
                    {
                        MyCache.upLoadStopTaskFolderId = 0;
                    }
                    MyCache.GetTaskChildRecord().NewTask(_taskMode, _superiorId);
                    TaskEntity taskRestart = MyCache.GetUploadTasks().GetTaskByTaskId(_superiorId);
                    if (taskRestart != null)
                    {
                        MyCache.GetUploadTasks().RestartTask(taskRestart.TaskType, taskRestart);
                    }
                    break;

                // Stop all: the folder stop marker is set to this parent first, then the parent
                // and its children are stopped; this case makes no DBCommit call.
                case 3:
                    MyCache.upLoadStopTaskFolderId = _superiorId;
                    TaskEntity tasksprp = MyCache.GetUploadTasks().GetTaskByTaskId(_superiorId);
                    if (tasksprp != null)
                    {
                        MyCache.GetUploadTasks().Stop(tasksprp.TaskType, tasksprp);
                    }
                    MyCache.GetTaskChildRecord().Stop(_taskMode, _superiorId);
                    break;

                // Clear completed: only the history child records of this parent are deleted; live
                // tasks stay.
                case 4:
                    MyCache.GetTaskChildRecord().DeleteAllHisTaskBySuperiorId(_superiorId);
                    MyCache.GetTaskChildRecord().DBCommit(false);
                    break;
            }
            LoadData();
        }

        /// <summary>
        /// Runs on a thread-pool thread once a second. The timer is stopped during the call so slow
        /// UI work cannot stack callbacks, and it is started again afterwards even after an error.
        /// </summary>
        private void LoadTaskCountTime_Elapsed(object sender, ElapsedEventArgs e)
        {
            loadTaskCountTime.Stop();
            try
            {
                if (!this.radGridView1.InvokeRequired)
                {
                    AllTaskCompleteStatus();
                }
                else
                {
                    // Invoke blocks this pool thread until AllTaskCompleteStatus has run on the UI
                    // thread.
                    this.radGridView1.Invoke(
                    new System.Windows.Forms.MethodInvoker(
                     () =>
                     {
                         AllTaskCompleteStatus();
                     })
                    );
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "LoadTaskCountTime_Elapsed", "加载传输列表队列数异常：" + ex.Message);
            }
            loadTaskCountTime.Start();
        }

        /// <summary>
        /// Fills AllTaskList for this parent. Any exception is logged, and AllTaskList keeps
        /// whatever state it had reached; RunWorkerCompleted then shows that.
        /// </summary>
        private void LoadData()
        {
            try
            {
                AllTaskList = MyCache.GetTaskChildRecord().GetAllTaskChildBySuperiorId(_superiorId);
                // Children in all_complete are passed to Complete first, and the list is read
                // again afterwards so it reflects whatever Complete changed in the store.
                if (AllTaskList.Exists(p => p.TaskStatus == TaskStatus.all_complete))
                {
                    foreach (var task in AllTaskList.Where(p => p.TaskStatus == TaskStatus.all_complete))
                    {
                        MyCache.GetTaskChildRecord().Complete(task);
                    }
                }
                AllTaskList = MyCache.GetTaskChildRecord().GetAllTaskChildBySuperiorId(_superiorId);
                var hisTaskList = MyCache.GetTaskChildRecord().GetAllHisTaskChildBySuperiorId(_superiorId);
                // History children are appended after the live ones; Distinct with
                // TaskEntityComparer then keeps the first of any equal pair, so a live entry wins
                // over its history twin.
                AllTaskList.AddRange(hisTaskList);
                AllTaskList = AllTaskList.Distinct(new TaskEntityComparer()).ToList();

                if (AllTaskList != null && AllTaskList.Count > 0)
                {
                    // The Exists test only gates the cloning; FindAll below narrows success
                    // further by leaving out items whose Qmd5Conflict is "CONFLICT".
                    if (AllTaskList.Exists(p => !p.IsFolder && (p.TaskStatus == TaskStatus.success||(p.TaskStatus==TaskStatus.stop && !string.IsNullOrEmpty(p.ComErr)))))
                    {
                        var errList = new List<TaskEntity>();
                        // Each match gets a clone registered in destSourceTaskDic; grid actions
                        // act on these clones and reach the real task through that map.
                        foreach (var task in AllTaskList.FindAll(p => !p.IsFolder &&( (p.TaskStatus == TaskStatus.success && p.Qmd5Conflict!="CONFLICT") || (p.TaskStatus == TaskStatus.stop && !string.IsNullOrEmpty(p.ComErr)))))
                        {
                            TaskEntity cloneTask = getDeepCloneTask(task);
                            errList.Add(cloneTask);
                        }
                        // The clones go in as one block at index 0, so they sit above all original
                        // rows in their original order. Example: originals [A succeeded, B
                        // running, C stopped with error] become [A', C', A, B, C].
                        AllTaskList.InsertRange(0, errList);
                    }
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "LoadData", "修改传输列表异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Sets the theme colour, a fixed 620x509 size and localized captions; the start/stop
        /// caption set here is only the initial one, because AllTaskCompleteStatus rewrites it on
        /// every refresh.
        /// </summary>
        private void LoadControlsText()
        {
            this.BackColor = MyCache.SystemThemeColor;
            this.Size = new Size(620, 509);
            laTitle.ForeColor = Color.White;
            laTitle.AutoSize = false;
            laTitle.Width = 150;
            laTitle.Font = MyCache.font14B;
            laTitle.Location = new Point(10, 6);
            laTitle.Text = CultureHelper.GetValue("TranList");

            this.btnClaerComplete.Text = CultureHelper.GetValue("ClearCompleteList");
            this.btnAllStartOrAllStop.Text = CultureHelper.GetValue("AllStop");
            this.btnAllCancel.Text = CultureHelper.GetValue("AllCancel");

            // A transparent hover colour keeps the flat buttons from being highlighted on mouse
            // over.
            this.btnClaerComplete.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnAllStartOrAllStop.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnAllCancel.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }



        /// <summary>
        /// Called through the static TaskEntity event, possibly from other threads. It only records
        /// non-folder updates for this parent, under lockObj, and the 2-second tick turns them into
        /// rows. Entries are only ever appended, and UpdatedRow walks past them with the num
        /// cursor.
        /// </summary>
        private void TaskEntity_NotifyUpdatedUploadTaskTranQueenEvent(TaskEntity task)
        {
            lock (this.lockObj)
            {
                try
                {
                    if (task.TaskSuperiorId == this._superiorId && !task.IsFolder)
                    {
                        this.tempUploadTaskList.Add(task);
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        private void ListenerUploadTaskUpdatedTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.listenerUploadTaskUpdatedTimer.Stop();
            try
            {
                if (watchUpload.ElapsedMilliseconds >= 5000)
                {
                    UpdateGridInfo();
                    this.watchUpload.Restart();
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "ListenerUploadTaskUpdatedTimer_Elapsed", "修改传输列表异常：" + ex.Message);
            }
            this.listenerUploadTaskUpdatedTimer.Start();
        }

        /// <summary>
        /// While the grid has no rows the queue is not consumed at all, and num stays where it is
        /// until a row exists.
        /// </summary>
        private void UpdateGridInfo()
        {
            try
            {
                if (bindTaskList != null && bindTaskList.Count > 0)
                {
                    UpdatedRow(null);
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Consumes at most 25 queued updates per call, starting at the num cursor, so a large
        /// backlog is spread over several ticks. Example: with 60 queued entries and num at 0,
        /// three calls handle entries 0–24, 25–49 and 50–59.
        /// </summary>
        private void UpdatedRow(object state)
        {
            try
            {
                if (tempUploadTaskList != null && tempUploadTaskList.Count > 0)
                {
                    int counts = 0;
                    var tempTaskList = new List<TaskEntity>();
                    for (int i = num; i < tempUploadTaskList.Count; i++)
                    {
                        if (!tempUploadTaskList[i].IsFolder)
                        {
                            // Same filter as LoadData: succeeded without a "CONFLICT"
                            // Qmd5Conflict, or stopped with an error message.
                            if ((tempUploadTaskList[i].TaskStatus == TaskStatus.success && tempUploadTaskList[i].Qmd5Conflict!="CONFLICT") || (tempUploadTaskList[i].TaskStatus == TaskStatus.stop && !string.IsNullOrEmpty(tempUploadTaskList[i].ComErr)))
                            {
                                // A FileId already shown as a clone, or already cloned earlier in
                                // this batch, is skipped, so repeated updates for one file add a
                                // single row. Folders and skipped entries still count toward the
                                // 25 and advance the cursor.
                                if (bindTaskList.FirstOrDefault(p => p.IsCloneObj && p.FileId == tempUploadTaskList[i].FileId) == null && !tempTaskList.Exists(p => p.FileId == tempUploadTaskList[i].FileId))
                                {
                                    var task = getDeepCloneTask(tempUploadTaskList[i]);
                                    tempTaskList.Add(task);
                                }
                            }
                        }
                        counts++;
                        num++;
                        if (counts >= 25)
                        {
                            break;
                        }
                    }
                    if (tempTaskList.Count > 0)
                    {
                        if (this.radGridView1.InvokeRequired)
                        {
                            this.Invoke(new MethodInvoker(() =>
                            {
                                this.bindTaskList.RaiseListChangedEvents = false;
                                foreach (var task in tempTaskList)
                                {
                                    // Inserting each item at index 0 reverses the batch, so the
                                    // last processed entry ends up on top.
                                    bindTaskList.Insert(0, task);
                                }
                                this.bindTaskList.RaiseListChangedEvents = true;
                                this.bindTaskList.ResetBindings();
                            }));
                        }
                        else
                        {
                            this.bindTaskList.RaiseListChangedEvents = false;
                            foreach (var task in tempTaskList)
                            {
                                bindTaskList.Insert(0, task);
                            }
                            this.bindTaskList.RaiseListChangedEvents = true;
                            this.bindTaskList.ResetBindings();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Works from the non-folder rows whose TaskId is not a key of destSourceTaskDic. queen
        /// holds those that are neither all_complete nor error. If queen is empty the Tag becomes
        /// "2", the greyed-out state; if every queued row is stopped it becomes "1", otherwise "0".
        /// SetBtnStartOrStop then flips that Tag.
        /// </summary>
        private void AllTaskCompleteStatus()
        {
            try
            {
                List<TaskEntity> queen = bindTaskList.Where(o => o.TaskStatus != TaskStatus.all_complete && o.TaskStatus != TaskStatus.error && !o.IsFolder && !destSourceTaskDic.ContainsKey(o.TaskId)).ToList();
                List<TaskEntity> allTask = bindTaskList.Where(o => !o.IsFolder && !destSourceTaskDic.ContainsKey(o.TaskId)).ToList(); ;
                if (queen != null && queen.Count() > 0)
                {
                    btnAllStartOrAllStop.Enabled = true;
                    // Example: 3 queued rows, all stopped, give Tag "1"; SetBtnStartOrStop turns
                    // it into Tag "0" with the text AllStart, so the next click starts them.
                    if (queen.Where(o => o.TaskStatus == TaskStatus.stop).Count() == queen.Count())
                    {
                        this.btnAllStartOrAllStop.Tag = "1";
                        SetBtnStartOrStop(btnAllStartOrAllStop, false);
                    }
                    else
                    {
                        this.btnAllStartOrAllStop.Tag = "0";
                        SetBtnStartOrStop(btnAllStartOrAllStop, false);
                    }
                }
                else
                {
                    this.btnAllStartOrAllStop.Tag = "2";
                    SetBtnStartOrStop(btnAllStartOrAllStop, false);
                }
                // Completed counts the rows outside the queue, error rows included: 10 rows with 3
                // queued show "Completed:7/10".
                int success = 0;
                if (allTask.Count > 0)
                {
                    success = allTask.Count - queen.Count();
                }

                this.lblUploadCpTitle.Text = CultureHelper.GetValue("Completed") + ":" + success + "/" + allTask.Count;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Sets the grid's data source to a new BindingList that wraps the given list, so the grid
        /// rows and that list share the same TaskEntity objects; null gives an empty list.
        /// </summary>
        private void ShowTaskList(List<TaskEntity> taskList)
        {
            try
            {
                LogHelper.WriterLog(LogHelper.LogType.Info, "FrmTranTaskChild_ShowTaskList", "加载队列列表开始.....");
                this.bindTaskList = new BindingList<TaskEntity>();
                if (taskList != null)
                {
                    this.bindTaskList = new BindingList<TaskEntity>(taskList);
                }
                this.radGridView1.BeginUpdate();
                radGridView1.AllowAddNewRow = false;
                this.radGridView1.TableElement.RowHeight = 48;
                this.radGridView1.ReadOnly = true;
                this.radGridView1.MasterTemplate.AutoSizeColumnsMode = GridViewAutoSizeColumnsMode.Fill;
                this.radGridView1.DataSource = bindTaskList;
                // The self-reference nests rows whose LocaParentFolderId equals another row's
                // TaskId. It is added only once, because this method runs on every reload.
                if (this.radGridView1.Relations.Count == 0)
                {
                    this.radGridView1.Relations.AddSelfReference(this.radGridView1.MasterTemplate, "TaskId", "LocaParentFolderId");
                }
                // Columns are generated from the TaskEntity properties by binding; only the five
                // named below stay visible, and every other property column is hidden.
                foreach (GridViewDataColumn column in this.radGridView1.Columns)
                {
                    column.AllowResize = false;
                    column.AllowReorder = false;
                    switch (column.Name)
                    {
                        case "FileName":
                            column.HeaderText = "      文件名";
                            column.HeaderTextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                            column.Width = 370;
                            break;

                        case "FileSize":
                            column.HeaderText = "大小";
                            column.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                            column.Width = 118;
                            break;

                        // The three Opreation columns hold action icons; CellFormatting puts the
                        // click code into each cell's Value.
                        case "Opreation1":
                            column.HeaderText = "操作";
                            column.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                            column.Width = 35;
                            break;

                        case "Opreation2":
                        case "Opreation3":
                            column.HeaderText = " ";
                            column.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                            column.Width = 35;
                            break;

                        case "LocaParentFolderId":
                            column.HeaderText = " ";
                            column.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                            column.Width = 25;
                            break;

                        default:
                            column.IsVisible = false;
                            break;
                    }
                }
                this.radGridView1.EndUpdate();
                Font myfont = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
                this.radGridView1.Font = myfont;

                this.radGridView1.ForeColor = Color.FromArgb(102, 102, 102);
                // Refreshes the button and the count right away instead of waiting up to a second
                // for loadTaskCountTime.
                AllTaskCompleteStatus();
                LogHelper.WriterLog(LogHelper.LogType.Info, "FrmTranTaskChild_ShowTaskList", "加载队列列表结束.....");
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmTranTaskChild_ShowTaskList", "加载队列列表异常...." + ex.Message);
            }
        }

        private void btnAllCancel_Click(object sender, EventArgs e)
        {
            try
            {
                Button bt = (Button)sender;
                // Only acts when the Tag is not "2"; SetBtnStartOrStop sets this button's Tag to
                // "2" once no queued rows remain.
                if (bt.Tag != null && !bt.Tag.ToString().Equals("2"))
                {
                    this.comType = 1;
                    this.radWaitingBar1.Visible = true;
                    this.radWaitingBar1.StartWaiting();
                    // RunWorkerAsync throws InvalidOperationException while the worker is still
                    // busy; the catch below logs that.
                    this._worke.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FrmTranTaskChild_btnAllCancel_Click", "子目录全部取消异常：" + ex.Message);
            }
        }

        private void btnAllStartOrAllStop_Click(object sender, EventArgs e)
        {
            try
            {
                Button bt = (Button)sender;
                if (bt.Tag != null && !bt.Tag.ToString().Equals("2"))
                {
                    // With isClick true, the current Tag picks comType 2 (start) or 3 (stop), and
                    // the Tag is flipped before the worker runs.
                    SetBtnStartOrStop(bt, true);
                    this.radWaitingBar1.Visible = true;
                    this.radWaitingBar1.StartWaiting();
                    this._worke.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FrmTranTaskChild_btnAllStartOrAllStop_Click", "子目录全部暂停开启异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Tag holds the action the next click performs: "0" start, "1" stop, "2" nothing. The Tag
        /// is flipped even when isClick is false, which is why AllTaskCompleteStatus stores the
        /// opposite of the state it wants shown.
        /// </summary>
        private void SetBtnStartOrStop(Button bt, bool isClick)
        {
            bt.ForeColor = Color.FromArgb(102, 102, 102);
            switch (bt.Tag.ToString())
            {
                case "0":
                    if (isClick)
                    {
                        comType = 2;
                    }
                    bt.Tag = "1";
                    bt.Text = CultureHelper.GetValue("AllStop");
                    break;
                case "1":
                    bt.Tag = "0";
                    if (isClick)
                    {
                        comType = 3;
                    }
                    bt.Text = CultureHelper.GetValue("AllStart");
                    break;

                // "2" also greys the cancel button and sets its Tag to "2", so its click handler
                // ignores clicks; Enabled is not changed here.
                case "2":
                    bt.Tag = "2";
                    bt.Text = CultureHelper.GetValue("AllStart");
                    bt.ForeColor = Color.FromArgb(210, 210, 210);
                    btnAllCancel.ForeColor = Color.FromArgb(210, 210, 210);
                    btnAllCancel.Tag = "2";
                    break;
            }
        }

        private void picClosed_Click(object sender, EventArgs e)
        {
            // IsStopWaiting is set before Close so that a running AsyncExcuteWithWaitingBar loop
            // stops waiting.
            IsStopWaiting = true;
            this.Close();
        }

        /// <summary>
        /// Styles one data cell per call and returns at once when the row is not among the visual
        /// rows, so off-screen rows get no work. Most branches set or clear Image and Text
        /// explicitly, because a cell element can carry values from an earlier formatting pass.
        /// </summary>
        private void radGridView1_CellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {
                GridDataCellElement currentCell = (GridDataCellElement)e.CellElement;
                GridViewDataRowInfo currenRow = (GridViewDataRowInfo)currentCell.RowInfo;
                TaskEntity task = (TaskEntity)currenRow.DataBoundItem;
                if (radGridView1.TableElement.VisualRows.FirstOrDefault(o => o.Data.DataBoundItem as TaskEntity == task) == null)
                {
                    return;
                }

                if (currentCell != null)
                {
                    switch (currentCell.ColumnInfo.Name)
                    {
                        case "FileName":
                            currentCell.ImageAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                            int imgId = FormHelper.GetImage(task.IsFolder, Path.GetExtension(task.FileName), false, false, false, false);
                            currentCell.Image = BaseOpreator.GetFileTypeIcon(imgId);
                            currentCell.Image.Tag = task.TaskId;
                            currentCell.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
                            currentCell.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
                            // Only original rows carry the error as a tooltip; clones show it
                            // through the label that UpdatedFileNameCell draws instead.
                            if (!task.IsCloneObj)
                            {
                                currentCell.ToolTipText = task.ComErr;
                            }
                            else
                            {
                                currentCell.ToolTipText = string.Empty;
                            }
                            UpdatedFileNameCell(currentCell, task);
                            break;

                        case "FileSize":
                            currentCell.Text = string.Empty;
                            if (task.IsFolder)
                            {
                                break;
                            }
                            // Clones show progress as done/total, with Progress used as a
                            // percentage of FileSize; a zero done part or a zero size prints as
                            // 0KB without calling FileSize.Format.
                            if (task.IsCloneObj)
                            {
                                decimal comSize = new decimal();
                                if (task.Progress > 0)
                                {
                                    comSize = task.FileSize * (task.Progress / 100);
                                }
                                currentCell.Text = (comSize == 0 ? "0KB" : FileSize.Format(Convert.ToInt64(comSize))) + "/" + (task.FileSize == 0 ? "0KB" : FileSize.Format(task.FileSize));
                            }
                            else
                            {
                                currentCell.Text = FileSize.Format(task.FileSize);
                            }
                            break;

                        case "Opreation1":
                            // Only root-level clones (LocaParentFolderId 0) that succeeded or
                            // stopped with an error get an icon; the cell Value is the click code
                            // that CellClick passes to TaskStopOrStart.
                            if (task.IsCloneObj && task.LocaParentFolderId == 0)
                            {
                                if (task.TaskStatus == TaskStatus.success || (task.TaskStatus == TaskStatus.stop && !string.IsNullOrEmpty(task.ComErr)))
                                {
                                    // errorSameFile items get ignore-name here and rename in
                                    // Opreation2; all other items get open-local-folder.
                                    if (task.ErrStatusCode != "errorSameFile")
                                    {
                                        currentCell.Image = transmissionRes.FilelocaSavePath;
                                        currentCell.Value = "openFilelocaSavePath";
                                        currentCell.Text = string.Empty;
                                        currentCell.ToolTipText = CultureHelper.GetValue("OpenLocalFolder");
                                    }
                                    else
                                    {
                                        currentCell.Image = normal.ignorename;
                                        currentCell.Value = "ignorename";
                                        currentCell.Text = string.Empty;
                                        currentCell.ToolTipText = CultureHelper.GetValue("Repaire"); ;
                                    }
                                }
                                else
                                {
                                    currentCell.Image = null;
                                }
                            }
                            else
                            {
                                currentCell.Image = null;
                            }
                            currentCell.Text = string.Empty;
                            break;

                        case "Opreation2":
                            if (task.IsCloneObj && task.LocaParentFolderId == 0)
                            {
                                if (task.TaskStatus == TaskStatus.success || (task.TaskStatus == TaskStatus.stop && !string.IsNullOrEmpty(task.ComErr)))
                                {
                                    if (!task.IsFolder)
                                    {
                                        if (task.ErrStatusCode != "errorSameFile")
                                        {
                                            if (task.TaskStatus != TaskStatus.all_complete)
                                            {
                                                // Success with no error message offers stop;
                                                // anything else that reaches this point, such as a
                                                // stop with an error, offers start.
                                                if (task.TaskStatus == TaskStatus.all_wait || task.TaskStatus == TaskStatus.wait || (task.TaskStatus == TaskStatus.success && string.IsNullOrEmpty(task.ComErr)))
                                                {
                                                    currentCell.Image = transmissionRes.stop;
                                                    currentCell.Value = "stop";
                                                    currentCell.ToolTipText = CultureHelper.GetValue("StopEx");
                                                }
                                                else
                                                {
                                                    currentCell.Image = transmissionRes.run;
                                                    currentCell.Value = "start";
                                                    currentCell.ToolTipText = CultureHelper.GetValue("StartEx");
                                                }
                                            }
                                            else
                                            {
                                                currentCell.Image = transmissionRes.FileIxvatroPath;
                                                currentCell.Value = "openFileIxvatroPath";
                                                currentCell.ToolTipText = CultureHelper.GetValue("OpenCloudFolder");
                                            }
                                        }
                                        else
                                        {
                                            currentCell.Image = normal.rename;
                                            currentCell.Value = "rename";
                                            currentCell.ToolTipText = CultureHelper.GetValue("Rename");
                                        }
                                    }
                                    else
                                    {
                                        // Folders get open-cloud-folder unless they are stopped,
                                        // in which case the cell is cleared.
                                        if (task.TaskStatus != TaskStatus.stop)
                                        {
                                            currentCell.Image = transmissionRes.FileIxvatroPath;
                                            currentCell.Value = "openFileIxvatroPath";
                                            currentCell.ToolTipText = CultureHelper.GetValue("OpenCloudFolder");
                                        }
                                        else
                                        {
                                            currentCell.Image = null;
                                            currentCell.Value = string.Empty;
                                            currentCell.ToolTipText = string.Empty;
                                        }
                                    }
                                    if (currentCell.Image != null)
                                    {
                                        currentCell.Image.Tag = currentCell.Text;
                                    }
                                }
                                else
                                {
                                    currentCell.Image = null;
                                }
                            }
                            else
                            {
                                currentCell.Image = null;
                            }
                            currentCell.Text = string.Empty;
                            break;

                        case "Opreation3":
                            if (task.IsCloneObj && task.LocaParentFolderId == 0)
                            {
                                if (task.TaskStatus == TaskStatus.success || (task.TaskStatus == TaskStatus.stop && !string.IsNullOrEmpty(task.ComErr)))
                                {
                                    if (!task.IsFolder)
                                    {
                                        // An image already on the cell is kept; only a missing one
                                        // is replaced by the delete icon.
                                        if (currentCell.Image == null)
                                        {
                                            currentCell.Image = transmissionRes.del;
                                        }
                                        currentCell.Image.Tag = currentCell.Text;
                                        currentCell.Value = "del";
                                        currentCell.ToolTipText = CultureHelper.GetValue("Delete");
                                    }
                                    else
                                    {
                                        currentCell.Image = null;
                                        currentCell.Value = string.Empty;
                                    }
                                }
                                else
                                {
                                    currentCell.Image = null;
                                }
                            }
                            else
                            {
                                currentCell.Image = null;
                            }
                            currentCell.Text = string.Empty;
                            break;

                        case "LocaParentFolderId":
                            currentCell.Text = "";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FrmTranTaskChild_radGridView1_CellFormatting", "子目录加载界面异常：" + ex.Message);
            }
        }

        private void btnClaerComplete_Click(object sender, EventArgs e)
        {
            try
            {
                this.comType = 4;
                this.radWaitingBar1.Visible = true;
                this.radWaitingBar1.StartWaiting();
                this._worke.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FrmTranTaskChild_btnClaerComplete_Click", "子目录清空已完成队列异常：" + ex.Message);
            }
        }

        private void radGridView1_CellClick(object sender, GridViewCellEventArgs e)
        {
            try
            {
                // RowIndex -1 is the header row; clicks there, and clicks on cells without a
                // Value, are ignored.
                if (e.RowIndex > -1)
                {
                    var task = (TaskEntity)e.Row.DataBoundItem;
                    string colTag = e.Column.Name;

                    if (colTag == "Opreation1" || colTag == "Opreation2" || colTag == "Opreation3")
                    {
                        if (e.Value != null)
                        {
                            TaskStopOrStart(e.Value.ToString(), task);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "FrmTranTaskChild_radGridView1_CellClick", "子目录列点击事件异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Folders are opened directly; files open Explorer with /select so the file is highlighted
        /// in its folder. A missing path is only logged.
        /// </summary>
        private void OpLocaFile(string path, bool isFolder)
        {
            if (isFolder)
            {
                if (Directory.Exists(path))
                {
                    Explorer.OpenFolder(path);
                }
                else
                {
                    LogHelper.WriterLog(LogHelper.LogType.Error, "TaskGrid_radTaskGrid_CellClick_OpenFolder", "列打开目录失败，目录不存在");
                }
            }
            else
            {
                if (File.Exists(path))
                {
                    string arg = "/select,\"" + path + "\"";
                    Process.Start("Explorer.exe", arg);
                }
                else
                {
                    LogHelper.WriterLog(LogHelper.LogType.Error, "TaskGrid_radTaskGrid_CellClick_OpenFile", "列打开文件失败，文件不存在");
                }
            }
        }

        /// <summary>
        /// Handles one grid action code on a clone row. Most codes remove the clone from the grid,
        /// then use destSourceTaskDic to switch to the source task and change that instead.
        /// checkStatus stays true only for start, rename and ignorename, which also re-queue a
        /// stopped parent; the child store is committed after every code.
        /// </summary>
        private void TaskStopOrStart(string clickCode, TaskEntity task)
        {
            bool checkStatus = true;
            switch (clickCode)
            {
                case "del":
                    bindTaskList.Remove(task);
                    // The dictionary indexer throws KeyNotFoundException for a row that is not a
                    // registered clone; the Opreation cells only carry codes on clone rows.
                    task = destSourceTaskDic[task.TaskId];
                    // An unfinished source is marked error, upLoadStopTaskId is set to it, it is
                    // deleted from the live store and the parent goes back to all_wait; a finished
                    // source is removed from history instead.
                    if (task.TaskStatus != TaskStatus.all_complete)
                    {
                        task.TaskStatus = TaskStatus.error;
                        MyCache.upLoadStopTaskId = task.TaskId;
                        long superiorId = task.TaskSuperiorId;
                        MyCache.GetTaskChildRecord().DeleteTask(task);
                        MyCache.GetUploadTasks().GetTaskByTaskId(superiorId).TaskStatus = TaskStatus.all_wait;
                    }
                    else
                    {
                        MyCache.GetTaskChildRecord().DeleteHisTask(task);
                    }
                    // This second Remove takes the source's own row out of the grid as well, if
                    // the grid holds it.
                    bindTaskList.Remove(task);
                    checkStatus = false;
                    break;

                case "stop":
                    // Stop works on the clone object as passed in, and the grid row stays in
                    // place.
                    MyCache.upLoadStopTaskId = task.TaskId;
                    MyCache.GetTaskChildRecord().Stop(task);
                    checkStatus = false;
                    break;

                case "start":
                    bindTaskList.Remove(task);
                    task = destSourceTaskDic[task.TaskId];
                    if (MyCache.upLoadStopTaskId == task.TaskId)
                    {
                        MyCache.upLoadStopTaskId = 0;
                    }
                    if (MyCache.upLoadStopTaskFolderId == task.TaskSuperiorId)
                    {
                        MyCache.upLoadStopTaskFolderId = 0;
                    }
                    // The source is re-queued, its parent set to all_wait and the global stop flag
                    // cleared, then TransmissionTaskCompleteEvent is raised.
                    MyCache.GetTaskChildRecord().NewTask(task);
                    MyCache.GetUploadTasks().GetTaskByTaskId(_superiorId).TaskStatus = TaskStatus.all_wait;
                    MyCache.upLoadStop = false;
                    TransmissionTaskCompleteEvent(1, false);
                    break;

                case "openFilelocaSavePath":
                    var locaPath = Path.Combine(task.LocalPath, task.FileName);
                    OpLocaFile(locaPath, task.IsFolder);
                    checkStatus = false;
                    break;

                case "openFileIxvatroPath":
                    var file = _opreatorDoc.GetFileInfo(task.FileId, task.FileType, task.ShareId);
                    file.shareId = task.ShareId;
                    NotifySearchFileEvent(file);
                    checkStatus = false;
                    break;

                case "rename":
                    // The dialog is given the name without its last extension. Example:
                    // "report.final.pdf" is offered as "report.final", and entering "summary"
                    // renames the source to "summary.pdf".
                    FrmReFileName frmReFileName = new FrmReFileName(task.FileName.LastIndexOf(".") < 0 ? task.FileName : task.FileName.Substring(0, task.FileName.LastIndexOf(".")));
                    frmReFileName.ShowDialog();
                    // ReName is a static on FrmReFileName, read after the modal dialog closes;
                    // when it is empty the task is left unchanged.
                    if (string.IsNullOrEmpty(FrmReFileName.ReName))
                    {
                        break;
                    }
                    bindTaskList.Remove(task);
                    task = destSourceTaskDic[task.TaskId];
                    task.FileName = FrmReFileName.ReName + (task.FileName.LastIndexOf(".") < 0 ? string.Empty : task.FileName.Substring(task.FileName.LastIndexOf(".")));
                    // Rename also turns IgnoreSame off, returns the task to wait and clears its
                    // error code.
                    task.IgnoreSame = false;
                    task.TaskStatus = TaskStatus.wait;
                    task.ErrStatusCode = "";
                    break;

                case "ignorename":
                    bindTaskList.Remove(task);
                    task = destSourceTaskDic[task.TaskId];
                    // Ignore-name keeps the name, sets IgnoreSame and returns the task to wait
                    // with its error code cleared.
                    task.IgnoreSame = true;
                    task.TaskStatus = TaskStatus.wait;
                    task.ErrStatusCode = "";
                    break;
            }
            if (checkStatus)
            {
                // A stopped parent is moved back to all_wait and the upload task list is
                // committed, so the item just re-queued is not held up by a stopped parent.
                var topTask = MyCache.GetUploadTasks().GetTaskByTaskId(task.TaskSuperiorId);
                if (topTask != null && topTask.TaskStatus == TaskStatus.stop)
                {
                    topTask.TaskStatus = TaskStatus.all_wait;
                    MyCache.GetUploadTasks().Commit(false);
                }
            }
            MyCache.GetTaskChildRecord().DBCommit(false);
        }

        /// <summary>
        /// Runs for every visual cell: data rows get borders only, no fill and a raised ZIndex,
        /// with the local DrawBorder value reset before it is set again.
        /// </summary>
        private void radGridView1_ViewCellFormatting(object sender, CellFormattingEventArgs e)
        {
            try
            {
                if (e.Row is GridViewDataRowInfo)
                {
                    e.CellElement.ResetValue(LightVisualElement.DrawBorderProperty, ValueResetFlags.Local);
                    GridDataCellElement element = e.CellElement as GridDataCellElement;
                    element.DrawFill = false;
                    element.DrawBorder = true;
                    element.BorderBoxStyle = Telerik.WinControls.BorderBoxStyle.FourBorders;
                    element.BorderDrawMode = BorderDrawModes.HorizontalOverVertical;
                    element.ZIndex = 2;
                }
            }
            catch (Exception ex)
            {
                ixvatro.component.LogHelper.WriterLog(ixvatro.component.LogHelper.LogType.Error, "TaskGrid_radTaskGrid_ViewCellFormatting", "加载队列列表列失败：" + ex.Message);
            }
        }

        private void picClosed_MouseLeave(object sender, EventArgs e)
        {
            this.picClosed.BackColor = MyCache.SystemThemeColor;
        }

        private void picClosed_MouseHover(object sender, EventArgs e)
        {
            this.picClosed.BackColor = Color.Red;
        }

        /// <summary>
        /// Builds a detached copy of the source's display fields, flags it IsCloneObj and sets
        /// LocaParentFolderId to 0 so it sits at the root level. The source is stored under the
        /// copy's TaskId so that actions can reach it. Status and Progress are copied once, so a
        /// clone shows the state at cloning time.
        /// </summary>
        private TaskEntity getDeepCloneTask(TaskEntity taskSource)
        {
            try
            {
                var tempTask = new TaskEntity();
                tempTask.FileId = taskSource.FileId;
                tempTask.FileName = taskSource.FileName;
                tempTask.TaskStatus = taskSource.TaskStatus;
                tempTask.LocalPath = taskSource.LocalPath;
                tempTask.LocalFileName = taskSource.LocalPath;
                tempTask.LocaParentFolderId = 0;
                tempTask.FileType = taskSource.FileType;
                tempTask.ShareId = taskSource.ShareId;
                tempTask.TaskSuperiorId = taskSource.TaskSuperiorId;
                tempTask.FileSize = taskSource.FileSize;
                tempTask.FolderId = taskSource.FolderId;
                tempTask.Progress = taskSource.Progress;
                tempTask.ParentFolderId = taskSource.ParentFolderId;
                tempTask.ComErr = taskSource.ComErr;
                tempTask.ErrStatusCode = taskSource.ErrStatusCode;
                tempTask.IsCloneObj = true;
                destSourceTaskDic[tempTask.TaskId] = taskSource;
                return tempTask;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        private void FrmTranTaskChild_Shown(object sender, EventArgs e)
        {
            // The first load runs through AsyncExcuteWithWaitingBar on a new thread: DoWork there,
            // then RunWorkerCompleted on the UI thread. That Invoke can complete because the
            // waiting loop keeps calling Application.DoEvents on the UI thread.
            AsyncExcuteWithWaitingBar(() =>
            {
                _worke_DoWork(null, null);
                if (this.radGridView1.InvokeRequired)
                {
                    this.radGridView1.Invoke(
                       new System.Windows.Forms.MethodInvoker(
                        () =>
                        {
                            _worke_RunWorkerCompleted(null, null);
                        }
                       )
                       );
                }
                else
                {
                    _worke_RunWorkerCompleted(null, null);
                }
            }
                );
        }

        /// <summary>
        /// Keeps one red label named lblComErr under the file name: added for clones when missing,
        /// updated when present, and removed on original rows, since the same cell element may be
        /// formatted for different rows.
        /// </summary>
        private void UpdatedFileNameCell(GridDataCellElement cell, TaskEntity task)
        {
            try
            {
                lock (cell.Children)
                {
                    RadLabelElement errLabel = cell.Children.FirstOrDefault(p => p.Name == "lblComErr") as RadLabelElement;
                    if (errLabel == null && task.IsCloneObj)
                    {
                        errLabel = new RadLabelElement();
                        errLabel.Name = "lblComErr";
                        errLabel.ForeColor = Color.FromArgb(153, 153, 153);
                        errLabel.AutoSize = true;
                        errLabel.Alignment = ContentAlignment.MiddleLeft;
                        errLabel.Text = task.ComErr;
                        errLabel.ForeColor = Color.Red;
                        errLabel.AutoSize = true;
                        errLabel.AutoSizeMode = RadAutoSizeMode.WrapAroundChildren;
                        errLabel.Font = MyCache.font11;
                        // Offsets the label 48px from the left and 27px down, inside the 48px-high
                        // rows set in ShowTaskList.
                        errLabel.Margin = new Padding(48, 27, 1, 1);
                        errLabel.TextAlignment = ContentAlignment.MiddleLeft;
                        cell.Children.Add(errLabel);
                    }
                    else if (errLabel != null)
                    {
                        if (task.IsCloneObj)
                        {
                            errLabel.Text = task.ComErr;
                        }
                        else
                        {
                            cell.Children.Remove(errLabel);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// 加载Logo
        /// </summary>
        private void LoadLogo()
        {
            // The Icon constructor throws if the file at MyCache.sysIconPath cannot be read, and
            // Load has no catch around it.
            this.Icon = new Icon(MyCache.sysIconPath);
        }


        /// <summary>
        /// 窗体本身提供一个异步接口执行，它带有呼吸进度条等待
        /// </summary>
        /// <param name="action"></param>
        private void AsyncExcuteWithWaitingBar(Action action)
        {
            try
            {
                // Resets the stop flag and the stored exception, and replaces any earlier handlers
                // on the private event with a single one, so repeated calls do not stack handlers.
                IsStopWaiting = false;
                this.AsyncExcuteThreadException = null;
                this.AsyncExcuteThreadException += this.GvDocInfo_AsyncExcuteThreadException;
                this.asyncException = null;
                // The action runs on a plain foreground thread; an exception there is stored
                // through the event and rethrown below on the calling thread.
                Thread thread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                        action.Invoke();
                    }
                    catch (Exception ex)
                    {
                        this.OnAsyncExcuteThreadException(ex);
                    }
                }));
                thread.Start();

                // Application.DoEvents()以及Thread.Sleep(10)来造成等待时间
                int state = 0;
                bool hasStarted = false;
                // Pumps messages every 10 ms while the thread runs. After 100 rounds, about a
                // second or more, the waiting bar appears, so short loads never show it.
                // IsStopWaiting ends the wait early but does not stop the thread.
                while (thread.IsAlive)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                    state = state + 1;
                    if (state == 100)
                    {
                        this.radWaitingBar1.Visible = true;
                        this.radWaitingBar1.StartWaiting();
                        hasStarted = true;
                    }
                    if (IsStopWaiting)
                    {
                        break;
                    }
                }
                // Once shown, the bar stays for up to 100 more rounds, about another second, after
                // the work ends, unless IsStopWaiting is set.
                if (hasStarted)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        if (IsStopWaiting)
                        {
                            break;
                        }
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(10);
                    }
                    this.radWaitingBar1.Visible = false;
                    this.radWaitingBar1.StopWaiting();
                }
                if (this.asyncException != null)
                {
                    throw this.asyncException;
                }
            }
            catch (Exception ex)
            {
                this.radWaitingBar1.Visible = false;
                this.radWaitingBar1.StopWaiting();
                throw ex;
            }
        }
        private void GvDocInfo_AsyncExcuteThreadException(Exception ex)
        {
            this.asyncException = ex;
        }
        private event AsyncExcuteThreadExceptionHandler AsyncExcuteThreadException;
        protected virtual void OnAsyncExcuteThreadException(Exception ex)
        {
            AsyncExcuteThreadExceptionHandler handler = this.AsyncExcuteThreadException;
            if (handler != null)
            {
                handler(ex);
            }
        }
        private delegate void AsyncExcuteThreadExceptionHandler(Exception ex);

        /// <summary>
        /// Designer layout: a 28px header panel holds the title and close box; panel1 below it
        /// holds the grid, a divider line, the count label and three action buttons that start
        /// hidden; the waiting bar overlays the grid area.
        /// </summary>
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnAllCancel = new ixvatro.torvenex.winform.component.PelrafenOpreationButton();
            this.btnAllStartOrAllStop = new ixvatro.torvenex.winform.component.PelrafenOpreationButton();
            this.btnClaerComplete = new ixvatro.torvenex.winform.component.PelrafenOpreationButton();
            this.radWaitingBar1 = new Telerik.WinControls.UI.RadWaitingBar();
            this.dotsSpinnerWaitingBarIndicatorElement1 = new Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement();
            this.lblUploadCpTitle = new System.Windows.Forms.Label();
            this.laLine = new System.Windows.Forms.Label();
            this.radGridView1 = new Telerik.WinControls.UI.RadGridView();
            this.laTitle = new System.Windows.Forms.Label();
            this.picClosed = new System.Windows.Forms.PictureBox();
            this.pelrafenPanel1 = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenPanel();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).BeginInit();
            this.pelrafenPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.btnAllCancel);
            this.panel1.Controls.Add(this.btnAllStartOrAllStop);
            this.panel1.Controls.Add(this.btnClaerComplete);
            this.panel1.Controls.Add(this.radWaitingBar1);
            this.panel1.Controls.Add(this.lblUploadCpTitle);
            this.panel1.Controls.Add(this.laLine);
            this.panel1.Controls.Add(this.radGridView1);
            this.panel1.Location = new System.Drawing.Point(0, 29);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(620, 480);
            this.panel1.TabIndex = 13;
            // 
            // btnAllCancel
            // 
            this.btnAllCancel.AllowHover = false;
            this.btnAllCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAllCancel.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.btnAllCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAllCancel.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnAllCancel.Location = new System.Drawing.Point(505, 444);
            this.btnAllCancel.Name = "btnAllCancel";
            this.btnAllCancel.Size = new System.Drawing.Size(100, 26);
            this.btnAllCancel.TabIndex = 9;
            this.btnAllCancel.TabStop = false;
            this.btnAllCancel.Tag = "0";
            this.btnAllCancel.Text = "全部取消";
            this.btnAllCancel.UseVisualStyleBackColor = true;
            this.btnAllCancel.Visible = false;
            this.btnAllCancel.Click += new System.EventHandler(this.btnAllCancel_Click);
            // 
            // btnAllStartOrAllStop
            // 
            this.btnAllStartOrAllStop.AllowHover = false;
            this.btnAllStartOrAllStop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAllStartOrAllStop.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.btnAllStartOrAllStop.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAllStartOrAllStop.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnAllStartOrAllStop.Location = new System.Drawing.Point(398, 444);
            this.btnAllStartOrAllStop.Name = "btnAllStartOrAllStop";
            this.btnAllStartOrAllStop.Size = new System.Drawing.Size(100, 26);
            this.btnAllStartOrAllStop.TabIndex = 8;
            this.btnAllStartOrAllStop.TabStop = false;
            this.btnAllStartOrAllStop.Tag = "0";
            this.btnAllStartOrAllStop.Text = "全部开始";
            this.btnAllStartOrAllStop.UseVisualStyleBackColor = true;
            this.btnAllStartOrAllStop.Visible = false;
            this.btnAllStartOrAllStop.Click += new System.EventHandler(this.btnAllStartOrAllStop_Click);
            // 
            // btnClaerComplete
            // 
            this.btnClaerComplete.AllowHover = false;
            this.btnClaerComplete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClaerComplete.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            this.btnClaerComplete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClaerComplete.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnClaerComplete.Location = new System.Drawing.Point(291, 444);
            this.btnClaerComplete.Name = "btnClaerComplete";
            this.btnClaerComplete.Size = new System.Drawing.Size(100, 26);
            this.btnClaerComplete.TabIndex = 7;
            this.btnClaerComplete.TabStop = false;
            this.btnClaerComplete.Text = "清空已完成";
            this.btnClaerComplete.UseVisualStyleBackColor = true;
            this.btnClaerComplete.Visible = false;
            this.btnClaerComplete.Click += new System.EventHandler(this.btnClaerComplete_Click);
            // 
            // radWaitingBar1
            // 
            this.radWaitingBar1.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.radWaitingBar1.Location = new System.Drawing.Point(3, 4);
            this.radWaitingBar1.Name = "radWaitingBar1";
            this.radWaitingBar1.Size = new System.Drawing.Size(614, 475);
            this.radWaitingBar1.TabIndex = 1;
            this.radWaitingBar1.Text = "radWaitingBar1";
            this.radWaitingBar1.Visible = false;
            this.radWaitingBar1.WaitingIndicators.Add(this.dotsSpinnerWaitingBarIndicatorElement1);
            this.radWaitingBar1.WaitingSpeed = 100;
            this.radWaitingBar1.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.DotsSpinner;
            ((Telerik.WinControls.UI.RadWaitingBarElement)(this.radWaitingBar1.GetChildAt(0))).WaitingSpeed = 100;
            ((Telerik.WinControls.UI.WaitingBarContentElement)(this.radWaitingBar1.GetChildAt(0).GetChildAt(0))).WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.DotsSpinner;
            ((Telerik.WinControls.UI.WaitingBarSeparatorElement)(this.radWaitingBar1.GetChildAt(0).GetChildAt(0).GetChildAt(0))).Dash = false;
            // 
            // dotsSpinnerWaitingBarIndicatorElement1
            // 
            this.dotsSpinnerWaitingBarIndicatorElement1.ElementColor = System.Drawing.Color.FromArgb(179, 190, 207);
            this.dotsSpinnerWaitingBarIndicatorElement1.Name = "dotsSpinnerWaitingBarIndicatorElement1";
            // 
            // lblUploadCpTitle
            // 
            this.lblUploadCpTitle.Font = new System.Drawing.Font("微软雅黑", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblUploadCpTitle.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.lblUploadCpTitle.Location = new System.Drawing.Point(12, 450);
            this.lblUploadCpTitle.Name = "lblUploadCpTitle";
            this.lblUploadCpTitle.Size = new System.Drawing.Size(180, 16);
            this.lblUploadCpTitle.TabIndex = 5;
            // 
            // laLine
            // 
            this.laLine.BackColor = System.Drawing.Color.Gainsboro;
            this.laLine.Location = new System.Drawing.Point(0, 435);
            this.laLine.Margin = new System.Windows.Forms.Padding(0);
            this.laLine.Name = "laLine";
            this.laLine.Size = new System.Drawing.Size(615, 1);
            this.laLine.TabIndex = 4;
            // 
            // radGridView1
            // 
            this.radGridView1.AllowDrop = true;
            this.radGridView1.AutoScroll = true;
            this.radGridView1.Location = new System.Drawing.Point(3, 1);
            // 
            // 
            // 
            this.radGridView1.MasterTemplate.AllowAddNewRow = false;
            this.radGridView1.MasterTemplate.AllowCellContextMenu = false;
            this.radGridView1.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.radGridView1.MasterTemplate.AllowDeleteRow = false;
            this.radGridView1.MasterTemplate.AllowDragToGroup = false;
            this.radGridView1.MasterTemplate.AllowEditRow = false;
            this.radGridView1.MasterTemplate.AllowRowResize = false;
            this.radGridView1.MasterTemplate.EnableGrouping = false;
            this.radGridView1.MasterTemplate.EnableSorting = false;
            this.radGridView1.MasterTemplate.HorizontalScrollState = Telerik.WinControls.UI.ScrollState.AlwaysHide;
            this.radGridView1.MasterTemplate.MultiSelect = true;
            this.radGridView1.MasterTemplate.ShowRowHeaderColumn = false;
            this.radGridView1.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.radGridView1.Name = "radGridView1";
            this.radGridView1.ShowGroupPanel = false;
            this.radGridView1.ShowNoDataText = false;
            this.radGridView1.Size = new System.Drawing.Size(614, 434);
            this.radGridView1.TabIndex = 2;
            this.radGridView1.Text = "radGridView1";
            this.radGridView1.ThemeName = "Office2013Light";
            this.radGridView1.CellFormatting += new Telerik.WinControls.UI.CellFormattingEventHandler(this.radGridView1_CellFormatting);
            this.radGridView1.ViewCellFormatting += new Telerik.WinControls.UI.CellFormattingEventHandler(this.radGridView1_ViewCellFormatting);
            this.radGridView1.CellClick += new Telerik.WinControls.UI.GridViewCellEventHandler(this.radGridView1_CellClick);
            // 
            // laTitle
            // 
            this.laTitle.AutoSize = true;
            this.laTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.laTitle.ForeColor = System.Drawing.Color.White;
            this.laTitle.Location = new System.Drawing.Point(8, 8);
            this.laTitle.Name = "laTitle";
            this.laTitle.Size = new System.Drawing.Size(56, 17);
            this.laTitle.TabIndex = 12;
            this.laTitle.Text = "传输列表";
            // 
            // picClosed
            // 
            this.picClosed.Image = normal.wclosed;
            this.picClosed.Location = new System.Drawing.Point(593, 1);
            this.picClosed.Name = "picClosed";
            this.picClosed.Size = new System.Drawing.Size(27, 27);
            this.picClosed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picClosed.TabIndex = 11;
            this.picClosed.TabStop = false;
            this.picClosed.Click += new System.EventHandler(this.picClosed_Click);
            this.picClosed.MouseLeave += new System.EventHandler(this.picClosed_MouseLeave);
            this.picClosed.MouseHover += new System.EventHandler(this.picClosed_MouseHover);
            // 
            // pelrafenPanel1
            // 
            this.pelrafenPanel1.BackColor = System.Drawing.Color.Transparent;
            this.pelrafenPanel1.BorderBottomWith = 0;
            this.pelrafenPanel1.borderColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.pelrafenPanel1.BorderLeftWith = 0;
            this.pelrafenPanel1.BorderRightWith = 0;
            this.pelrafenPanel1.BorderToptWith = 0;
            this.pelrafenPanel1.Controls.Add(this.laTitle);
            this.pelrafenPanel1.Controls.Add(this.picClosed);
            this.pelrafenPanel1.Location = new System.Drawing.Point(0, -1);
            this.pelrafenPanel1.Name = "pelrafenPanel1";
            this.pelrafenPanel1.Size = new System.Drawing.Size(620, 28);
            this.pelrafenPanel1.TabIndex = 14;
            // 
            // FrmTranTaskChild
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.ClientSize = new System.Drawing.Size(620, 509);
            this.Controls.Add(this.pelrafenPanel1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmTranTaskChild";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmTranTaskChild_Load);
            this.Shown += new System.EventHandler(this.FrmTranTaskChild_Shown);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).EndInit();
            this.pelrafenPanel1.ResumeLayout(false);
            this.pelrafenPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components;
        private Telerik.WinControls.UI.RadGridView radGridView1;
        private System.Windows.Forms.PictureBox picClosed;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label laLine;
        private System.Windows.Forms.Label lblUploadCpTitle;
        private Telerik.WinControls.UI.RadWaitingBar radWaitingBar1;
        private Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement dotsSpinnerWaitingBarIndicatorElement1;
        private PelrafenOpreationButton btnClaerComplete;
        private PelrafenOpreationButton btnAllStartOrAllStop;
        private PelrafenOpreationButton btnAllCancel;
        private PelrafenPanel pelrafenPanel1;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
     
        private System.Windows.Forms.Timer listenerUploadTaskUpdatedTimer = new System.Windows.Forms.Timer();
        private System.Timers.Timer loadTaskCountTime = new System.Timers.Timer();
        /// <summary>
        /// Working list of the last load; ShowTaskList wraps it in bindTaskList, so later edits
        /// made through the grid's list change it too.
        /// </summary>
        private List<TaskEntity> AllTaskList = new List<TaskEntity>();
        /// <summary>
        /// 父级任务Id
        /// </summary>
        private long _superiorId;
        private TaskMode _taskMode;
        /// <summary>
        /// The grid's data source; clones are inserted at index 0 by the update tick and removed
        /// again by row actions.
        /// </summary>
        private BindingList<TaskEntity> bindTaskList;
        private BackgroundWorker _worke;
        /// <summary>
        /// Bulk action for the next DoWork: 1 cancel all, 2 start all, 3 stop all, 4 clear
        /// completed; it keeps its value after a run.
        /// </summary>
        private int comType;
        /// <summary>
        /// Maps a clone's TaskId to its source task; filled by getDeepCloneTask and also used by
        /// AllTaskCompleteStatus to leave clone rows out of the counts.
        /// </summary>
        private Dictionary<long, TaskEntity> destSourceTaskDic = new Dictionary<long, TaskEntity>();
        private object bindTaskLockObj = new object();
        private bool IsStopWaiting;
        /// <summary>
        /// Serializes appends to tempUploadTaskList from concurrent event calls.
        /// </summary>
        private object lockObj = new object();
        /// <summary>
        /// Measures time since the last grid update; the 2-second tick only acts once it passes
        /// 5000 ms.
        /// </summary>
        private Stopwatch watchUpload = new Stopwatch();
        /// <summary>
        /// Queue of update notifications that only grows; num marks how far UpdatedRow has consumed
        /// it.
        /// </summary>
        private List<TaskEntity> tempUploadTaskList = new List<TaskEntity>();
        private bool isRestartNoPauseTask;
        private int num;
        private Color btnTabHoverColor = Color.FromArgb(225, 236, 229);
        private Exception asyncException;
    }
}
