/*
 * A flat left-menu button that stores its LeftMenuBtnType and marks selection with a 5-pixel bar
 * docked on its left edge. The constructor applies the wide layout from NormalModel, MinModel
 * switches to a 36 by 36 icon-only layout, and IsSelected shows or hides the bar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component
{
    public class PelrafenLeftMenuButton : Button,IButtonControl
    {
        private bool _isSelected = false;
        /// <summary>
        /// This bar is visible only while IsSelected is true. It is 5 by 36 pixels, matching the
        /// button height.
        /// </summary>
        Label lblSelLine = new Label();
        Color blueColor = Color.FromArgb(250, 250, 250);
        Color glayColor = Color.FromArgb(51, 51, 51);
        Color whiteColor = Color.FromArgb(250, 250, 250);
        Font leftButtonFont = new Font("微软雅黑", 14, GraphicsUnit.Pixel);
        public PelrafenLeftMenuButton(LeftMenuBtnType btnType)
        {
            this.Cursor = Cursors.Hand;
            this.NormalModel("");
            this.FlatAppearance.MouseDownBackColor = Color.FromArgb(221, 221, 221);
            this.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
            this.FlatAppearance.BorderSize = 0;
            this.FlatStyle = FlatStyle.Flat;
            this.BackColor = blueColor;
            this.ForeColor = whiteColor;
            this.Font = leftButtonFont;
            this.FlatAppearance.BorderColor = blueColor;
            this.Margin = new Padding(0, 0, 0, 0);
            this.TextImageRelation = TextImageRelation.ImageBeforeText;
            SelectedLeftMenuBtnType = btnType;
            lblSelLine.Size = new Size(5, 36);
            lblSelLine.BackColor = MyCache.SystemThemeColor;
            lblSelLine.Dock = DockStyle.Left;
            lblSelLine.Visible = false;
            this.Controls.Add(lblSelLine);
            // _isSelected is already false here, so the setter changes nothing; the bar was hidden
            // two lines above.
            IsSelected = false;
        }
        //小
        public void MinModel()
        {
            // Clears the text so only the image shows, centered in a square button.
            this.Size = new Size(36,36);
            this.Text = "";
            this.ImageAlign = ContentAlignment.MiddleCenter;
            this.Padding = new Padding(0, 0, 0, 0);
        }
        /// <summary>
        /// 判断按钮的状态
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                // Only a changed value updates the field and the bar's visibility.
                if (_isSelected != value)
                {
                    _isSelected = value;
                    lblSelLine.Visible = _isSelected;//显示选中的标志
                }
            }
        }
        /// <summary>
        /// 选中状态下的图像
        /// </summary>
        public Image SelectedImage { get; set; }
        /// <summary>
        /// 未选中状态的图像
        /// </summary>
        public Image NoSelectedImage { get; set; }
        /// <summary>
        /// 基本模式
        /// </summary>
        /// <param name="text">按钮的文本</param>
        public void NormalModel(string text="")
        {
            // A space is put before the text to keep it apart from the image drawn before it. The
            // 20-pixel left padding indents both.
            this.Text = " "+text;
            this.Size = new Size(180,36);
            this.TextAlign = ContentAlignment.MiddleLeft;
            this.ImageAlign = ContentAlignment.MiddleLeft;
            this.Padding = new Padding(20, 0, 0, 0);
        }
        /// <summary>
        /// 按钮的类型
        /// </summary>
        public LeftMenuBtnType SelectedLeftMenuBtnType { get; set; }

        /// <summary>
        /// Returning false keeps the focus rectangle from being drawn on the button.
        /// </summary>
        protected override bool ShowFocusCues => false;
    }
}
