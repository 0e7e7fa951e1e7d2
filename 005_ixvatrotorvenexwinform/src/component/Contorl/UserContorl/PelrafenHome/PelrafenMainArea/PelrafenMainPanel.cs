/*
 * Hosts the main document area: a left menu with a collapsible strip, and on the right a sub-tab
 * strip, an address bar and a list grid for the selected view. A left-menu or sub-tab click sets
 * CurrentSelectedLeftMenuBtnType, CurrentAllViewType and CurrentFileModeType. LoadView then runs
 * InitSubTab, InitListView and LoadList, which take the sub-tab, list and address controls from
 * three caches, creating them on first use, and swap them into their panels. Double clicks open a
 * subfolder, open a document for editing or preview, or jump to a file's folder. Title changes,
 * new-tab requests and transmission results go outward through static delegates and events, so
 * every instance reports to the same subscribers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.repository;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.winform.usercontorl;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System.IO;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea.List;
using Telerik.WinControls.UI;
using Telerik.WinControls.Primitives;
using System.Runtime.InteropServices;
using ixvatro.component;
using System;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea {
    [Serializable()]
    public class PelrafenMainPanel : UserControl {
        /// <summary>
        /// These are static delegate fields rather than events, so outside code assigns them
        /// directly, and being static, one assignment serves every panel instance.
        /// </summary>
        public static PelrafenDelegate.NotifyChangedTitleHandler NotifyChangedTitleEvent;
        /// <summary>
        /// Invoked by ListView_OpentTabEvent with the file, the current tab title and the view
        /// type, so the receiver can open that file in another panel.
        /// </summary>
        public static PelrafenDelegate.NotifyCopyMainPanelHandler NotifyCopyMainPanelEvent;

        //HomeForm调用
        public static event PelrafenDelegate.NotifyTransmissionTaskCompleteHandler MainTransmissionTaskCompleteEvent;

        //通知设置页面线上
        public static event PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler MainOfflineTransmissionTaskCompleteEvent;

        private IContainer components = null;
        /// <summary>
        /// The address bar in use now; InitAddr replaces it from listAddrs according to
        /// CurrentAllViewType.
        /// </summary>
        private PelrafenMainAreaAddr addr;
        /// <summary>
        /// The sub-tab strip of the current left-menu button, taken from listSubTabs by LoadSubTab.
        /// </summary>
        private PelrafenMainAreaSubTab subTab;
        /// <summary>
        /// The list for CurrentAllViewType, taken from listViews by InitListView; LoadList also
        /// publishes it through the ListView property.
        /// </summary>
        private PelrafenListView listView;
        /// <summary>
        /// Whichever header LoadList chose: the address bar for the four File_ view types, the
        /// sub-tab strip otherwise. It is first set by LoadList, so StopSearch and InitSearchStatus
        /// depend on a load having run.
        /// </summary>
        private PelrafenHeaderPanel headerPanel;
        /// <summary>
        /// Layout containers created in InitializeComponent; addressPanel, subTabPanel and
        /// listViewPanel are cleared and refilled with cached controls rather than rebuilt.
        /// </summary>
        private PelrafenPanel rightPanel;
        private PelrafenPanel listViewPanel;
        private PelrafenPanel addressPanel;
        private PelrafenPanel subTabPanel;
        private PelrafenPanel leftPanel;
        private PelrafenHomeLeftMenu homeLeftMenu;
        private PelrafenPanel menuSplitPanel;
        /// <summary>
        /// Toggle image for collapsing the left menu; hidden until the pointer moves over
        /// menuSplitPanel.
        /// </summary>
        private PictureBox picMenuSplit;

        //缓存表盘和子TabPanel
        private Dictionary<AllViewType, PelrafenListView> listViews = new Dictionary<AllViewType, PelrafenListView>();
        /// <summary>
        /// Keyed by left-menu button, not by view type: one strip holds the buttons for several
        /// view types, and SubTab_Click switches among them.
        /// </summary>
        private Dictionary<LeftMenuBtnType, PelrafenMainAreaSubTab> listSubTabs = new Dictionary<LeftMenuBtnType, PelrafenMainAreaSubTab>();
        /// <summary>
        /// Keyed by view type, so each file view keeps its own breadcrumb when the user switches
        /// away and comes back.
        /// </summary>
        private Dictionary<AllViewType, PelrafenMainAreaAddr> listAddrs = new Dictionary<AllViewType, PelrafenMainAreaAddr>();
        //左边菜单是否收起
        private bool _visableLeftPanel = true;
        /// <summary>
        /// Set true when InitListView creates a list and by the LoadView overloads, false when a
        /// cached list is reused.
        /// </summary>
        private bool _isNeedRefreshListView = false;

        /// <summary>
        /// Document operations used here for the temp cache folder name, file info, edit-type
        /// checks, locking, opening and preview.
        /// </summary>
        private BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        private Label lblSearchCount = new Label();
        private Color leftColor = Color.FromArgb(250, 250, 250);
        private Color rightColor = Color.White;

        /// <summary>
        /// Default panel: starts on enterprise files and, since isInitRoot defaults to true, loads
        /// the view inside InitializeComponent; SuspendLayout and ResumeLayout batch the layout of
        /// all controls added there.
        /// </summary>
        public PelrafenMainPanel() {
            this.SuspendLayout();
            CurrentTabTitleText = CultureHelper.GetValue("EnterpriseFiles");
            CurrentSelectedLeftMenuBtnType = LeftMenuBtnType.EDoc;
            InitializeComponent(CurrentSelectedLeftMenuBtnType);

            this.ResumeLayout();
        }
        /// <summary>
        /// Panel for a given file: the left menu starts on personal or enterprise files by
        /// FileType, and InitializeComponent is told not to load, so the caller must call a
        /// LoadView overload before data appears. LoadSubTab overwrites CurrentAllViewType unless
        /// that overload assigns the type again.
        /// </summary>
        public PelrafenMainPanel(FileEntity file, AllViewType type) {
            CurrentTabTitleText = file.FileName;
            CurrentAllViewType = type;
            if (file.FileType == FileEntityType.personal) {
                CurrentSelectedLeftMenuBtnType = LeftMenuBtnType.PDoc;
            } else {
                CurrentSelectedLeftMenuBtnType = LeftMenuBtnType.EDoc;
            }
            InitializeComponent(CurrentSelectedLeftMenuBtnType, false);
        }
        public PelrafenHomeLeftMenu HomeLeftMenu { get; set; }
        public PelrafenPanel LeftPanel { get; set; }
        public PelrafenPanel MenuSplitPanel { get; set; }
        public PictureBox PicMenuSplit { get; set; }
        public PelrafenMainAreaAddr MainAreaAddr { get; set; }
        /// <summary>
        /// Returns the field, so the value changes whenever LoadSubTab picks another cached strip.
        /// </summary>
        public PelrafenMainAreaSubTab MainAreaSubTabEx { get { return subTab; } }
        public PelrafenListView ListView { get; set; }
        public PelrafenPanel RightPanel { get; set; }
        public LeftMenuBtnType CurrentSelectedLeftMenuBtnType { get; set; }
        public FileModeType CurrentFileModeType { get; set; }
        public AllViewType CurrentAllViewType { get; set; }
        public string CurrentTabTitleText { get; set; }
        public bool IsCurrentPanel { get; set; }

        /// <summary>
        /// True while the left menu is expanded; PicMenuSplit_Click flips it.
        /// </summary>
        public bool VisableLeftPanel { get { return _visableLeftPanel; } set { _visableLeftPanel = value; } }

        #region 左侧菜单事件

        /// <summary>
        /// The collapse toggle appears while the pointer moves over the split strip and hides when
        /// it leaves the image.
        /// </summary>
        private void PicMenuSplit_MouseLeave(object sender, EventArgs e) {
            PicMenuSplit.Visible = false;
        }
        private void LeftMenuSplitPanel_MouseMove(object sender, EventArgs e) {
            PicMenuSplit.Visible = true;
        }
        /// <summary>
        /// Toggles the menu between 180 px wide, with ShowMenuStyle(false), and 36 px wide, with
        /// ShowMenuStyle called with no argument, then swaps the arrow image to match the new
        /// state.
        /// </summary>
        private void PicMenuSplit_Click(object sender, EventArgs e) {
            VisableLeftPanel = !VisableLeftPanel;
            if (VisableLeftPanel) {
                this.LeftPanel.Width = 180;
                HomeLeftMenu.ShowMenuStyle(false);
            } else {
                this.LeftPanel.Width = 36;
                HomeLeftMenu.ShowMenuStyle();
            }
            picMenuSplit.Image = VisableLeftPanel ? Res.button.leftmenu.meunleft : Res.button.leftmenu.meunright;
        }
        #endregion

        #region 列表功能
        //双击
        private void ListView_DoubleClick(object sender, EventArgs e) {
            // Grid double clicks carry the row's FileEntity in Row.Tag. Only error-free folders
            // are handled, and double-clicking the folder already open is ignored; other files do
            // nothing on this path.
            if (e != null && e is GridViewCellEventArgs) {
                if (((GridViewCellEventArgs)e).Row.Tag != null) {
                    FileEntity file = ((GridViewCellEventArgs)e).Row.Tag as FileEntity;
                    if (MyCache.currentFolderId == file.FileId) {
                        return;
                    }
                    if (string.IsNullOrEmpty(file.errorMsg) && file.IsFolder) {
                        LoadSubFolder(file, this.listView.IsSearchModel);
                        return;
                    }
                }
            } else if (e != null && e is EventArgsEx) {
                // Both the list and the left menu are wired to this handler. An empty EventSource
                // means open the document through RedirectDoc; any other source means jump to the
                // file's location.
                if (string.IsNullOrEmpty(((EventArgsEx)e).EventSource)) {
                    if (((EventArgsEx)e).file != null) {
                        FileEntity file = ((EventArgsEx)e).file;
                        RedirectDoc(file);
                        return;
                    }
                } else {
                    if (((EventArgsEx)e).file != null) {
                        FileEntity file = ((EventArgsEx)e).file;
                        RedirectToFile(file);
                    }
                }
            }
        }

        //编辑解锁文件
        private void RedirectDoc(FileEntity file) {
            // Folders are never opened for editing; they go straight to the location jump.
            if (file.IsFolder) {
                RedirectToFile(file);
                return;
            }
            if (file.write == true) {
                string tempCacheFolderName = _opreatorDoc.GetTempCacheFolderName(file);
                string str = MyCache.appStartRoot + @"\" + tempCacheFolderName + @"\";
                string name = string.Empty;
                string extension = string.Empty;
                // The entity is reloaded so its lock and write flags are current; shareId is taken
                // from the original object and copied onto the reloaded one.
                var t = file.shareId;
                file = _opreatorDoc.GetFileInfo(file.FileId, file.FileType, t);
                file.shareId = t;
                var isWrite = false;
                // The local name is the base name plus the FileId, and the extension is
                // lower-cased with its dot: "Report.DOCX" with FileId 42 gives "Report_42" and
                // ".docx". A name with no dot, or whose last dot is its first character, leaves
                // isWrite false.
                if (file.FileName.LastIndexOf('.') > 0) {
                    name = file.FileName.Substring(0, file.FileName.LastIndexOf('.')) + "_" + file.FileId;
                    extension = file.FileName.Substring(file.FileName.LastIndexOf('.')).ToLower();
                    // Only cache paths shorter than 247 characters are checked for an editable
                    // type; a longer path leaves isWrite false, and the file goes to
                    // RedirectToFile below.
                    if ((str + name + extension).Length < 247) {
                        isWrite = _opreatorDoc.GetEditType(file.FileName, extension);
                    }
                }
                // Editing is offered only for an editable type that is unlocked and writable;
                // otherwise control falls out of both blocks to the location jump.
                if (isWrite && file.FileLock == false && file.write == true) {
                   
                        // By default the file is edited without asking; when the
                        // IsinteractDownloadFileId setting is positive, a dialog shows the name
                        // and the enterprise or personal path and returns edit, preview or cancel.
                        bool isReValue = true;
                        bool isCancel = false;
                    //是否弹出交互弹框（配置项判断）
                    if (MyCache.IsinteractDownloadFileId > 0) {
                        //获取下载路径
                        string downloadfilepath = string.Empty;
                        if (file.FileType == FileEntityType.enterprise) {
                            downloadfilepath = CultureHelper.GetValue("EnterpriseFiles") + file.Path;
                        } else {
                            downloadfilepath = CultureHelper.GetValue("PersonalFiles") + file.Path;
                        }
                        var fid = new FrmIsinteractDownload(file.FileName, downloadfilepath);
                        fid.ShowDialog();
                        isReValue = fid.isReValue;
                        isCancel = fid.isCancel;
                    }
                    // Cancel does nothing. Edit locks first and opens only if locking succeeded
                    // and the file is not being edited offline. The read-only choice opens a
                    // preview. All three return without the location jump.
                    if (isCancel) { }//不执行
                    else if (isReValue) { //双击编辑
                        FileStatusLock(file);
                        // FileLock was false on entry, as checked above, so it is true here only
                        // when FileStatusLock obtained the lock.
                        if (file.FileLock && !_opreatorDoc.IsCkOfflineEditing(file.FileId)) {
                            _opreatorDoc.OpenFileClick(file, str, name, extension, 0, file.ParentFolderId);
                        }
                    } else { //只读下转
                        _opreatorDoc.PreViewDoc(file);
                    }
                   return;
                }
            }
            RedirectToFile(file);
        }
        /// <summary>
        /// Locks on the server and, when that succeeds, marks the entity and stores it in the
        /// enterprise repository. The icon is changed on the grid row whose entity has the same
        /// FileId, if the grid shows it.
        /// </summary>
        private void FileStatusLock(FileEntity file) {
            if (!_opreatorDoc.LockDocById(file.FileId, DtoConverter.ToFileType(file.FileType))) {
                return;
            }
            file.FileLock = true;
            MyCache.GetEnterpriseRepo().Replace(file);
            RadGridView gv = this.ListView.GridView;
            // Looks up the grid row showing the same FileId; when gv is null or no row matches,
            // only the repository copy has been updated.
            var row = gv == null ? null : gv.Rows.FirstOrDefault(r => r.Tag is FileEntity && ((FileEntity)r.Tag).FileId == file.FileId);
            if (row != null) {
                var selFile = (FileEntity)row.Tag;
                string fileExt = Path.GetExtension(selFile.FileName);
                int index = FormHelper.GetImage(false, fileExt, true, false, false, false) + 1;
                row.Cells[0].Value = Image.FromFile(BaseOpreator.imgPath + index + ".png");
                selFile.FileLock = true;
                row.Tag = selFile;
            }
        }
        #endregion
        #region 跳转方法
        /// <summary>
        /// 双击跳转
        /// </summary>
        /// <param name="file"></param>
        public void RedirectToFile(FileEntity file) {
            // Switches to the enterprise or personal file view and selects the matching menu
            // button, which LoadView reads back from HomeLeftMenu.
            if (file != null) {
                if (file.FileType == FileEntityType.enterprise) {
                    CurrentAllViewType = AllViewType.File_EDoc;
                    this.homeLeftMenu.SetSelectedItem(LeftMenuBtnType.EDoc);
                    this.CurrentTabTitleText = CultureHelper.GetValue("EnterpriseFiles");
                } else {
                    CurrentAllViewType = AllViewType.File_PDoc;
                    this.homeLeftMenu.SetSelectedItem(LeftMenuBtnType.PDoc);
                    this.CurrentTabTitleText = CultureHelper.GetValue("PersonalFiles");
                }
            }
            // The title is the parent folder's name: for Path "/A/B/doc.txt", path becomes "/A/B",
            // position is 3 and the title "B". For "/doc.txt" path is empty and the title set
            // above is kept.
            string path = file.Path.Substring(0, file.Path.LastIndexOf('/'));
            //取出标签名称
            int position = path.LastIndexOf('/') + 1;
            CurrentTabTitleText = !string.IsNullOrEmpty(path) ? path.Substring(position) : this.CurrentTabTitleText;
            // The search-style overload with the file's own id opens the parent folder, because
            // LoadList uses ParentFolderId in search mode, with SearchKeyFileId set to this file.
            LoadView(file, CurrentAllViewType, file.FileId);
        }

        /// <summary>
        /// Enters a folder from the grid. In search mode the folder is appended to the current
        /// breadcrumb; otherwise the view's address bar is reinitialised from the folder and
        /// reinserted. Search state is then cleared and the folder name sent as the tab title.
        /// </summary>
        private void LoadSubFolder(FileEntity file, bool isSearchModel) {
            if (file != null && file.IsFolder) {
                MyCache.currentFolderId = file.FileId;
                this.CurrentTabTitleText = file.FileName;
                if (isSearchModel) {
                    addr.AddAddress(file);
                } else {
                    InitAddr(file);
                    addressPanel.Controls.Clear();
                    addressPanel.Controls.Add(addr);
                }
                InitSearchStatus();
                NotifyChangedTitleEvent(file.FileName, CurrentAllViewType);
            }
        }
        /// <summary>
        /// Clears the list's search fields, then ends search on the current header's box.
        /// </summary>
        private void InitSearchStatus() {
            listView.IsSearchModel = false;
            this.listView.SearchKeyFileId = 0;
            this.listView.SearchKey = string.Empty;
            StopSearch();
        }

        /// <summary>
        /// Breadcrumb click. The address bar is told whether the list is busy, and clicks during a
        /// load are dropped so two loads don't overlap. pathId must parse as a long; the id goes to
        /// both MyCache and the list before LoadData(true).
        /// </summary>
        private void Addr_MainAreaAddrClick(string pathId, string pathName) {
            addr.IsLoadingData = listView.IsLoadingData;
            if (!listView.IsLoadingData) {
                long currentFolderId = long.Parse(pathId);
                NotifyChangedTitleEvent(pathName, CurrentAllViewType);
                MyCache.currentFolderId = currentFolderId;
                listView.CurrentFolderId = currentFolderId;
                this.listView.LoadData(true);
            }
        }
        private void HomeLeftMenu_Click(object sender, EventArgs e) {
            PelrafenHomeLeftMenu LeftMenuBtn = (PelrafenHomeLeftMenu)sender;
            //点击左边菜单
            LeftMenu_Click(LeftMenuBtn);
        }

        public void LeftMenu_Click(PelrafenHomeLeftMenu leftBtn, bool skip = true) {
            // Reloads only when a different button is chosen, unless skip is false, which forces a
            // reload of the same button.
            if (CurrentSelectedLeftMenuBtnType != leftBtn.CurrentSelectedItem.SelectedLeftMenuBtnType | !skip) {
                CurrentTabTitleText = leftBtn.CurrentSelectedItem.Text;
                CurrentSelectedLeftMenuBtnType = leftBtn.CurrentSelectedItem.SelectedLeftMenuBtnType;
                // The cached folder id is reset before loading; LoadList later replaces it with
                // the new list's CurrentFolderId.
                MyCache.currentFolderId = -100;
                LoadView();
            }
        }

        /// <summary>
        /// 初始加载
        /// </summary>
        public void LoadView() {
            // The type passed here is only the first selection of a newly created strip.
            // LoadSubTab then sets CurrentAllViewType from the strip's selected button, so going
            // back to a menu restores its last sub-tab.
            InitSubTab(CurrentAllViewType);
            InitListView();
            LoadList();
            // Runs after LoadList because LoadList picks headerPanel.
            headerPanel.IsSearchModle(this.headerPanel.CurrentSearchBox.IsSearchStart);
        }
        /// <summary>
        /// Opens a file view at a folder. InitSubTab overwrites CurrentAllViewType from the strip,
        /// so the requested type is assigned again; the file mode still comes from the strip's
        /// selected button.
        /// </summary>
        public void LoadView(FileEntity file, AllViewType type) {
            InitSubTab(type);
            CurrentAllViewType = type;
            CurrentFileModeType = subTab.CurrentSelBtn.TabFileModeType;
            InitListView(file);
            _isNeedRefreshListView = true;
            LoadList(file);
            headerPanel.IsSearchModle(false);
        }
        /// <summary>
        /// Starts or refreshes a search in the list already shown; neither the view type nor the
        /// list changes.
        /// </summary>
        public void LoadView(string searchKey, bool isSearchStart) {
            listView.IsSearchModel = isSearchStart;
            listView.SearchKey = searchKey;
            _isNeedRefreshListView = true;
            LoadSearchList();
        }
        /// <summary>
        /// Jump-to-file load. The menu button is read from HomeLeftMenu, just set by
        /// RedirectToFile, so LoadSubTab uses that menu's strip. DefaultSelBtn selects the button
        /// for type before the file mode is read from it.
        /// </summary>
        public void LoadView(FileEntity file, AllViewType type, long searchKeyFileId) {
            CurrentSelectedLeftMenuBtnType = HomeLeftMenu.CurrentSelectedItem.SelectedLeftMenuBtnType;
            InitSubTab(type);
            subTab.DefaultSelBtn(type);
            CurrentAllViewType = type;
            CurrentFileModeType = subTab.CurrentSelBtn.TabFileModeType;
            InitListView(file, true);
            // StopSearch empties SearchKey before search mode is switched on, so LoadList keeps
            // the folder title rather than the Search title while still opening ParentFolderId.
            StopSearch();
            listView.IsSearchModel = true;
            listView.SearchKeyFileId = searchKeyFileId;
            _isNeedRefreshListView = true;
            LoadList(file);
            headerPanel.IsSearchModle(false);
        }
        private void StopSearch() {
            this.listView.SearchKey = string.Empty;
            this.headerPanel.IsSearchModle(false);
            this.headerPanel.CurrentSearchBox.IsSearchStart = false;
            this.headerPanel.CurrentSearchBox.IsSearchEnd = true;
        }
        #endregion
        #region 初始化header
        /// <summary>
        /// SubTab点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SubTab_Click(object sender, EventArgs e) {
            // Switches among the view types of the current strip; the strip stays, so only the
            // list is looked up and loaded.
            PelrafenMainAreaSubTab subtab = (PelrafenMainAreaSubTab)sender;
            CurrentTabTitleText = subtab.ActiveControl.Text;
            CurrentAllViewType = subtab.CurrentSelBtn.TabCurrentAllViewType;
            CurrentFileModeType = subtab.CurrentSelBtn.TabFileModeType;
            InitListView();
            LoadList();
        }

        //Adress
        private void InitAddr(FileEntity file) {
            // Root label for the breadcrumb; view types not listed get an empty label.
            var addrType = string.Empty;
            switch (CurrentAllViewType) {
                case AllViewType.File_EDoc: addrType = CultureHelper.GetValue("EnterpriseFiles"); break;
                case AllViewType.File_PDoc: addrType = CultureHelper.GetValue("PersonalFiles"); break;
                case AllViewType.File_PShareToMeDoc: addrType = CultureHelper.GetValue("ShareToMeFiles"); break;
                case AllViewType.File_POwnerDoc: addrType = CultureHelper.GetValue("PersonalFiles"); break;
                default: break;
            }
            // Handlers are attached only when an address bar is created, so a bar reused from the
            // cache is never subscribed twice. With a null file a cached bar keeps its previous
            // path.
            if (!listAddrs.Keys.Contains(CurrentAllViewType)) {
                addr = new PelrafenMainAreaAddr(addrType);
                if (file != null) {
                    addr.InitAddress(file, listView.IsSearchModel);
                }
                addr.MainAreaAddrClick += new PelrafenDelegate.NotifyAddrClickHandler(Addr_MainAreaAddrClick);
                addr.DoubleClick += new EventHandler(SubTab_DoubleClick);
                listAddrs.Add(CurrentAllViewType, addr);
            } else {
                addr = listAddrs[CurrentAllViewType];
                if (file != null) {
                    addr.InitAddress(file, listView.IsSearchModel);
                }
            }
            // The tab title follows the breadcrumb's current folder name.
            CurrentTabTitleText = addr.FilePath.CurrentPathName;
        }
        /// <summary>
        /// The flags are cleared first, so SubTab_DoubleClick sees IsSearchStart false and reloads
        /// the full view rather than running the search again.
        /// </summary>
        private void Addr_SearchEndEvent(PelrafenHeaderPanel currentAddr) {
            currentAddr.CurrentSearchBox.IsSearchEnd = true;
            currentAddr.CurrentSearchBox.IsSearchStart = false;
            this.SubTab_DoubleClick(currentAddr, null);
        }
        //subtab
        private void InitSubTab(AllViewType viewType = AllViewType.None) {
            // Personal views hide the strip, but it is still placed in the panel; visibility uses
            // CurrentAllViewType as LoadSubTab just set it.
            LoadSubTab(viewType);
            switch (CurrentAllViewType) {
                case AllViewType.File_POwnerDoc:
                case AllViewType.File_PDoc:
                    subTabPanel.Visible = false;
                    break;
                default:
                    subTabPanel.Visible = true;
                    break;
            }
            subTabPanel.Controls.Clear();
            subTabPanel.Controls.Add(subTab);
        }
        private void LoadSubTab(AllViewType viewType) {
            // One strip per left-menu button, created on first use with viewType as its first
            // selection and cached with its click handlers.
            if (!listSubTabs.Keys.Contains(CurrentSelectedLeftMenuBtnType)) {
                subTab = new PelrafenMainAreaSubTab(CurrentSelectedLeftMenuBtnType, viewType);
                subTab.Click += new EventHandler(SubTab_Click);
                subTab.DoubleClick += new EventHandler(SubTab_DoubleClick);
                listSubTabs.Add(CurrentSelectedLeftMenuBtnType, subTab);
            } else {
                subTab = listSubTabs[CurrentSelectedLeftMenuBtnType];
            }
            // For the Offline button the title is not taken from the strip's button text.
            if (CurrentSelectedLeftMenuBtnType != LeftMenuBtnType.Offline) {
                CurrentTabTitleText = subTab.CurrentSelBtn.Text;
            }
            CurrentAllViewType = subTab.CurrentSelBtn.TabCurrentAllViewType;
            CurrentFileModeType = subTab.CurrentSelBtn.TabFileModeType;
        }
        /// <summary>
        /// Also wired to address bars. While a search runs it repeats the search through
        /// LoadView(searchKey, ...); otherwise it clears search state and reloads the current view
        /// from its strip.
        /// </summary>
        private void SubTab_DoubleClick(object sender, EventArgs e) {
            if (this.headerPanel.CurrentSearchBox.IsSearchStart) {
                LoadView(this.headerPanel.CurrentSearchBox.SearchKey, this.headerPanel.CurrentSearchBox.IsSearchStart);
                return;
            }
            InitSearchStatus();
            LoadView();
        }

        #endregion
        //Listview
        /// <summary>
        /// 获取对应模式下的Listview
        /// </summary>
        private void InitListView(FileEntity file = null, bool isInitAddr = false) {
            // For the listed view types a list is created on first use with the handlers that type
            // supports; approval and message lists get no search or transmission handlers. A
            // cached list is returned as it is.
            if (!listViews.Keys.Contains(CurrentAllViewType)) {
                switch (CurrentAllViewType) {
                    case AllViewType.Approval_WatingApproval:
                    case AllViewType.Approval_Approved:
                    case AllViewType.Approval_MyApproval:
                        listView = new GvApprovedDoc(CurrentAllViewType);
                        break;
                    case AllViewType.CollectDoc_E:
                        listView = new GvCollectDoc(CurrentAllViewType);
                        listView.SearchCompleteEvent += new PelrafenDelegate.NotifySearchCompleteHandler(ListView_SearchCompleteEvent);
                        break;
                    case AllViewType.File_EDoc:
                    case AllViewType.File_PDoc:
                    case AllViewType.File_POwnerDoc:
                    case AllViewType.File_PShareToMeDoc:
                        listView = new GvDocInfo(CurrentAllViewType, CurrentFileModeType);
                        listView.SearchCompleteEvent += new PelrafenDelegate.NotifySearchCompleteHandler(ListView_SearchCompleteEvent);
                        listView.OpentTabEvent += new PelrafenDelegate.NotifyOpentTabHandler(ListView_OpentTabEvent);
                        listView.TransmissionTaskCompleteEvent += new PelrafenDelegate.NotifyTransmissionTaskCompleteHandler(ListView_TransmissionTaskCompleteEvent);
                        listView.OfflineTransmissionTaskEvent += new PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler(ListView_OfflineTransmissionTaskCompleteEvent);
                        break;
                    case AllViewType.LinksDoc_E:
                    case AllViewType.LinksDoc_P:
                        listView = new GvLinksDoc(CurrentAllViewType);
                        listView.SearchCompleteEvent += new PelrafenDelegate.NotifySearchCompleteHandler(ListView_SearchCompleteEvent);
                        break;
                    case AllViewType.Msg_FileMsg:
                    case AllViewType.Msg_ShareMsg:
                    case AllViewType.Msg_SysMsg:
                        listView = new GvMsgCenter(CurrentAllViewType);
                        break;
                    case AllViewType.Offline_E:
                    case AllViewType.Offline_P:
                        listView = new List.GvOfflineDoc();
                        listView.OfflineTransmissionTaskEvent += new PelrafenDelegate.NotifyOfflineTransmissionTaskCompleteHandler(ListView_OfflineTransmissionTaskCompleteEvent);
                        listView.SearchCompleteEvent += new PelrafenDelegate.NotifySearchCompleteHandler(ListView_SearchCompleteEvent);
                        break;
                    case AllViewType.Recycle_E:
                    case AllViewType.Recycle_P:
                        listView = new GvRecycleDoc(CurrentAllViewType);
                        listView.SearchCompleteEvent += new PelrafenDelegate.NotifySearchCompleteHandler(ListView_SearchCompleteEvent);
                        break;
                    case AllViewType.ShareDoc_P:
                        listView = new GvShareDoc(CurrentAllViewType);
                        listView.SearchCompleteEvent += new PelrafenDelegate.NotifySearchCompleteHandler(ListView_SearchCompleteEvent);
                        break;
                    default:
                        break;
                }
                listView.Dock = DockStyle.Fill;
                listView.DoubleClick += new EventHandler(ListView_DoubleClick);
                listViews.Add(CurrentAllViewType, listView);
                _isNeedRefreshListView = true;
            } else {
                _isNeedRefreshListView = false;
                listView = listViews[CurrentAllViewType];
            }
        }

        /// <summary>
        /// Results from a list that is no longer the current view are ignored. The event may arrive
        /// off the UI thread, so the header update goes through Invoke when needed.
        /// </summary>
        private void ListView_SearchCompleteEvent(AllViewType type, string serarchKey, long _resultCount) {
            if (this.CurrentAllViewType == type) {
                if (this.InvokeRequired) {
                    this.Invoke(new MethodInvoker(() => {
                        this.headerPanel.CurrentSearchBox.SearchResult.LoadSearchResult(AllViewTypeValue.AllViewTypeValueStr[type], serarchKey, _resultCount);
                    }));
                    return;
                } else {
                    this.headerPanel.CurrentSearchBox.SearchResult.LoadSearchResult(AllViewTypeValue.AllViewTypeValueStr[type], serarchKey, _resultCount);
                }
            }
        }
        private void InitSearchResult(long _resultCount) {
            lblSearchCount.ForeColor = Color.FromArgb(102, 102, 102);
            lblSearchCount.Text = string.Format(CultureHelper.GetValue("SearchCount"), _resultCount);
            lblSearchCount.AutoSize = true;
            lblSearchCount.Font = MyCache.font12;
            lblSearchCount.Location = new Point(15, 15);
        }

        /// <summary>
        /// Places the list and picks the header: file views show the address bar, other views hide
        /// it and use the strip. In normal mode file is the folder to open; in search mode its
        /// parent is opened. With a null file the list keeps its own CurrentFolderId.
        /// </summary>
        private void LoadList(FileEntity file = null) {
            listViewPanel.Controls.Clear();
            listViewPanel.Controls.Add(listView);
            switch (CurrentAllViewType) {
                case AllViewType.File_EDoc:
                case AllViewType.File_PDoc:
                case AllViewType.File_POwnerDoc:
                case AllViewType.File_PShareToMeDoc:
                    InitAddr(file);
                    AddNewAddr(addr);
                    if (file != null) {
                        if (!listView.IsSearchModel) {
                            listView.CurrentFolderId = file.FileId;
                        } else {
                            listView.CurrentFolderId = file.ParentFolderId;
                        }
                        listView.ShareId = file.shareId;
                    }
                    headerPanel = addr;
                    break;
                default:
                    addressPanel.Visible = false;
                    headerPanel = subTab;
                    break;
            }
            // Headers are cached and reused, so the handler is removed before being added;
            // delegates with the same target and method compare equal, which leaves one
            // subscription.
            headerPanel.SearchEndEvent -= new PelrafenDelegate.NotifySearchEnd(Addr_SearchEndEvent);
            headerPanel.SearchEndEvent += new PelrafenDelegate.NotifySearchEnd(Addr_SearchEndEvent);


            ListView = listView;
            // MyCache.currentFolderId mirrors the loaded list's folder; ListView_DoubleClick
            // compares against it.
            MyCache.currentFolderId = listView.CurrentFolderId;

            // The Search title appears only in search mode with a text key; a jump-to-file load,
            // in search mode with an empty key, keeps the folder title.
            CurrentTabTitleText = listView.IsSearchModel && !string.IsNullOrEmpty(listView.SearchKey) ? CultureHelper.GetValue("Search") : this.CurrentTabTitleText;

            if (NotifyChangedTitleEvent != null) {
                NotifyChangedTitleEvent(CurrentTabTitleText, CurrentAllViewType);
            }

            listView.LoadData();

        }
        private void AddNewAddr(Control addrPanel) {
            addressPanel.Visible = true;
            addressPanel.Controls.Clear();
            addressPanel.Controls.Add(addrPanel);
        }
        /// <summary>
        /// Search reuses the current list: the title becomes Search, the list reloads with the
        /// SearchKey set by LoadView, and the header switches to search mode.
        /// </summary>
        private void LoadSearchList() {
            CurrentTabTitleText = CultureHelper.GetValue("Search");
            if (NotifyChangedTitleEvent != null) {
                NotifyChangedTitleEvent(CurrentTabTitleText, CurrentAllViewType);
            }
            listView.LoadData();
            headerPanel.IsSearchModle(true);
        }
        /// <summary>
        /// 线上线下状态切换，通知首页执行下线
        /// </summary>
        /// <param name="transmissionType"></param>
        /// <param name="isAddNewTask"></param>
        private void ListView_OfflineTransmissionTaskCompleteEvent(int transmissionType, bool isAddNewTask = false) {
            // Forwarded through a static event, so subscribers hear from the lists of every panel
            // instance.
            MainOfflineTransmissionTaskCompleteEvent(transmissionType, isAddNewTask);
        }
        /// <summary>
        /// 传输任务完成事件
        /// </summary>
        private void ListView_TransmissionTaskCompleteEvent(int transmissionType, bool isAddNewTask = false) {
            // Forwarded the same way, through a static event shared by all panel instances.
            MainTransmissionTaskCompleteEvent(transmissionType, isAddNewTask);
        }

        /// <summary>
        /// 打开Tab
        /// </summary>
        private void ListView_OpentTabEvent(FileEntity file) {
            // Passes the file, the current title and view type outward so another panel can be
            // opened for it.
            NotifyCopyMainPanelEvent(file, CurrentTabTitleText, CurrentAllViewType);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The cached headers not shown at the moment stop their timers too.
                foreach (var addr in listAddrs.Values) {
                    addr.Dispose();
                }
                foreach (var subTab in listSubTabs.Values) {
                    subTab.Dispose();
                }
            }
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout in code. Docking runs from the last added control backwards:
        /// leftPanel, added last, takes the left edge before rightPanel fills the rest. Inside
        /// rightPanel the split strip docks left first, then subTabPanel on top, addressPanel under
        /// it, and listViewPanel fills the remainder. The menu's DoubleClick shares
        /// ListView_DoubleClick. With isInitRoot false nothing loads until the caller calls
        /// LoadView.
        /// </summary>
        private void InitializeComponent(LeftMenuBtnType leftMenuBtnType, bool isInitRoot = true) {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.Dock = DockStyle.Fill;

            this.rightPanel = new PelrafenPanel();
            this.leftPanel = new PelrafenPanel();
            this.homeLeftMenu = new PelrafenHomeLeftMenu(leftMenuBtnType);
            this.menuSplitPanel = new PelrafenPanel();
            this.picMenuSplit = new PictureBox();
            this.addressPanel = new PelrafenPanel();
            this.subTabPanel = new PelrafenPanel();
            this.listViewPanel = new PelrafenPanel();

            this.addressPanel.Dock = DockStyle.Top;
            this.addressPanel.Height = 50;
            this.addressPanel.Visible = false;

            this.subTabPanel.Dock = DockStyle.Top;
            this.subTabPanel.Height = 50;

            this.listViewPanel.Dock = DockStyle.Fill;

            this.homeLeftMenu.Size = new Size(180, 650);

            this.leftPanel.Dock = DockStyle.Left;
            this.leftPanel.Width = 180;
            this.leftPanel.BackColor = leftColor;
            this.leftPanel.Controls.Add(this.homeLeftMenu);

            this.rightPanel.Dock = DockStyle.Fill;
            this.rightPanel.BackColor = rightColor;

            this.menuSplitPanel.Dock = DockStyle.Left;
            this.menuSplitPanel.Width = 14;

            this.picMenuSplit.Dock = DockStyle.Fill;
            this.picMenuSplit.Image = Res.button.leftmenu.meunleft;
            this.picMenuSplit.Visible = false;
            this.picMenuSplit.SizeMode = PictureBoxSizeMode.CenterImage;

            this.rightPanel.Controls.Add(this.listViewPanel);
            this.rightPanel.Controls.Add(this.addressPanel);
            this.rightPanel.Controls.Add(this.subTabPanel);
            this.menuSplitPanel.Controls.Add(this.picMenuSplit);
            this.menuSplitPanel.Tag = this.homeLeftMenu;
            this.rightPanel.Controls.Add(this.menuSplitPanel);
            this.Controls.Add(this.rightPanel);
            this.Controls.Add(this.leftPanel);

            this.homeLeftMenu.Click += new EventHandler(HomeLeftMenu_Click);
            this.homeLeftMenu.DoubleClick += new EventHandler(ListView_DoubleClick);
            this.menuSplitPanel.MouseMove += new MouseEventHandler(LeftMenuSplitPanel_MouseMove);

            this.picMenuSplit.Tag = true;
            this.picMenuSplit.Name = "picMenuSplit";
            this.picMenuSplit.Click += new EventHandler(PicMenuSplit_Click);
            this.picMenuSplit.MouseLeave += new EventHandler(PicMenuSplit_MouseLeave);

            PicMenuSplit = this.picMenuSplit;
            HomeLeftMenu = this.homeLeftMenu;
            LeftPanel = this.leftPanel;
            if (isInitRoot) {
                LoadView();
            }
        }
    }
}
