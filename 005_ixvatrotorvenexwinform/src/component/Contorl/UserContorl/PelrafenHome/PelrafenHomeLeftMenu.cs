/*
 * The home page's vertical left menu. It builds one button per entry of LeftMenuViewTypes, in
 * dictionary order, labels each with the display name of its first view, and stacks them top to
 * bottom. Selection is kept as an index into the button list, together with the previous index.
 * SetSelectedItem only changes the state and colors. A button click calls it and then raises this
 * control's own Click, so listeners can read CurrentSelectedItem. ShowMenuStyle switches all
 * buttons between the narrow icon mode and the full text mode and sets the menu width to match.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.presentation.View;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome
{
    /// <summary>
    /// 首页左侧菜单：每种 LeftMenuBtnType 一个按钮，点击按钮后选中它并引发本控件的 Click，
    /// 首页从 CurrentSelectedItem 读出选中的菜单
    /// </summary>
    public class PelrafenHomeLeftMenu : UserControl, ILeftMenuView
    {
        /// <summary>
        /// 菜单按钮，按显示顺序；按钮文字取该菜单第一个视图的名称
        /// </summary>
        public static readonly Dictionary<LeftMenuBtnType, AllViewType> LeftMenuViewTypes = new Dictionary<LeftMenuBtnType, AllViewType>
        {
            { LeftMenuBtnType.EDoc, AllViewType.File_EDoc },
            { LeftMenuBtnType.PDoc, AllViewType.File_PDoc },
            { LeftMenuBtnType.Collect, AllViewType.CollectDoc_E },
            { LeftMenuBtnType.Links, AllViewType.LinksDoc_E },
            { LeftMenuBtnType.Share, AllViewType.ShareDoc_P },
            { LeftMenuBtnType.Approval, AllViewType.Approval_WatingApproval },
            { LeftMenuBtnType.Msg, AllViewType.Msg_FileMsg },
            { LeftMenuBtnType.Offline, AllViewType.Offline_E },
            { LeftMenuBtnType.Recycle, AllViewType.Recycle_E },
        };

        /// <summary>
        /// Buttons in creation order. CurrentSelIndex and LastSelIndex are indexes into this list.
        /// </summary>
        private readonly List<PelrafenLeftMenuButton> menuButtons = new List<PelrafenLeftMenuButton>();

        /// <summary>
        /// Builds every menu button and then selects selectedBtnType without raising Click.
        /// </summary>
        public PelrafenHomeLeftMenu(LeftMenuBtnType selectedBtnType)
        {
            this.BackColor = Color.FromArgb(250, 250, 250);
            this.Padding = new Padding(0, 10, 0, 0);
            foreach (var item in LeftMenuViewTypes)
            {
                PelrafenLeftMenuButton btn = new PelrafenLeftMenuButton(item.Key);
                btn.Name = item.Key.ToString();
                btn.ForeColor = Color.FromArgb(51, 51, 51);
                // The button text is the display string of the menu's mapped view, looked up in
                // AllViewTypeValueStr.
                btn.NormalModel(AllViewTypeValue.AllViewTypeValueStr[item.Value]);
                // Buttons are stacked under the 10-pixel top padding. Y = 10 + index × button
                // height; if a button were 40 high, the third button would sit at 10 + 2 × 40 =
                // 90.
                btn.Location = new Point(0, this.Padding.Top + menuButtons.Count * btn.Height);
                btn.Click += new EventHandler(MenuButton_Click);
                menuButtons.Add(btn);
                this.Controls.Add(btn);
            }
            // -1 means there is no previous selection. CurrentSelIndex still has its default of 0,
            // so if selectedBtnType is the first button, SetSelectedItem sees no change and
            // LastSelIndex stays -1.
            LastSelIndex = -1;
            SetSelectedItem(selectedBtnType);
        }

        /// <summary>
        /// 当前选中按钮的序号
        /// </summary>
        public int CurrentSelIndex { get; set; }

        /// <summary>
        /// 上一次选中按钮的序号
        /// </summary>
        public int LastSelIndex { get; set; }

        /// <summary>
        /// 当前选中的按钮
        /// </summary>
        public PelrafenLeftMenuButton CurrentSelectedItem
        {
            // This reads the list directly, so CurrentSelIndex must be a valid index whenever this
            // is read.
            get { return menuButtons[CurrentSelIndex]; }
        }

        /// <summary>
        /// 选中菜单，不引发 Click
        /// </summary>
        public void SetSelectedItem(LeftMenuBtnType btnType)
        {
            // The button is matched by its menu type rather than by its position.
            int index = menuButtons.FindIndex(o => o.SelectedLeftMenuBtnType == btnType);
            // If the type has no button, the selection and the colors are left as they were.
            if (index < 0)
            {
                return;
            }
            // Re-selecting the current button does not overwrite LastSelIndex, so it still points
            // to the button that was selected before.
            if (index != CurrentSelIndex)
            {
                LastSelIndex = CurrentSelIndex;
            }
            CurrentSelIndex = index;
            for (int i = 0; i < menuButtons.Count; i++)
            {
                // Exactly one button is marked selected and colored with the theme color. All
                // other buttons return to the default dark grey.
                menuButtons[i].IsSelected = i == index;
                menuButtons[i].ForeColor = i == index ? MyCache.SystemThemeColor : Color.FromArgb(51, 51, 51);
            }
        }

        /// <summary>
        /// 收起（isMinModel 为 true，只留 36 宽的按钮）或展开左侧菜单
        /// </summary>
        public void ShowMenuStyle(bool isMinModel = true)
        {
            foreach (var btn in menuButtons)
            {
                if (isMinModel)
                {
                    btn.MinModel();
                }
                else
                {
                    // Expanding restores the text the constructor gave the button, by looking it
                    // up again through the menu type.
                    btn.NormalModel(AllViewTypeValue.AllViewTypeValueStr[LeftMenuViewTypes[btn.SelectedLeftMenuBtnType]]);
                }
            }
            // 36 pixels collapsed, 180 pixels expanded.
            this.Width = isMinModel ? 36 : 180;
        }

        private void MenuButton_Click(object sender, EventArgs e)
        {
            // The selection changes before Click is raised, so Click handlers already see the new
            // CurrentSelectedItem.
            SetSelectedItem(((PelrafenLeftMenuButton)sender).SelectedLeftMenuBtnType);
            this.OnClick(e);
        }
    }
}
