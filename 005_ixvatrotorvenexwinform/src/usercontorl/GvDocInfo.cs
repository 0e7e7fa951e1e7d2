/*
 * Lays out a document list view and builds its toolbar and right-click menu. InitMainControl
 * stacks three panels: a header, a search filter that starts hidden, and a content panel holding
 * the grid, with a waiting bar on top. InitOperationMenu rebuilds the header buttons from left to
 * right and then calls InitRightClickMenuItem, which sets up every context-menu item and adds them
 * to mouMenuTool in a fixed order. Which buttons and items show depends on _fileType (Folder or
 * not) and on _selType, since File_PShareToMeDoc hides sharing. The two paste handlers run
 * FilesPaster in the background, then drop the finished worker from MyCache.backTaskList by its
 * BackId.
 */
using System;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using ixvatro.torvenex.winform.component;
using static ixvatro.torvenex.winform.component.PelrafenDelegate;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.repository.model;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.Res;
using ixvatro.component;

namespace ixvatro.torvenex.winform.usercontorl
{
    public partial class GvDocInfo : PelrafenListView
    {

        #region 初始化控件
        /// <summary>
        /// Sets docking, sizes and first visibility for the panels and the waiting bar, then adds
        /// them to this control. The order of the Controls.Add calls at the end decides the
        /// stacking, so keep that order.
        /// </summary>
        private void InitMainControl()
        {
            this.Dock = DockStyle.Fill;  
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 60;

            panelSearchFilter.Dock = DockStyle.Top;
            panelSearchFilter.Height = 60;
            panelSearchFilter.Visible = false;
            // The filter is built from the current _selType, so _selType must already be set when
            // this runs. The filter fills panelSearchFilter, which stays hidden until other code
            // shows it.
            searchFilter = new PelrafenMainSearchFilter(_selType);
            searchFilter.Dock = DockStyle.Fill;
          
            // Filter notifications from the search control are handled by this view's SearchFilter
            // method.
            searchFilter.NotifySearchFilterEvent += SearchFilter;      

            panelSearchFilter.Controls.Add(searchFilter);

            panelOperationMenu.Height = 60;
            panelOperationMenu.Dock = DockStyle.Fill;

            panelGridViewList.Dock = DockStyle.Fill;
            panelContent.Dock = DockStyle.Fill;
        
            // The waiting bar starts hidden and stopped. Because it is docked Fill and added
            // first, it covers the whole content area whenever it is made visible.
            waitingBar.Visible = false;
            waitingBar.StopWaiting();
            waitingBar.Dock = System.Windows.Forms.DockStyle.Fill;
            waitingBar.Location = new System.Drawing.Point(0, 0);
            waitingBar.Name = "radWaitingBar1";
            // This fixed size only lasts until layout runs: once the bar is docked Fill, its
            // bounds come from the parent.
            waitingBar.Size = new System.Drawing.Size(673, 449);
            waitingBar.TabIndex = 0;

            // Step and speed control how the segmented ring animates. dotWaitingBar is the
            // indicator drawn for it, tinted light grey below.
            waitingBar.WaitingStep = 2;
            waitingBar.WaitingSpeed = 90;
            waitingBar.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.SegmentedRing;
            dotWaitingBar.Name = "dotWaitingBar";
            dotWaitingBar.ElementColor = System.Drawing.Color.FromArgb(200, 200, 200);//设置进度条颜色
            waitingBar.WaitingIndicators.Add(dotWaitingBar);

            panelContent.Controls.Add(panelGridViewList);
            // WinForms docks controls in reverse order of adding, so panelHeader (added last)
            // takes the top edge first and the hidden search panel goes under it. panelContent
            // fills what is left, and waitingBar, added first, sits above panelContent in z-order
            // and fills the same area.
            this.Controls.Add(waitingBar);
            this.Controls.Add(panelContent);
            this.Controls.Add(panelSearchFilter);
            this.Controls.Add(panelHeader);

        }

        //粘贴工作
        void PasterWork_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Runs when the paste worker finishes, whether it succeeded or failed. Its only job is
            // to remove the worker's entry from the shared background-task list.
            try
            {
                // Lookup is by BackId rather than by reference. If sender is not a
                // PelrafenBackgroundWorker, the cast throws and the catch below logs it.
                PelrafenBackgroundWorker back = (PelrafenBackgroundWorker)sender;
                // Find returns the first entry whose worker has the same BackId, or null when none
                // matches. In that case nothing is removed.
                BackgroundClass bClass = MyCache.backTaskList.Find(o => o.BackgroundWorker.BackId == back.BackId);
                if (bClass != null)
                {
                    MyCache.backTaskList.Remove(bClass);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, with the exception message, so a failure here never
                // reaches the worker's completion path.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "GvDocInfo_PasterWork_RunWorkerCompleted", "移除Back线程异常：" + ex.Message);
            }
        }

        /// <summary>
        /// Passes the view's current _fileType to FilesPaster. The DoWork arguments are not used
        /// and no result is set.
        /// </summary>
        void PasterWork_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            FilesPaster(this._fileType);
        }

        /// <summary>
        /// Rebuilds the header toolbar from scratch: the panel is cleared and every button is
        /// created again. Each button is placed at the running btnLocationX, and that value then
        /// moves right by the button's width plus PelrafenHeaderOperationButton.space.
        /// </summary>
        private void InitOperationMenu()
        {
            // Clearing first means a repeated call replaces the buttons instead of stacking a
            // second set on top of the old one.
            panelOperationMenu.Controls.Clear();
            int btnLocationX = 11;
            // Centres 41-pixel-high buttons vertically. With the panel height of 60 set in
            // InitMainControl, (60 - 41) / 2 = 9 in integer division, so the top is at y = 9.
            int btnLocationY = (panelOperationMenu.Height - 41) / 2;
            //右侧更多本地坐标
            int btnMoreLocation = 1;
            // btnMoreLocation and marginSpace are read only once, for the More button's fixed
            // position below. There they give 72 * 1 + 10 * 3 = 102.
            int marginSpace = 3;

            // Every button, including the More dropdown, is created anew on each call. Captions
            // are looked up through CultureHelper under the given keys.
            btnUpload = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Upload"));
            btnCreateFolder = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Create"));
            btnDownLoad = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Download"));
            btnRemind = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Remind"));
            btnShare = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Share"));
            btnLinks = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Links"));
            btnSmash = new PelrafenHeaderOperationButton(CultureHelper.GetValue("Smash"));
            btnMoreOpreationWhite = new PelrafenHeaderOperationButton(CultureHelper.GetValue("More"));
            this.btnMoreOpreation = new RadDropDownButton();

            btnUpload.Tag = "upload";
            btnUpload.Image = Res.button.normal.upload_d;
            btnUpload.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
            btnUpload.Name = "btnUplod";
            // Worked example: if Upload is 80 pixels wide, Create Folder goes at 11 + 80 + space.
            // Each following button adds its own width and space in the same way.
            btnLocationX += btnUpload.Width + PelrafenHeaderOperationButton.space; ;

            btnCreateFolder.Tag = "createFolder";
            btnCreateFolder.Image = Res.button.normal.add_d;
            btnCreateFolder.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
            btnCreateFolder.Name = "btnCreateFolder";
            btnLocationX += btnCreateFolder.Width + PelrafenHeaderOperationButton.space;

            btnDownLoad.Tag = "download";
            btnDownLoad.Image = Res.button.normal.download_d;
            btnDownLoad.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
            btnDownLoad.Name = "btnDownLoad";
            btnLocationX += btnDownLoad.Width + PelrafenHeaderOperationButton.space;
            // Keeps the x position reached after the three fixed buttons, before the buttons that
            // depend on file type are placed.
            btnLocationXEx = btnLocationX;

            // Folders show Remind and hide Share; files hide Remind and show Share. A hidden
            // button is never given a location and does not move btnLocationX, so no gap is left.
            if (_fileType == FileEntityType.Folder)
            {
                btnShare.Visible = false;
                btnRemind.Tag = "Remind";
                btnRemind.Image = Res.button.normal.collect_d;
                btnRemind.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
                btnRemind.Name = "remind";
                btnLocationX += btnRemind.Width + PelrafenHeaderOperationButton.space;
            }
            else
            {
                btnRemind.Visible = false;

                // In the File_PShareToMeDoc view, Share stays hidden even for files, and Links
                // moves left into its place.
                if (_selType == AllViewType.File_PShareToMeDoc)
                {
                    btnShare.Visible = false;
                }
                else
                {
                    btnShare.Tag = "Share";
                    btnShare.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
                    btnShare.Image = Res.button.normal.share_d;
                    btnShare.Name = "btnShare";
                    btnLocationX += btnShare.Width + PelrafenHeaderOperationButton.space;
                }
            }

            // Links and Smash are placed in every case, right after whichever of Remind or Share
            // was placed.
            btnLinks.Tag = "Links";
            btnLinks.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
            btnLinks.Image = Res.button.normal.link_d;
            btnLinks.Name = "btnLinks";
            btnLocationX += btnLinks.Width + PelrafenHeaderOperationButton.space;

            btnSmash.Tag = "Smash";
            btnSmash.Image = Res.button.normal.smash_b;
            btnSmash.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
            btnSmash.Name = "btnSmash";
            // Smash gets a red background to mark it apart from the other buttons.
            btnSmash.BackColor = Color.Red;
            btnLocationX += btnSmash.Width + PelrafenHeaderOperationButton.space;

            InitDropDownBtnItem(btnLocationY);

            btnMoreOpreationWhite.Image = Res.button.normal.more_d;
            btnMoreOpreationWhite.Tag = "more";
            btnMoreOpreationWhite.Click += btnMoreOpreationWhite_Click;
            btnMoreOpreationWhite.Name = "btnMoreOpreationWhite";
            // The white button fills the whole dropdown and covers its face, so a click on the
            // face goes to btnMoreOpreationWhite_Click. The dropdown's own items are attached
            // below.
            btnMoreOpreationWhite.Dock = System.Windows.Forms.DockStyle.Fill;
            btnMoreOpreationWhite.Font = MyCache.font12;
            btnMoreOpreationWhite.BackColor = Color.White;

            btnMoreOpreation.Controls.Add(btnMoreOpreationWhite);
            btnMoreOpreation.ForeColor = System.Drawing.Color.Black;
            // These seven menu items make up the More dropdown. The item objects themselves are
            // not created here.
            this.btnMoreOpreation.Items.AddRange(new Telerik.WinControls.RadItem[] {
                this.radMenuItemCopyFileTo,
                this.radMenuItemMove,
                this.radMenuItemReName, 
				this.radMenuItemDelete,
                this.btnApprove,
                this.btnOfflineEdit,
                this.radMenuItemAttribute});
            btnMoreOpreation.Margin = new System.Windows.Forms.Padding(0);
            // Default fixed position of x = 102. The check below replaces it with the running
            // position only when ActivationBossModel is false, so in the other mode More stays at
            // 102 whatever the widths of the buttons before it.
            btnMoreOpreation.Location = new System.Drawing.Point(72 * btnMoreLocation++ + 10 * marginSpace++, btnLocationY);
            if(!DomainCache.ActivationBossModel)
            {
                btnMoreOpreation.Location = new System.Drawing.Point(btnLocationX, btnLocationY);
            }
            btnMoreOpreation.Name = "btnMoreOpreation";
            btnMoreOpreation.TabIndex = 0;
            this.btnMoreOpreation.ThemeName = "Office2013Light";

            // The dropdown width is the measured caption width plus 45. For example, a caption
            // measuring 30.4 pixels rounds to 30 through Convert.ToInt32, giving a width of 75.
            SizeF stringSize = this.btnMoreOpreation.CreateGraphics().MeasureString(CultureHelper.GetValue("More"), MyCache.font12);

            btnMoreOpreation.Size = new System.Drawing.Size(Convert.ToInt32(stringSize.Width) + 45, PelrafenHeaderOperationButton.btnHeight); 
            // btnLocationX keeps the same running rule here, although no button is placed after
            // More in this method.
            btnLocationX += btnMoreOpreation.Width + PelrafenHeaderOperationButton.space;

            // The context menu is rebuilt as part of every toolbar rebuild. It does not use the y
            // value it is given.
            InitRightClickMenuItem(btnLocationY);

            panelOperationMenu.Controls.Add(this.btnUpload);
            panelOperationMenu.Controls.Add(this.btnCreateFolder);
            panelOperationMenu.Controls.Add(this.btnDownLoad);
            // Remind and Share are added even when hidden. They stay in the panel with Visible
            // false, so other code can find them.
            panelOperationMenu.Controls.Add(this.btnRemind);
            panelOperationMenu.Controls.Add(this.btnShare);
            panelOperationMenu.Controls.Add(this.btnLinks);

            panelOperationMenu.Controls.Add(this.btnSmash);
            panelOperationMenu.Controls.Add(this.btnMoreOpreation);
            // panelOperationMenu is docked Fill inside panelHeader, so the toolbar takes up the
            // whole 60-pixel header.
            panelHeader.Controls.Add(panelOperationMenu);
        }

        /// <summary>
        /// Sets text, image, Tag, shortcut and padding for each context-menu item, then fills
        /// mouMenuTool in display order. In this method, only Open Tab, Refresh, Cancel Cache and
        /// Open are given the CMSItem_Click handler.
        /// </summary>
        private void InitRightClickMenuItem(int btnLocationY)
        {

            //右键菜单选项
            this.MouseAddTab.Text = CultureHelper.GetValue("OpenTab");
            // Open Tab and Refresh are set enabled here, so they work whatever is selected.
            this.MouseAddTab.IsEnable = true;
            this.MouseAddTab.Click += CMSItem_Click;
            this.MouseAddTab.Padding = new Padding(2, 1, 2, 1);
            this.MouseAddTab.Tag = "OpenTab";

            //右键刷新
            this.MouseRefresh.Text = CultureHelper.GetValue("Refresh");
            this.MouseRefresh.IsEnable = true;
            this.MouseRefresh.Image = Res.button.normal.navrefresh;
            // F5 as a shortcut matches the usual refresh key.
            this.MouseRefresh.ShortcutKeys = System.Windows.Forms.Keys.F5;
            this.MouseRefresh.Click += CMSItem_Click;
            this.MouseRefresh.Padding = new Padding(2, 1, 2, 1);
            this.MouseRefresh.Tag = "Refresh";

            //右键上传文件
            this.MouseUploadFile.Text = CultureHelper.GetValue("Upload");
            this.MouseUploadFile.Image = Res.button.cms.upload_d;
            this.MouseUploadFile.Tag = "UploadFile";
            this.MouseUploadFile.Padding = new Padding(2, 1, 2, 1);
            this.MouseUploadFile.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U;

            // 右键下载文件
            this.MouseDownLoadFile.Text = CultureHelper.GetValue("Download");
            this.MouseDownLoadFile.Image = Res.button.cms.download_d;
            this.MouseDownLoadFile.Tag = "DownLoadFile";
            this.MouseDownLoadFile.Padding = new Padding(2, 1, 2, 1);
            this.MouseDownLoadFile.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.D;

            // Same split as the toolbar: folders show Tag and Remind and hide Share, while files
            // hide Tag and Remind and show Share.
            if (_fileType == FileEntityType.Folder)
            {
                MouseShare.Visible = false;
                //右键标记
                this.MouseTag.Text = CultureHelper.GetValue("Tag");
                this.MouseTag.Image = Res.button.cms.tag_d;
                this.MouseTag.Tag = "Tag";
                MouseTag.Padding = new Padding(2, 1, 2, 1);
                MouseTag.ShortcutKeys = Keys.Control | Keys.T;

                //右键收藏
                this.MouseRemind.Text = CultureHelper.GetValue("Remind");
                this.MouseRemind.Image = Res.button.cms.collect_d;
                this.MouseRemind.Tag = "Remind";
                MouseRemind.Padding = new Padding(2, 1, 2, 1);
                MouseRemind.ShortcutKeys = Keys.Control | Keys.Alt | Keys.D;

            }
            else
            {
                MouseTag.Visible = false;
                MouseRemind.Visible = false;
               

                //右键分享
                this.MouseShare.Text = CultureHelper.GetValue("Share");
                this.MouseShare.Image = Res.button.cms.share_d;
                this.MouseShare.Tag = "Share";
                MouseShare.Padding = new Padding(2, 1, 2, 1);
                this.MouseShare.ShortcutKeys = Keys.Control | Keys.S;

                // Share is set up first and then hidden in the shared-to-me view, matching how the
                // toolbar treats btnShare.
                if (_selType == AllViewType.File_PShareToMeDoc)
                {
                    this.MouseShare.Visible = false;
                }
            }
         
            //右键文档签发
            this.MouseApprove.Text = CultureHelper.GetValue("Approve");
            this.MouseApprove.Image = Res.button.normal.approve_b;
            this.MouseApprove.ShortcutKeys = Keys.F8;
            this.MouseApprove.Tag = "Approve";
            this.MouseApprove.Padding = new Padding(2, 1, 2, 1);

            //右键取消与他人的私密协作，相当于清除本地数据
            this.MouseCancelIsinteractTask.Text = CultureHelper.GetValue("CancelCache");
            this.MouseCancelIsinteractTask.Tag = "CancelIsinteractTask";
            this.MouseCancelIsinteractTask.Padding = new Padding(2, 1, 2, 1);
            this.MouseCancelIsinteractTask.Click += CMSItem_Click;
            // Cancel Cache starts hidden but enabled, so showing it is all that is needed to make
            // it usable.
            this.MouseCancelIsinteractTask.Visible = false;
            this.MouseCancelIsinteractTask.IsEnable = true;
            this.MouseCancelIsinteractTask.Image = Res.button.normal.delete_d;

            //右键文档粉碎
            this.MouseSmash.Text = CultureHelper.GetValue("Smash");
            // White text on a red background makes Smash stand out in the menu, as on the toolbar.
            this.MouseSmash.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.MouseSmash.Image = Res.button.normal.smash_b;
            this.MouseSmash.BackColor = Color.Red;
            this.MouseSmash.ShortcutKeys = Keys.F4;
            this.MouseSmash.Tag = "Smash";
            this.MouseSmash.Padding = new Padding(2, 1, 2, 1);

            //右键发送链接
            this.MouseFileLinks.Text = CultureHelper.GetValue("Links");
            this.MouseFileLinks.Image = Res.button.cms.link_d;
            this.MouseFileLinks.Tag = "Links";
            MouseFileLinks.Padding = new Padding(2, 1, 2, 1);
            MouseFileLinks.ShortcutKeys = Keys.Control | Keys.Q;

            //右键锁定文件
            this.MouseFileLock.Text = CultureHelper.GetValue("Lock");
            this.MouseFileLock.ShortcutKeys = Keys.Control | Keys.L;
            this.MouseFileLock.Image = Res.button.cms.lock_d;
            this.MouseFileLock.Tag = "Lock";
            MouseFileLock.Padding = new Padding(2, 1, 2, 1);

            //右键解锁文件
            this.MouseFileUnLock.Text = CultureHelper.GetValue("Unlock");
            this.MouseFileUnLock.ShortcutKeys = Keys.Control | Keys.Alt | Keys.U;
            this.MouseFileUnLock.Image = Res.button.cms.unlock_d;
            this.MouseFileUnLock.Tag = "UnLock";
            MouseFileUnLock.Padding = new Padding(2, 1, 2, 1);


            //右键Open
            this.MouseOpenFile.Text = CultureHelper.GetValue("Open");
            // Open is hidden here but wired to CMSItem_Click. It is the last item in the menu.
            this.MouseOpenFile.Visible = false;
            this.MouseOpenFile.Click += CMSItem_Click;
            this.MouseOpenFile.Tag = "OpenFile";
            MouseOpenFile.Padding = new Padding(2, 1, 2, 1);
            this.MouseOpenFile.ShortcutKeys = Keys.Control | Keys.P;

            //右键创建文件夹
            this.MouseCreatFolder.Text = CultureHelper.GetValue("Create");
            this.MouseCreatFolder.Image = Res.button.cms.add_d;
            this.MouseCreatFolder.Tag = "CreatFolder";
            MouseCreatFolder.Padding = new Padding(2, 1, 2, 1);
            MouseCreatFolder.ShortcutKeys = Keys.Control | Keys.N;

            //右键复制
            this.MouseCopyFile.Text = CultureHelper.GetValue("Copy");
            this.MouseCopyFile.Image = Res.button.cms.copy_d;
            this.MouseCopyFile.Tag = "CopyFile";
            this.MouseCopyFile.Padding = new Padding(2, 1, 2, 1);
            this.MouseCopyFile.ShortcutKeys = Keys.Control | Keys.C;

            //右键剪切
            this.MouseShearFile.Text = CultureHelper.GetValue("Shear");
            this.MouseShearFile.Image = Res.button.cms.tran_d;
            this.MouseShearFile.Tag = "ShearFile";
            this.MouseShearFile.Padding = new Padding(2, 1, 2, 1);
            MouseShearFile.ShortcutKeys = Keys.Control | Keys.X;

            //右键修复
            this.MouseFileRepaireUpload.Text = CultureHelper.GetValue("Repaire");
            this.MouseFileRepaireUpload.Tag = "Repaire";
            this.MouseFileRepaireUpload.IsEnable = true;
            this.MouseFileRepaireUpload.Padding = new Padding(2, 1, 2, 1);
            // Repair starts hidden and enabled, like Cancel Cache.
            this.MouseFileRepaireUpload.Visible = false;
            MouseFileRepaireUpload.ShortcutKeys = Keys.Control | Keys.W;

            //右键粘贴
            this.MousePaster.Text = CultureHelper.GetValue("Paster");
            this.MousePaster.Tag = "Paster";
            this.MousePaster.Image = Res.button.cms.copy_d;
            // Paste is set enabled here regardless of whether anything has been copied.
            this.MousePaster.IsEnable = true;
            this.MousePaster.Padding = new Padding(2, 1, 2, 1);
            this.MousePaster.ShortcutKeys = Keys.Control | Keys.V;

            //右键重命名
            this.MouseFileReName.Text = CultureHelper.GetValue("Rename");
            this.MouseFileReName.Image = Res.button.cms.edit_d;
            this.MouseFileReName.Tag = "FileReName";
            MouseFileReName.Padding = new Padding(2, 1, 2, 1);
            this.MouseFileReName.ShortcutKeys = Keys.F2;

            //右键删除
            this.MouseDeleteFile.Text = CultureHelper.GetValue("Delete");
            this.MouseDeleteFile.Image = Res.button.cms.rec_d;
            this.MouseDeleteFile.Tag = "DeleteFile";
            this.MouseDeleteFile.Padding = new Padding(2, 1, 2, 1);
            this.MouseDeleteFile.ShortcutKeys = System.Windows.Forms.Keys.Delete;

            //右键离线编辑
            this.MouseOfflineEditFile.Text = CultureHelper.GetValue("OfflineEdit");
            this.MouseOfflineEditFile.Image = Res.button.cms.offlined_d;
            this.MouseOfflineEditFile.ShortcutKeys = Keys.Control | Keys.O;
            this.MouseOfflineEditFile.Tag = "OfflineEditFile";
            this.MouseOfflineEditFile.Padding = new Padding(2, 1, 2, 1);

            //右键复制到local
            this.MouseCopyFileTo.Text = CultureHelper.GetValue("CopyTo");
            this.MouseCopyFileTo.Image = Res.button.cms.copy_d;
            this.MouseCopyFileTo.Tag = "CopyTo";
            // Copy To starts hidden in the context menu.
            this.MouseCopyFileTo.Visible = false;
            this.MouseCopyFileTo.ShortcutKeys = Keys.Control | Keys.Alt | Keys.C;

            //右键移动
            this.MouseMoveTo.Text = CultureHelper.GetValue("Move");
            this.MouseMoveTo.Image = Res.button.cms.tran_d;
            this.MouseMoveTo.Tag = "Move";
            // Move starts hidden in the context menu, like Copy To.
            this.MouseMoveTo.Visible = false;
            this.MouseMoveTo.ShortcutKeys = Keys.Control | Keys.Alt | Keys.X;

            //右键属性
            this.MouseFileAttribute.Text = CultureHelper.GetValue("Attribute") + "           ";
            // The trailing spaces appended to the Attribute caption make the item, and so the
            // menu, wider.
            this.MouseFileAttribute.Image = Res.button.cms.att_d;
            this.MouseFileAttribute.Tag = "FileAttribute";
            this.MouseFileAttribute.ShortcutKeys = Keys.Control | Keys.Alt | Keys.R;

            // The 12 is in pixels, not points, because GraphicsUnit.Pixel is passed.
            mouMenuTool.Font = new System.Drawing.Font("微软雅黑", 12f, GraphicsUnit.Pixel);
            mouMenuTool.BackColor = System.Drawing.Color.White;

            //加分割线
            ToolStripSeparator ss5 = new System.Windows.Forms.ToolStripSeparator();
            // ss5 has no top margin because it sits right below the first item. The other four
            // separators get 3 pixels above and below.
            ss5.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            ToolStripSeparator ss4 = new System.Windows.Forms.ToolStripSeparator();
            ss4.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            ToolStripSeparator ss3 = new System.Windows.Forms.ToolStripSeparator();
            ss3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            ToolStripSeparator ss2 = new System.Windows.Forms.ToolStripSeparator();
            ss2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            ToolStripSeparator ss1 = new System.Windows.Forms.ToolStripSeparator();
            ss1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);

            // The array order is the display order. The five separators split the items into six
            // groups, and hidden items take no space, so a group can appear empty.
            this.mouMenuTool.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.MouseAddTab, ss5,
            this.MouseCancelIsinteractTask,
            this. MouseRefresh,//刷新依然显示
            this.MouseUploadFile,
            this.MouseCreatFolder,
            this.MouseDownLoadFile,
            this.MouseFileRepaireUpload,ss4,
            this.MouseRemind,
            this.MouseTag,
            this.MouseShare,//分享可能隐藏
            this.MouseSmash,
            this.MouseFileLinks,
            this.MouseOfflineEditFile,
            this.MouseApprove,ss3,

            this.MouseCopyFile,
            this.MousePaster,
             this.MouseShearFile, ss2,

            this.MouseDeleteFile,
            this.MouseFileReName,ss1,     

            this.MouseCopyFileTo,
            this.MouseMoveTo,
            this.MouseFileAttribute,

            this.MouseOpenFile});
        }

        #endregion
    }
}
