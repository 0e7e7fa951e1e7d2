/*
 * The header strip for a left menu's views. The constructor turns that menu's view list from
 * subTabViewTypes into a row of tab buttons laid out left to right. Each button owns a search box
 * and its search result. Selecting a button recolors the row and swaps that button's search box
 * and result into the panels supplied by the header base class. File views keep panelSearch empty
 * because the address bar handles their search. A tab click selects the button and then raises
 * this control's Click. A double click in any button's search box is raised again as this
 * control's DoubleClick. IsSearchModle switches the visible area between the tab row and the
 * search results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea
{
    /// <summary>
    /// 非文件视图的头部：一个左侧菜单下的各视图按钮（子Tab），右边是当前按钮自己的搜索框（文件视图除外）。
    /// 点击按钮引发本控件的 Click，搜索框双击引发本控件的 DoubleClick
    /// </summary>
    [Serializable]
    public class PelrafenMainAreaSubTab : PelrafenHeaderPanel
    {
        /// <summary>
        /// 每个左侧菜单下的视图，第一个为默认
        /// </summary>
        private static readonly Dictionary<LeftMenuBtnType, AllViewType[]> subTabViewTypes = new Dictionary<LeftMenuBtnType, AllViewType[]>
        {
            { LeftMenuBtnType.EDoc, new[] { AllViewType.File_EDoc } },
            { LeftMenuBtnType.PDoc, new[] { AllViewType.File_PDoc } },
            { LeftMenuBtnType.Collect, new[] { AllViewType.CollectDoc_E } },
            { LeftMenuBtnType.Links, new[] { AllViewType.LinksDoc_E, AllViewType.LinksDoc_P } },
            { LeftMenuBtnType.Share, new[] { AllViewType.ShareDoc_P, AllViewType.File_PShareToMeDoc } },
            { LeftMenuBtnType.Approval, new[] { AllViewType.Approval_WatingApproval, AllViewType.Approval_MyApproval, AllViewType.Approval_Approved } },
            { LeftMenuBtnType.Msg, new[] { AllViewType.Msg_FileMsg, AllViewType.Msg_ShareMsg, AllViewType.Msg_SysMsg } },
            { LeftMenuBtnType.Offline, new[] { AllViewType.Offline_E, AllViewType.Offline_P } },
            { LeftMenuBtnType.Recycle, new[] { AllViewType.Recycle_E, AllViewType.Recycle_P } },
        };

        /// <summary>
        /// 文件视图由地址栏的搜索框检索（PelrafenMainPanel.LoadList 以地址栏为 headerPanel），子Tab不显示自己的搜索框
        /// </summary>
        private static readonly AllViewType[] addressViewTypes = { AllViewType.File_EDoc, AllViewType.File_PDoc, AllViewType.File_POwnerDoc, AllViewType.File_PShareToMeDoc };

        /// <summary>
        /// Tab buttons in the order of the menu's view array; index 0 is the default view.
        /// </summary>
        private readonly List<PelrafenNvgButton> tabButtons = new List<PelrafenNvgButton>();
        /// <summary>
        /// The selected button. It is set by the constructor, and CurrentSearchBox and
        /// LoadSearchResult read through it.
        /// </summary>
        private PelrafenNvgButton _currentSelBtn;
        /// <summary>
        /// Holds the tab buttons. It is hidden while search results are shown.
        /// </summary>
        private PelrafenPanel btnPanel = new PelrafenPanel();
        /// <summary>
        /// A 1-pixel grey line docked along the bottom edge.
        /// </summary>
        private Label lblBottomLine = new Label();

        /// <summary>
        /// A leftMenuBtnType missing from subTabViewTypes makes the lookup below throw. Every
        /// listed menu has at least one view, so the tab row is never empty.
        /// </summary>
        public PelrafenMainAreaSubTab(LeftMenuBtnType leftMenuBtnType, AllViewType viewType)
        {
            this.Height = 50;
            this.Dock = DockStyle.Fill;
            this.Padding = new Padding(10, 0, 0, 0);

            btnPanel.Dock = DockStyle.Fill;
            lblBottomLine.Height = 1;
            lblBottomLine.BackColor = Color.FromArgb(203, 203, 203);
            lblBottomLine.Dock = DockStyle.Bottom;

            int x = 0;
            // x is the running left edge of the next button.
            foreach (AllViewType type in subTabViewTypes[leftMenuBtnType])
            {
                // The file mode decides which files the button's view lists; see
                // TabFileModeTypeOf.
                PelrafenNvgButton btn = new PelrafenNvgButton(type, TabFileModeTypeOf(type));
                btn.Name = type.ToString();
                btn.Text = AllViewTypeValue.AllViewTypeValueStr[type];
                // Each button is as wide as its measured text plus 20 pixels. Text measuring 58.4
                // pixels converts to 58 and gives a width of 78.
                btn.Width = Convert.ToInt32(btn.CreateGraphics().MeasureString(btn.Text, btn.Font).Width) + 20;
                // Buttons sit 11 pixels below the top of the 50-pixel header.
                btn.Location = new Point(x, 11);
                btn.Click += new EventHandler(TabButton_Click);
                // Search boxes of unselected buttons stay subscribed, but only the selected
                // button's box is shown.
                btn.SearchBox.DoubleClick += new EventHandler(SearchBox_DoubleClick);
                x += btn.Width;
                tabButtons.Add(btn);
                btnPanel.Controls.Add(btn);
            }

            // In WinForms docking, the control with the lowest index is laid out last. Adding the
            // Fill panel first lets it take only the space that the later docked controls, such as
            // the bottom line, leave over.
            this.Controls.Add(btnPanel);
            this.Controls.Add(searchResultPanel);
            this.Controls.Add(panelSearch);
            this.Controls.Add(panelTask);
            this.Controls.Add(lblBottomLine);

            // A viewType that no button has falls back to the first tab.
            DefaultSelBtn(viewType);
        }

        /// <summary>
        /// 个人文件、分享给我的文件按文件来源区分，其它视图取全部
        /// </summary>
        private static FileModeType TabFileModeTypeOf(AllViewType type)
        {
            // Only the personal, owned and shared-to-me file views narrow by file source. All
            // other views, including File_EDoc, use All.
            switch (type)
            {
                case AllViewType.File_PDoc:
                    return FileModeType.My;
                case AllViewType.File_POwnerDoc:
                    return FileModeType.Owner;
                case AllViewType.File_PShareToMeDoc:
                    return FileModeType.ShareToMe;
                default:
                    return FileModeType.All;
            }
        }

        /// <summary>
        /// 当前选中的子Tab按钮
        /// </summary>
        public PelrafenNvgButton CurrentSelBtn
        {
            get { return _currentSelBtn; }
        }

        /// <summary>
        /// 选中视图对应的按钮，没有该视图（如 None）时选第一个
        /// </summary>
        public void DefaultSelBtn(AllViewType viewType)
        {
            // No match falls back to button 0. The constructor always creates at least one button.
            PelrafenNvgButton btn = tabButtons.Find(o => o.TabCurrentAllViewType == viewType) ?? tabButtons[0];
            SelectBtn(btn);
        }

        private void SelectBtn(PelrafenNvgButton btn)
        {
            _currentSelBtn = btn;
            // Making the button the active control moves keyboard focus to the selected tab.
            this.ActiveControl = btn;
            foreach (var item in tabButtons)
            {
                // The selected tab is dark grey (53), the others lighter grey (102).
                item.ForeColor = item == btn ? Color.FromArgb(53, 53, 53) : Color.FromArgb(102, 102, 102);
            }
            // 每个按钮有自己的搜索框
            panelSearch.Controls.Clear();
            // File views get no search box here; they search from the address bar.
            if (Array.IndexOf(addressViewTypes, btn.TabCurrentAllViewType) < 0)
                panelSearch.Controls.Add(btn.SearchBox);
            searchResultPanel.Controls.Clear();
            // The search result panel always takes the selected button's result, including for
            // file views.
            searchResultPanel.Controls.Add(btn.SearchBox.SearchResult);
        }

        private void TabButton_Click(object sender, EventArgs e)
        {
            // The selection changes before Click is raised, so handlers see the new CurrentSelBtn.
            SelectBtn((PelrafenNvgButton)sender);
            this.OnClick(e);
        }

        private void SearchBox_DoubleClick(object sender, EventArgs e)
        {
            // This raises this control's DoubleClick, so a listener needs to subscribe only once
            // instead of once per search box.
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// 当前搜索框
        /// </summary>
        public override PelrafenSearchBox CurrentSearchBox
        {
            // This follows the selected tab, so it changes whenever another button is selected.
            get { return _currentSelBtn.SearchBox; }
            // The setter discards the value. The search box changes only by selecting another tab.
            set { }
        }

        /// <summary>
        /// 搜索时显示搜索结果，否则显示子Tab按钮
        /// </summary>
        public override void IsSearchModle(bool isSearchModle)
        {
            // Search results and the tab row take turns being visible; they are never shown
            // together.
            searchResultPanel.Visible = isSearchModle;
            btnPanel.Visible = !isSearchModle;
        }

        public override void LoadSearchResult(string searchDir, string searchKeyWord, long searchResultCount)
        {
            // Results go to the selected tab's search box. Another tab's result stays as it was.
            CurrentSearchBox.SearchResult.LoadSearchResult(searchDir, searchKeyWord, searchResultCount);
        }
    }
}
