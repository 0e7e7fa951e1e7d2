/*
 * The tab bar for workspaces. One instance is kept in a static field and created on first request.
 * Each tab is a Label with a close label inside it, and a tab's position in the list is the index
 * of its workspace. Adding, selecting, closing and opening in a new tab first update the list and
 * the selected index, then relayout, and then raise a static event with the indexes. Subscribers
 * use those indexes to keep their own workspace list aligned. The constructor also routes two
 * static callbacks on PelrafenMainPanel to this instance, for title changes and for opening a
 * folder in a new tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    /// <summary>
    /// 头部的工作区标签栏（单例）：每个标签对应首页的一个 PelrafenMainPanel，序号即标签位置。
    /// 标签的增加、切换、关闭通过静态事件通知首页，首页据此增删和显示工作区
    /// </summary>
    public class PelrafenMainSpaceTab : UserControl
    {
        /// <summary>
        /// The events are static, so subscribers keep receiving them from any instance and are
        /// never released along with it.
        /// </summary>
        public static event PelrafenDelegate.NotifyAddMainSpaceHandler AddMainSpaceEvent;
        public static event PelrafenDelegate.NotifyCopyAddMainSpaceHandler CopyAddMainSpaceEvent;
        public static event PelrafenDelegate.NotifyChangedCurrentMainSpaceHandler ChangedCurrentMainSpaceEvent;
        public static event PelrafenDelegate.NotifyRemoveMainSpaceHandler RemoveMainSpaceEvent;

        /// <summary>
        /// The single shared instance. It is replaced only after being disposed.
        /// </summary>
        private static PelrafenMainSpaceTab _instance;
        /// <summary>
        /// The width of every tab, which is also the horizontal step between tabs.
        /// </summary>
        private const int tabWidth = 150;
        private readonly Color selectedColor = Color.White;
        private readonly Color normalColor = Color.FromArgb(238, 238, 238);
        /// <summary>
        /// The list index equals the workspace index passed to the events.
        /// </summary>
        private readonly List<Label> tabs = new List<Label>();
        private readonly Label lblAdd = new Label();
        /// <summary>
        /// The "+" button opens a new tab with this title and type, taken from the first creation.
        /// </summary>
        private readonly string _defaultTitle;
        private readonly AllViewType _defaultType;
        /// <summary>
        /// The index of the selected tab. The first tab starts selected.
        /// </summary>
        private int _selectedIndex = 0;

        /// <summary>
        /// 取得标签栏，第一次调用时以 title/type 建立第一个标签
        /// </summary>
        public static PelrafenMainSpaceTab CreatedInstance(string title, AllViewType type)
        {
            // On later calls title and type are ignored, and the existing instance is returned
            // unchanged.
            if (_instance == null || _instance.IsDisposed)
            {
                _instance = new PelrafenMainSpaceTab(title, type);
            }
            return _instance;
        }

        private PelrafenMainSpaceTab(string title, AllViewType type)
        {
            _defaultTitle = title;
            _defaultType = type;
            this.Dock = DockStyle.Fill;
            this.BackColor = Color.Transparent;

            lblAdd.Text = "+";
            lblAdd.Font = new Font("微软雅黑", 16, GraphicsUnit.Pixel);
            lblAdd.ForeColor = Color.FromArgb(102, 102, 102);
            lblAdd.TextAlign = ContentAlignment.MiddleCenter;
            lblAdd.Size = new Size(30, 30);
            lblAdd.Cursor = Cursors.Hand;
            lblAdd.Click += new EventHandler(LblAdd_Click);
            this.Controls.Add(lblAdd);

            // The first tab is added and selected without raising AddMainSpaceEvent.
            AddTab(title, type);
            SelectTab(0);

            // 列表改变当前工作区标题、要求在新标签打开文件夹时都回到标签栏
            PelrafenMainPanel.NotifyChangedTitleEvent = ChangedTitle;
            // These are plain assignments, so the most recently created instance replaces any
            // earlier handler.
            PelrafenMainPanel.NotifyCopyMainPanelEvent = CopyMainPanel;
        }

        /// <summary>
        /// Creates a tab label with its close button, appends it, relays out all tabs, and returns
        /// the new tab's index.
        /// </summary>
        private int AddTab(string title, AllViewType type)
        {
            Label tab = new Label();
            tab.AutoSize = false;
            tab.AutoEllipsis = true;
            tab.Size = new Size(tabWidth, 30);
            tab.Padding = new Padding(10, 0, 20, 0);
            tab.TextAlign = ContentAlignment.MiddleLeft;
            tab.Font = MyCache.font12;
            tab.ForeColor = Color.FromArgb(51, 51, 51);
            tab.Cursor = Cursors.Hand;
            tab.Text = title;
            // Tag holds the view type of the tab's workspace, which ChangedTitle updates.
            tab.Tag = type;
            tab.Click += new EventHandler(Tab_Click);

            // LayoutTabs finds this close label as Controls[0], so it must stay the only child of
            // the tab.
            Label lblClose = new Label();
            lblClose.Text = "×";
            lblClose.Size = new Size(18, 30);
            lblClose.Dock = DockStyle.Right;
            lblClose.TextAlign = ContentAlignment.MiddleCenter;
            lblClose.ForeColor = Color.FromArgb(153, 153, 153);
            lblClose.Click += new EventHandler(LblClose_Click);
            tab.Controls.Add(lblClose);

            tabs.Add(tab);
            this.Controls.Add(tab);
            LayoutTabs();
            // The new tab is always last, so its index is Count - 1.
            return tabs.Count - 1;
        }

        /// <summary>
        /// 标签从左往右排列，加号跟在最后；只剩一个标签时不能关闭
        /// </summary>
        private void LayoutTabs()
        {
            for (int i = 0; i < tabs.Count; i++)
            {
                // Tabs are placed side by side and centered vertically. With Height 40, Y = (40 -
                // 30) / 2 = 5; a bar shorter than 30 pixels gives Y = 0.
                tabs[i].Location = new Point(i * tabWidth, (this.Height - 30) / 2 > 0 ? (this.Height - 30) / 2 : 0);
                tabs[i].BackColor = i == _selectedIndex ? selectedColor : normalColor;
                // The close mark is hidden while only one tab remains, so the last tab cannot be
                // closed.
                tabs[i].Controls[0].Visible = tabs.Count > 1;
            }
            // The "+" follows the last tab. With 3 tabs it sits at X = 450, on the same top as the
            // tabs.
            lblAdd.Location = new Point(tabs.Count * tabWidth, tabs.Count > 0 ? tabs[0].Top : 0);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Relayout is needed because the tabs' Y position depends on Height.
            LayoutTabs();
        }

        private void SelectTab(int index)
        {
            // Only the index and the colors change here. Callers decide whether to raise an event.
            _selectedIndex = index;
            LayoutTabs();
        }

        private void LblAdd_Click(object sender, EventArgs e)
        {
            int index = AddTab(_defaultTitle, _defaultType);
            SelectTab(index);
            // The event is raised after the tab is selected, with the new tab's index.
            AddMainSpaceEvent?.Invoke(index);
        }

        private void Tab_Click(object sender, EventArgs e)
        {
            int index = tabs.IndexOf((Label)sender);
            // Clicking the tab that is already selected raises no event.
            if (index != _selectedIndex)
            {
                SelectTab(index);
                ChangedCurrentMainSpaceEvent?.Invoke(index);
            }
        }

        private void LblClose_Click(object sender, EventArgs e)
        {
            // The sender is the close label, and its parent is the tab it sits on.
            Label tab = (Label)((Control)sender).Parent;
            int removeIndex = tabs.IndexOf(tab);
            // Do nothing for a tab that is no longer in the list, or when only one tab remains.
            if (removeIndex < 0 || tabs.Count < 2)
            {
                return;
            }
            tabs.RemoveAt(removeIndex);
            this.Controls.Remove(tab);
            tab.Dispose();
            // 关闭当前标签时选中它左边的一个，关闭左边的标签时当前序号前移
            int seletedIndex = _selectedIndex;
            // Example: with tabs 0 to 3 and tab 2 selected, closing 1 or 2 selects 1, and closing
            // 3 keeps 2. With tab 0 selected, closing tab 0 keeps index 0, which is now the former
            // tab 1.
            if (removeIndex < _selectedIndex || (removeIndex == _selectedIndex && removeIndex > 0))
            {
                seletedIndex = _selectedIndex - 1;
            }
            SelectTab(seletedIndex);
            // Subscribers get both the removed index and the new selected index, counted in the
            // list after removal.
            RemoveMainSpaceEvent?.Invoke(removeIndex, seletedIndex);
        }

        /// <summary>
        /// 当前工作区标题改变
        /// </summary>
        private void ChangedTitle(string title, AllViewType currentTabIconImageType)
        {
            // The guard skips the update when the selected index is outside the list.
            if (_selectedIndex < tabs.Count)
            {
                tabs[_selectedIndex].Text = title;
                tabs[_selectedIndex].Tag = currentTabIconImageType;
            }
        }

        /// <summary>
        /// 在新标签中打开文件夹
        /// </summary>
        private void CopyMainPanel(FileEntity file, string title, AllViewType type)
        {
            // The new tab's text is the file's FileName.
            int index = AddTab(file.FileName, type);
            SelectTab(index);
            // The file and type let the subscriber open that folder in the workspace at the new
            // index.
            CopyAddMainSpaceEvent?.Invoke(index, file, type);
        }
    }
}
