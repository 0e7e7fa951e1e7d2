/*
 * A flat navigation tab button that carries its view type, and optionally its file mode, and owns
 * a PelrafenSearchBox named after that view type. Selection is shown only by text color: dark gray
 * for the selected tab and lighter gray for the others. A click recolors every PelrafenNvgButton
 * that shares the clicked button's parent.
 */
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 导航栏的按钮
    /// </summary>
    public class PelrafenNvgButton : Button,IButtonControl
    {
        /// <summary>
        /// Created by the view-type constructors; the constructor taking only isSelected leaves it
        /// null.
        /// </summary>
        private PelrafenSearchBox _searchBox;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="isSelected"></param>
        public PelrafenNvgButton(bool isSelected)
        {
            // Applies the shared look. isSelected only chooses the initial text color: (53,53,53)
            // when true and (102,102,102) when false.
            this.Cursor = Cursors.Hand;
            this.Font = MyCache.font13;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.Size = new Size(80,28);
            this.ForeColor = isSelected ? Color.FromArgb(53, 53, 53) : Color.FromArgb(102, 102, 102);
            this.BackColor = Color.White;
            this.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
            this.FlatAppearance.MouseDownBackColor = MyCache.SystemMenuHoverColor;
            this.MouseHover += PelrafenNvgButton_MouseHover;
            this.MouseLeave += PelrafenNvgButton_MouseLeave;
            this.Click += PelrafenNvgButton_Click;
        }
        /// <summary>
        /// 一次性
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="isSelected"></param>
        public PelrafenNvgButton(AllViewType viewType, bool isSelected = false):this(isSelected)
        {
            this.TabCurrentAllViewType = viewType;
            _searchBox = new PelrafenSearchBox();
            _searchBox.Name = viewType.ToString();
            // Search boxes for the approval, message and offline views are hidden. Every other
            // view type keeps the box's default visibility.
            switch (viewType)
            {
                case AllViewType.Approval_Approved:
                case AllViewType.Approval_MyApproval:
                case AllViewType.Approval_WatingApproval:
                case AllViewType.Msg_FileMsg:
                case AllViewType.Msg_ShareMsg:
                case AllViewType.Msg_SysMsg:
                case AllViewType.Offline_E:
                case AllViewType.Offline_P:
                    _searchBox.Visible = false;
                    break;
            }
        }
        /// <summary>
        /// 二次
        /// </summary>
        /// <param name="viewType"></param>
        /// <param name="fileModeType"></param>
        /// <param name="isSelected"></param>
        public PelrafenNvgButton(AllViewType viewType, FileModeType fileModeType, bool isSelected = false):this(isSelected)
        {
            // Unlike the other view-type constructor, this one never hides the search box.
            this.TabCurrentAllViewType = viewType;
            this.TabFileModeType = fileModeType;
            _searchBox = new PelrafenSearchBox();
            _searchBox.Name = viewType.ToString();
        }
        /// <summary>
        /// 搜索框
        /// </summary>
        public PelrafenSearchBox SearchBox => _searchBox;
        /// <summary>
        /// Tab类型实例
        /// </summary>
        public AllViewType TabCurrentAllViewType { get; set; }
        /// <summary>
        /// 文件来源类型实例
        /// </summary>
        public FileModeType TabFileModeType { get; set; }
        private void PelrafenNvgButton_Click(object sender, System.EventArgs e)
        {
            // Buttons are compared by Name, so the clicked one and any sibling with the same Name
            // turn dark, and all others turn light. Controls other than PelrafenNvgButton are
            // skipped. The button must have a parent when clicked.
            PelrafenNvgButton btn = sender as PelrafenNvgButton;
            foreach (var item in btn.Parent.Controls)
            {
                if (item is PelrafenNvgButton)
                {
                    PelrafenNvgButton b = item as PelrafenNvgButton;
                    if (btn.Name == b.Name)
                    {
                        b.ForeColor = Color.FromArgb(53, 53, 53);
                    }
                    else
                    {
                        b.ForeColor = Color.FromArgb(102, 102, 102);
                    }
                }
            }
        }

        private void PelrafenNvgButton_MouseLeave(object sender, System.EventArgs e)
        {
        }

        private void PelrafenNvgButton_MouseHover(object sender, System.EventArgs e)
        {
        }

        protected override bool ShowFocusCues => false;
    }
}
