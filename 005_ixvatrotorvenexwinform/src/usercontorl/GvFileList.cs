/*
 * Base user control for paged file lists. The derived class supplies a page fetcher and handlers
 * for its own operations, while this class builds the header buttons and context-menu items, loads
 * every page on a background thread and fills the grid on the UI thread. The constructor puts a
 * Refresh operation first. Each operation gets one button and one menu item that share a Tag and
 * both go to Opreation_Click, which reloads for "Refresh" and passes any other tag, with the
 * selected files, to ExcuteOpreation. The _isLoadingData flag is set when a load starts and
 * cleared once the grid is filled, so overlapping requests are dropped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.core;

namespace ixvatro.torvenex.winform.usercontorl
{
    /// <summary>
    /// 按页取全部文件的列表（收藏、我的分享）：刷新和各自的操作按钮与右键菜单，双击跳到文件所在位置
    /// </summary>
    [Serializable]
    public abstract class GvFileList : PelrafenListView
    {
        /// <summary>一个操作：Tag、语言键、按钮图片、右键菜单图片</summary>
        protected class Opreation
        {
            /// <summary>
            /// Routes the click in Opreation_Click and is set on both the button and the menu item,
            /// so it must be unique per list; "Refresh" is already used by the base class.
            /// </summary>
            public string Tag;
            /// <summary>
            /// Language key resolved through CultureHelper for both the button caption and the menu
            /// text.
            /// </summary>
            public string TextKey;
            public Image ButtonImage;
            public Image MenuImage;

            public Opreation(string tag, string textKey, Image buttonImage, Image menuImage)
            {
                Tag = tag;
                TextKey = textKey;
                ButtonImage = buttonImage;
                MenuImage = menuImage;
            }
        }

        /// <summary>
        /// Taken from the runtime type, so derived lists such as GvShareDoc log under their own
        /// class name.
        /// </summary>
        private readonly string _ModuleName;
        /// <summary>
        /// Prefix for row icon paths; LoadGridView appends the icon number and ".png" directly,
        /// adding no separator.
        /// </summary>
        private static readonly string imgPath = BaseOpreator.imgPath;
        /// <summary>
        /// Shared with derived classes for message boxes and error text.
        /// </summary>
        protected BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        protected FileService _fileService = new FileService();
        /// <summary>
        /// Reported back to listeners in SearchCompleteEvent.
        /// </summary>
        private AllViewType _selType;
        private bool _isSearchModel = false;
        private string _searchKey = string.Empty;
        private bool _isLoadingData = false;
        /// <summary>
        /// Reused for every double-click; each jump overwrites its file and EventSource before
        /// raising.
        /// </summary>
        private EventArgsEx eArgs = new EventArgsEx();

        public override event PelrafenDelegate.NotifySearchCompleteHandler SearchCompleteEvent;

        #region 控件
        private PelrafenPanel panelHeader = new PelrafenPanel();
        private PelrafenPanel panelGridViewList = new PelrafenPanel();
        private RadGridView radGridView = new RadGridView();
        private Label laShowInfo = new PelrafenLabel();
        private ContextMenuStrip mouMenuTool = new ContextMenuStrip();
        #endregion

        /// <summary>
        /// Exceptions during control setup are logged and swallowed, so construction never fails
        /// but the control may be only partly built.
        /// </summary>
        protected GvFileList(AllViewType selType, params Opreation[] opreations)
        {
            _ModuleName = GetType().Name;
            try
            {
                _selType = selType;
                // Refresh comes first, so its button sits at the far left and its menu item at the
                // top, ahead of the derived class's operations.
                InitMainControl(new[] { new Opreation("Refresh", "Refresh", Res.button.normal.navrefresh, Res.button.normal.navrefresh) }.Concat(opreations));
                InitGridView();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, _ModuleName, ex.Message);
            }
        }

        #region 初始化控件
        private void InitMainControl(IEnumerable<Opreation> opreations)
        {
            this.Dock = DockStyle.Fill;
            panelHeader.Dock = DockStyle.Top;
            panelHeader.Height = 60;
            panelGridViewList.Dock = DockStyle.Fill;

            // Buttons start 11 px from the left, and y centres them vertically in the 60 px
            // header.
            int x = 11;
            int y = (panelHeader.Height - PelrafenHeaderOperationButton.btnHeight) / 2;
            foreach (Opreation op in opreations)
            {
                PelrafenHeaderOperationButton btn = new PelrafenHeaderOperationButton(CultureHelper.GetValue(op.TextKey));
                btn.Tag = op.Tag;
                btn.Image = op.ButtonImage;
                btn.Location = new Point(x, y);
                btn.Click += new EventHandler(Opreation_Click);
                panelHeader.Controls.Add(btn);
                // Each next button starts after the previous one's width plus the fixed gap, so
                // captions of different lengths still line up without overlap.
                x += btn.Width + PelrafenHeaderOperationButton.space;

                PelrafenToolStripMenuItemEx menuItem = new PelrafenToolStripMenuItemEx();
                menuItem.Text = CultureHelper.GetValue(op.TextKey);
                menuItem.Tag = op.Tag;
                menuItem.Image = op.MenuImage;
                menuItem.Click += new EventHandler(Opreation_Click);
                mouMenuTool.Items.Add(menuItem);
            }

            mouMenuTool.Font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
            mouMenuTool.BackColor = Color.White;

            // The fill panel is added before the top-docked header so the header claims its strip
            // first and the grid panel fills only the rest.
            this.Controls.Add(panelGridViewList);
            this.Controls.Add(panelHeader);
        }

        /// <summary>
        /// The column order fixes the cell indexes used in LoadGridView: 0 icon, 1 name, 2 size, 3
        /// update time, 4 path.
        /// </summary>
        private void InitGridView()
        {
            this.radGridView.Name = "gvDoc";
            GridViewImageColumn imageColumn = new GridViewImageColumn();
            imageColumn.Name = "ImageIco";
            imageColumn.HeaderText = string.Empty;
            imageColumn.Width = 50;
            this.radGridView.MasterTemplate.Columns.Add(imageColumn);
            AddTextColumn("FileName", CultureHelper.GetValue("FileName"), 300);
            AddTextColumn("FileSize", CultureHelper.GetValue("FileSize"), 90);
            AddTextColumn("UpdateTime", CultureHelper.GetValue("UpdateTime"), 150);
            AddTextColumn("FilePath", CultureHelper.GetValue("FilePath"), 250);
            this.radGridView.ShowRowHeaderColumn = false;
            this.radGridView.AllowAddNewRow = false;
            this.radGridView.AllowEditRow = false;
            this.radGridView.AllowRowResize = false;
            this.radGridView.ShowGroupPanel = false;
            this.radGridView.EnableSorting = false;
            // Multi-select lets one operation act on several files through SelectedFiles.
            this.radGridView.MultiSelect = true;
            this.radGridView.TableElement.RowHeight = 51;
            this.radGridView.TableElement.TableHeaderHeight = 30;
            this.radGridView.ThemeName = "Office2013Light";
            this.radGridView.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.radGridView.ForeColor = Color.FromArgb(102, 102, 102);
            // Right-clicking the grid opens the menu built in InitMainControl, so menu and buttons
            // offer the same operations.
            this.radGridView.ContextMenuStrip = mouMenuTool;
            this.radGridView.Dock = DockStyle.Fill;
            this.radGridView.CellDoubleClick += new GridViewCellEventHandler(RadGridView_CellDoubleClick);

            this.laShowInfo.Text = CultureHelper.GetValue("EmptyFolder");
            this.laShowInfo.ForeColor = Color.FromArgb(204, 204, 204);
            this.laShowInfo.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            this.laShowInfo.AutoSize = true;
            this.laShowInfo.Visible = false;
            this.laShowInfo.Location = new Point(300, 150);

            // The empty-list label is added before the grid; LoadGridView brings it to the front
            // when it has to show.
            this.panelGridViewList.Controls.Add(this.laShowInfo);
            this.panelGridViewList.Controls.Add(this.radGridView);
        }

        private void AddTextColumn(string name, string headerText, int width)
        {
            GridViewTextBoxColumn column = new GridViewTextBoxColumn();
            column.Name = name;
            column.HeaderText = headerText;
            column.Width = width;
            column.ReadOnly = true;
            column.AutoEllipsis = true;
            column.TextAlignment = ContentAlignment.MiddleLeft;
            column.HeaderTextAlignment = ContentAlignment.MiddleLeft;
            this.radGridView.MasterTemplate.Columns.Add(column);
        }
        #endregion

        #region 属性
        /// <summary>
        /// Read twice: when LoadData starts, to choose the search key, and again in LoadGridView,
        /// to decide whether to raise SearchCompleteEvent.
        /// </summary>
        public override bool IsSearchModel
        {
            get { return _isSearchModel; }
            set { _isSearchModel = value; }
        }

        /// <summary>
        /// Copied when LoadData starts, so a change during a load takes effect only on the next
        /// load.
        /// </summary>
        public override string SearchKey
        {
            get { return _searchKey; }
            set { _searchKey = value; }
        }

        /// <summary>
        /// Lets the host inspect or reset the guard that LoadData checks.
        /// </summary>
        public override bool IsLoadingData
        {
            get { return _isLoadingData; }
            set { _isLoadingData = value; }
        }

        public override RadGridView GridView
        {
            get { return this.radGridView; }
            set { this.radGridView = value; }
        }
        #endregion

        #region 加载数据
        /// <summary>
        /// 取一页文件
        /// </summary>
        protected abstract FilesDTO GetPage(int pageSize, int skip, string searchKey);

        /// <summary>
        /// 后台线程按页取完全部文件，再回到界面线程填表
        /// </summary>
        public override void LoadData()
        {
            // While a load runs the call returns without queueing, so a Refresh clicked mid-load
            // is dropped.
            if (_isLoadingData)
            {
                return;
            }
            _isLoadingData = true;
            // Outside search mode GetPage always receives an empty key.
            string searchKey = _isSearchModel ? _searchKey : string.Empty;
            Thread thread = new Thread(() =>
            {
                List<FileEntity> docs = new List<FileEntity>();
                try
                {
                    int pageSize = MySetting.GetFrmPageSize();
                    FilesDTO dto;
                    // Stops when a page is null, has null files or holds fewer than pageSize
                    // entries; with pageSize 50 and 112 files the calls use skip 0, 50 and 100 and
                    // the third page of 12 ends the loop.
                    do
                    {
                        dto = GetPage(pageSize, docs.Count, searchKey);
                        if (dto != null && dto.files != null)
                        {
                            docs.AddRange(dto.files.Select(DtoConverter.ToFileEntry));
                        }
                    } while (dto != null && dto.files != null && dto.files.Count == pageSize);
                }
                catch (Exception ex)
                {
                    // Files gathered before the failure are kept and still shown, because the grid
                    // update below runs after the catch.
                    LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
                }
                // The grid is touched only on the UI thread; the loading flag stays set until this
                // queued call has run.
                this.BeginInvoke(new MethodInvoker(() => LoadGridView(docs, searchKey)));
            });
            // A background thread does not keep the process alive when the application exits.
            thread.IsBackground = true;
            thread.Start();
        }

        private void LoadGridView(List<FileEntity> docs, string searchKey)
        {
            // The grid is rebuilt from scratch on each load, so earlier selections are lost.
            this.radGridView.Rows.Clear();
            foreach (FileEntity doc in docs)
            {
                // Read before AddNew so it is the index of the row about to be added.
                int index = this.radGridView.Rows.Count;
                this.radGridView.Rows.AddNew();
                string fileExt = Path.GetExtension(doc.FileName);
                int fileIcon = FormHelper.GetImage(doc.IsFolder, fileExt, doc.FileLock);
                // Falls back to 98.png when the specific icon file is missing; if that is missing
                // too the icon cell stays empty.
                string icon = File.Exists(imgPath + fileIcon + ".png") ? imgPath + fileIcon + ".png" : imgPath + "98.png";
                if (File.Exists(icon))
                {
                    this.radGridView.Rows[index].Cells[0].Value = Image.FromFile(icon);
                }
                this.radGridView.Rows[index].Cells[1].Value = doc.FileName;
                // A size of 0 or less leaves the cell blank instead of formatting it.
                this.radGridView.Rows[index].Cells[2].Value = doc.FileSize > 0 ? FileSize.Format(doc.FileSize) : string.Empty;
                this.radGridView.Rows[index].Cells[3].Value = doc.UpdateTime.ToString("yyyy/MM/dd HH:mm:ss");
                this.radGridView.Rows[index].Cells[4].Value = doc.Path;
                // The FileEntity in Tag is what SelectedFiles and the double-click handler read
                // back.
                this.radGridView.Rows[index].Tag = doc;
            }
            this.laShowInfo.Visible = docs.Count == 0;
            this.laShowInfo.BringToFront();
            // Cleared here on the UI thread, not in the worker, so a new load cannot start before
            // this fill completes.
            _isLoadingData = false;
            if (_isSearchModel)
            {
                // Reports the key captured at load start and the number of rows shown.
                SearchCompleteEvent?.Invoke(_selType, searchKey, docs.Count);
            }
        }
        #endregion

        #region 操作
        /// <summary>
        /// 刷新以外的操作
        /// </summary>
        protected abstract void ExcuteOpreation(string opstr, List<FileEntity> files);

        /// <summary>
        /// Rows whose Tag is not a FileEntity are skipped; with nothing selected the list is empty,
        /// which derived handlers check.
        /// </summary>
        private List<FileEntity> SelectedFiles()
        {
            return this.radGridView.SelectedRows.Where(o => o.Tag is FileEntity).Select(o => (FileEntity)o.Tag).ToList();
        }

        private void Opreation_Click(object sender, EventArgs e)
        {
            // Buttons and menu items share this handler; a ToolStripItem is not a Control, hence
            // the type test before reading Tag.
            string opstr = (sender is ToolStripItem) ? ((ToolStripItem)sender).Tag.ToString() : ((Control)sender).Tag.ToString();
            List<FileEntity> files = SelectedFiles();
            try
            {
                switch (opstr)
                {
                    case "Refresh":
                        LoadData();
                        break;
                    default:
                        ExcuteOpreation(opstr, files);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Errors from Refresh or from derived operations are shown to the user and logged,
                // not rethrown.
                _opreatorDoc.ShowMsgInfo(_opreatorDoc.ErrShowInfo(ex.Message), "Information", false);
                LogHelper.WriterLog(LogHelper.LogType.ERROR, DomainCache.UserInfo.userName, _ModuleName, ex.Message);
            }
        }

        /// <summary>
        /// 双击跳到文件所在位置
        /// </summary>
        private void RadGridView_CellDoubleClick(object sender, GridViewCellEventArgs e)
        {
            // Fires only when exactly one row is selected and it carries data; with several rows
            // selected a double-click does nothing.
            if (this.radGridView.SelectedRows.Count == 1 && this.radGridView.SelectedRows[0].Tag != null)
            {
                this.eArgs.file = (FileEntity)this.radGridView.SelectedRows[0].Tag;
                this.eArgs.EventSource = "Jump";
                OnDoubleClick(eArgs);
            }
        }
        #endregion
    }
}
