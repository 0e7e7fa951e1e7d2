/*
 * A WinForms header bar that shows a breadcrumb path to the current folder and, in search mode, a
 * search-result area in its place. A FilePath object holds the path segments and their labels, and
 * InitAddressLabel places those labels on addrPanel. It shows every segment at its stored position
 * when the path fits, or else the root, an ellipsis and as many trailing segments as fit. Segment
 * clicks and the back button notify MainAreaAddrClick before the path is trimmed, and the trimming
 * is skipped while IsLoadingData is true. _isEllips records which layout is on screen, and the add
 * and remove paths edit controls in place only while it is false and the path still fits.
 */
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    /// <summary>
    /// 主区域搜索框
    /// </summary>
    [Serializable]
    public class PelrafenMainAreaAddr : PelrafenHeaderPanel
    {
        private readonly string _ModuleName = "PelrafenMainAreaAddr";
        /// <summary>
        /// True while the collapsed layout (root, ellipsis, tail) is shown. AddAddress,
        /// LblAddress_Click and PicBack_Click read it to choose between editing controls in place
        /// and a full relayout.
        /// </summary>
        private bool _isEllips = false;
        private FilePath _filePath;
        private PelrafenSearchBox _currentSearchBox;
        public event PelrafenDelegate.NotifyAddrClickHandler MainAreaAddrClick;
        /// <summary>
        /// When true, the click handlers still notify subscribers but leave the path and its labels
        /// unchanged.
        /// </summary>
        private bool _isLoadingData = false;
        /// <summary>
        /// Set by IsSearchModle; while true, PicBack_Click does nothing.
        /// </summary>
        private bool _isSearchModle = false;

        private System.Windows.Forms.Label lblBottomLine;
        private PelrafenPanel addrPanel;
        public PelrafenSearchBox searchBox;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 构造函数
        /// </summary>
        public PelrafenMainAreaAddr(string rootName)
        {
            this.Height = 50;
            this.Width = 500;
            this.Dock = DockStyle.Fill;
            this.Padding = new Padding(10, 0, 0, 0);

            InitializeComponent();

            addrPanel = new PelrafenPanel();
            addrPanel.Dock = DockStyle.Fill;

            searchBox = new PelrafenSearchBox();
            searchBox.DoubleClick += new EventHandler(SearchBox_Click);
            // The search box's result control is hosted in searchResultPanel rather than beside
            // the box, so IsSearchModle can show it in place of the address panel.
            searchResultPanel.Controls.Add(searchBox.SearchResult);
            panelSearch.Controls.Add(searchBox);
            _currentSearchBox = searchBox;

            /***初始化底部线***/
            lblBottomLine = new Label();
            lblBottomLine.Height = 1;
            lblBottomLine.BackColor = Color.FromArgb(203, 203, 203);
            lblBottomLine.Dock = DockStyle.Bottom;

            // Must run after addrPanel is created, because InitAddressLabel clears and fills that
            // panel.
            CreateAddress(rootName);
            // WinForms lays out docked controls from the last added back to the first, so
            // lblBottomLine claims the bottom edge before the others, and the Fill-docked
            // addrPanel, added first, takes what remains.
            this.Controls.Add(addrPanel);
            this.Controls.Add(searchResultPanel);
            this.Controls.Add(panBack);
            this.Controls.Add(panelSearch);
            this.Controls.Add(panelTask);
            this.Controls.Add(lblBottomLine);
        }

        private void SearchBox_Click(object sender, EventArgs e)
        {
            // Re-raises a double-click on the search box as this control's own DoubleClick, so
            // subscribers of the header receive it.
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// 当前搜索框
        /// </summary>
        public override PelrafenSearchBox CurrentSearchBox
        {
            get { return _currentSearchBox; }
            set { _currentSearchBox = value; }
        }

        /// <summary>
        /// 是否是搜索模式
        /// </summary>
        /// <param name="isSearchModle"></param>
        public override void IsSearchModle(bool isSearchModle)
        {
            // The two areas share the same space, so exactly one of them is visible.
            searchResultPanel.Visible = isSearchModle;
            addrPanel.Visible = !isSearchModle;
            _isSearchModle = isSearchModle;
        }

        public override void LoadSearchResult(string searchDir, string searchKeyWord, long searchResultCount)
        {
            searchBox.SearchResult.LoadSearchResult(searchDir, searchKeyWord, searchResultCount);
        }

        /// <summary>
        /// 初始化顶部文件路径栏
        /// </summary>
        public void CreateAddress(string rootName)
        {
            // Replaces the whole path object, and the click handler is attached to the new
            // instance so its segment clicks reach LblAddress_Click.
            this.FilePath = FilePath.CreateRootPath(rootName);
            this.FilePath.AddrClick += new PelrafenDelegate.NotifyAddrClickHandler(LblAddress_Click);
            InitAddressLabel(this.FilePath);
        }

        /// <summary>
        /// 初始化顶部文件路径栏
        /// </summary>
        /// <param name="pathNames">路径名集合</param>
        /// <param name="pathIds">路径Id集合</param>
        public void CreateAddress(string rootName, string[] pathNames, string[] pathIds)
        {
            // Same as the root-only overload, but the path starts with the given segments;
            // pathNames and pathIds are passed on together as parallel arrays.
            this.FilePath = FilePath.CreateRootPath(rootName, pathNames, pathIds);
            this.FilePath.AddrClick += new PelrafenDelegate.NotifyAddrClickHandler(LblAddress_Click);
            InitAddressLabel(this.FilePath);
        }

        /// <summary>
        /// 增加一个lable路径
        /// </summary>
        public void AddAddress(FileEntity file)
        {
            AddAddress(file.FileName, file.FileId.ToString());
        }

        /// <summary>
        /// 增加一个lable路径
        /// </summary>
        public void AddAddress(string pathName, string pathId)
        {
            // Add returns the FilePath to use from now on, so the result is assigned back.
            this.FilePath = this.FilePath.Add(pathName, pathId);
            // Fast path: if the full layout is showing and the new last position plus the back
            // button still fits, only the new label and its separator are appended. Otherwise a
            // rebuild may switch to the collapsed layout.
            if (addrPanel.Width - panBack.Width > this.FilePath.LastLocaltionX && !_isEllips)
            {
                addrPanel.SuspendLayout();
                addrPanel.Controls.Add(this.FilePath.CurrentLabel);
                addrPanel.Controls.Add(this.FilePath.CurrentSLabel);
                addrPanel.ResumeLayout();
            }
            else
            {
                //重新布局
                InitAddressLabel(this.FilePath);
            }
        }

        /// <summary>
        /// 初始化路径栏
        /// </summary>
        /// <param name="file"></param>
        /// <param name="isSearchModel"></param>
        public void InitAddress(FileEntity file, bool isSearchModel = false)
        {
            // Clears any pending removal lists and trims the path back to the root before
            // rebuilding it from the file.
            this.FilePath.ListRemoveAddressLabel.Clear();
            this.FilePath.ListRemoveSeparatorLabel.Clear();
            this.FilePath.RemoveAfterById((-100).ToString());//-100表示根目录
            if (isSearchModel)
            {
                // A file whose parent is the root adds no segments beyond the root.
                if (file.ParentFolderId != -100)
                {
                    // Takes the folders between the root and the file. For example, Path
                    // "/a/b/c.txt" has its last '/' at index 4, so Substring(1, 3) gives "a/b" and
                    // the names ["a","b"]. fullPath is split the same way to get the matching ids.
                    string[] pathNames = file.Path.Substring(1, file.Path.LastIndexOf('/') - 1).Split('/');
                    string[] fullPathIds = file.fullPath.Substring(1, file.fullPath.LastIndexOf('/') - 1).Split('/');
                    this.FilePath = this.FilePath.AddAfter(pathNames, fullPathIds);
                }
            }
            else
            {
                // A folder contributes its whole path, itself included, while a file drops its own
                // name. A file directly under the root has its last '/' at index 0 and adds
                // nothing, which also avoids a negative Substring length.
                if (file.IsFolder || file.Path.LastIndexOf('/') > 0)
                {
                    string[] pathNames = file.IsFolder ? file.Path.Substring(1).Split('/') : file.Path.Substring(1, file.Path.LastIndexOf('/') - 1).Split('/');
                    string[] fullPathIds = file.IsFolder ? file.fullPath.Substring(1).Split('/') : file.fullPath.Substring(1, file.fullPath.LastIndexOf('/') - 1).Split('/');
                    this.FilePath = this.FilePath.AddAfter(pathNames, fullPathIds);
                }
            }
            InitAddressLabel(this.FilePath);
        }

        /// <summary>
        /// 初始化路径栏
        /// </summary>
        private void InitAddressLabel(FilePath filePath)
        {
            PelrafenAddressLabel pelrafenLabel = null;
            PelrafenAddressLabel pelrafenSeparatorLabel = null;
            addrPanel.SuspendLayout();
            addrPanel.Controls.Clear();

            // A panel narrower than 300 pixels, such as one not yet sized, is treated as 300 wide.
            var panelWidth = (addrPanel.Width < 300 ? 300 : addrPanel.Width);
            // LastLocaltionX is taken as the right edge of the last segment, and panBack's width
            // is reserved beside the path.
            if (panelWidth - panBack.Width > filePath.LastLocaltionX)//判断容器是否够长度展示全部内容
            {
                _isEllips = false;
                // Indexes 1 to CurrentIndex are used. LocaltionX serves as each label's right
                // edge, so Width is subtracted to get its left position.
                for (int i = 1; i <= filePath.CurrentIndex; i++)
                {
                    pelrafenLabel = filePath.ListAddressLabel[i];
                    pelrafenSeparatorLabel = filePath.ListSeparatorLabel[i];

                    pelrafenLabel.Location = new Point(pelrafenLabel.LocaltionX - pelrafenLabel.Width, pelrafenLabel.Location.Y);
                    pelrafenSeparatorLabel.Location = new Point(pelrafenSeparatorLabel.LocaltionX - pelrafenSeparatorLabel.Width, pelrafenSeparatorLabel.Location.Y);
                    addrPanel.Controls.Add(pelrafenLabel);
                    addrPanel.Controls.Add(pelrafenSeparatorLabel);
                }
            }
            else
            {
                _isEllips = true;
                int n = 0, startX = 5, count = 0;
                pelrafenLabel = filePath.ListAddressLabel[1];

                // Keys give display order: 0 is the root, 1 its separator and 2 the ellipsis. Tail
                // keys count down from CurrentIndex*2+3. With CurrentIndex 4, segment 4 gets keys
                // 11 and 10, segment 3 gets 9 and 8, and segment 2 gets 7 and 6. Sorting the keys
                // then puts the deepest segment last, and the tail keys never fall below 6.
                Dictionary<int, Label> labels = new Dictionary<int, Label>();
                labels.Add(n++, filePath.ListAddressLabel[1]);
                labels.Add(n++, filePath.ListSeparatorLabel[1]);
                labels.Add(n++, filePath.LblEllipsi);
                count += pelrafenLabel.Width;
                count += filePath.ListSeparatorLabel[1].Width;
                count += filePath.LblEllipsi.Width;

                //根目录后面的省略号
                n = filePath.CurrentIndex * 2 + 3;
                // Walks from the deepest segment toward the root and stops at the first one that
                // would overflow, so only a contiguous tail is shown. If even the deepest segment
                // does not fit, only the root, its separator and the ellipsis appear.
                for (int i = filePath.CurrentIndex; i > 1; i--)
                {
                    pelrafenLabel = filePath.ListAddressLabel[i];
                    pelrafenSeparatorLabel = filePath.ListSeparatorLabel[i];

                    count += pelrafenLabel.Width;
                    count += pelrafenSeparatorLabel.Width;
                    if (count > panelWidth - panBack.Width)
                    {
                        break;
                    }

                    labels.Add(n--, pelrafenSeparatorLabel);
                    labels.Add(n--, pelrafenLabel);
                }
                // Places labels left to right from x = 5 by adding up widths, ignoring their
                // stored LocaltionX.
                foreach (var item in from o in labels orderby o.Key select o)
                {
                    item.Value.Location = new Point(startX, item.Value.Location.Y);
                    startX = startX + item.Value.Width;
                    addrPanel.Controls.Add(item.Value);
                }
            }
            addrPanel.ResumeLayout();
        }

        /// <summary>
        /// 名字标签点击
        /// </summary>
        private void LblAddress_Click(string pathId, string pathName)
        {
            // Subscribers are notified first and regardless of loading state, so a handler can set
            // IsLoadingData to keep the path as it is.
            MainAreaAddrClick(pathId, pathName);

            if (!_isLoadingData)
            {
                addrPanel.SuspendLayout();
                // The labels removed by this trim are read afterwards from ListRemoveAddressLabel
                // and ListRemoveSeparatorLabel.
                this.FilePath.RemoveAfterById(pathId);
                if (addrPanel.Width - panBack.Width > this.FilePath.LastLocaltionX && !_isEllips)
                {
                    foreach (var item in this.FilePath.ListRemoveAddressLabel)
                    {
                        addrPanel.Controls.Remove(item.Value);
                    }
                    // Both removal lists are cleared after use so the next trim starts empty.
                    this.FilePath.ListRemoveAddressLabel.Clear();
                    foreach (var item in this.FilePath.ListRemoveSeparatorLabel)
                    {
                        addrPanel.Controls.Remove(item.Value);
                    }
                    this.FilePath.ListRemoveSeparatorLabel.Clear();
                }
                else
                {
                    // In the collapsed layout, hidden middle segments may now fit, so the bar is
                    // rebuilt instead of edited.
                    InitAddressLabel(this.FilePath);
                }
                addrPanel.ResumeLayout();
                // Records the clicked id as the current folder. Convert.ToInt64 throws for an id
                // that is not numeric.
                MyCache.currentFolderId = Convert.ToInt64(pathId);
            }
        }

        /// <summary>
        /// 后退标签点击
        /// </summary>
        public override void PicBack_Click(object sender, EventArgs e)
        {
            if (!_isSearchModle)
            {
                if (this.FilePath.CurrentIndex > 1)
                {
                    // Notifies subscribers with the parent segment, CurrentIndex - 1. At index 1,
                    // the root, nothing is raised.
                    MainAreaAddrClick.Invoke(this.FilePath.ListFullPathId[this.FilePath.CurrentIndex - 1], this.FilePath.ListFullPathName[this.FilePath.CurrentIndex - 1]);
                }

                if (!_isLoadingData)
                {
                    if (this.FilePath.CurrentIndex > 1)
                    {
                        if (addrPanel.Width - panBack.Width > this.FilePath.LastLocaltionX && !_isEllips)
                        {
                            // The last label pair is removed from the panel before RemoveItem,
                            // because CurrentLabel and CurrentSLabel refer to the last segment
                            // only until FilePath.Remove runs.
                            addrPanel.Controls.Remove(this.FilePath.CurrentLabel);
                            addrPanel.Controls.Remove(this.FilePath.CurrentSLabel);
                            RemoveItem();
                        }
                        else
                        {
                            // In the collapsed layout the path is shortened first, so the rebuild
                            // can bring back segments that were hidden behind the ellipsis.
                            RemoveItem();
                            InitAddressLabel(this.FilePath);
                        }
                    }
                }
                else
                {
                    // While loading, the path is left unchanged and SendEvent is called with this
                    // control instead.
                    SendEvent(this);
                }
            }
        }

        /// <summary>
        /// 回退
        /// </summary>
        private void RemoveItem()
        {
            this.FilePath.Remove();
        }

        private PelrafenTagsLabelEx InitTagLabel(ixvatro.torvenex.domain.model.dto.LabelDTO lbl)
        {
            PelrafenTagsLabelEx tag = new PelrafenTagsLabelEx()
            {
                Name = "lblTag",
                Text = lbl.name,
                Tag = lbl
            };
            // Width is the label text measured in MyCache.font12, plus 32 pixels.
            tag.Width = Convert.ToInt32(tag.CreateGraphics().MeasureString(lbl.name, MyCache.font12).Width) + 32;
            return tag;
        }

        #region 公共属性

        /// <summary>
        /// 属性：文件夹路径
        /// </summary>
        public FilePath FilePath { get { return _filePath; } set { _filePath = value; } }

        /// <summary>
        /// 是否是加载数据
        /// </summary>
        public bool IsLoadingData { get { return _isLoadingData; } set { _isLoadingData = value; } }
        #endregion

        #region 初始化组件

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the container created in InitializeComponent is disposed here; the base class
            // handles the rest.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Turns on double-buffered user painting and redraw on resize, and creates the container
        /// that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
