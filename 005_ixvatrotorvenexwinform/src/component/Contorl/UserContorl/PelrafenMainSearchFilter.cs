/*
 * Builds a 60-pixel strip docked at the top of its parent with filters for operation date,
 * operator, file type and tag, and turns each user choice into a call to NotifySearchFilterEvent
 * carrying a FilterType and a value. The constructor stores the view type before InitControl runs,
 * because InitControl reads it to decide whether the tag label and box join the control. The two
 * drop-downs report through their SelectedIndexChanged handlers, which map the selected index to a
 * start DateTime or a type keyword. The two text boxes report their text when Enter is pressed.
 * InitControlStatus puts all four filters back to their first item or empty text.
 */
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    /// <summary>
    /// 项目主窗口搜索过滤器
    /// </summary>
    public partial class PelrafenMainSearchFilter : UserControl
    {
        /// <summary>
        /// 搜索过滤器通知事件
        /// </summary>
        public event PelrafenDelegate.NotifySearchFilterHandler NotifySearchFilterEvent;

        /// <summary>
        /// 按钮类型
        /// </summary>
        private AllViewType _selType;

        /// <summary>
        /// 审批时间标签
        /// </summary>
        private Label lblDtFilter;

        /// <summary>
        /// 审批时间下拉列表
        /// </summary>
        private RadDropDownList ddlDtFilter;

        /// <summary>
        /// 文件类型标签
        /// </summary>
        private Label lblTypeFilter;

        /// <summary>
        /// 文件类型下拉列表
        /// </summary>
        private RadDropDownList ddlTypeFilter;

        /// <summary>
        /// 审批人标签
        /// </summary>
        private Label lblUpdaterFilter;

        /// <summary>
        /// 审批人选择器
        /// </summary>
        private RadTextBox txtUpdaterFilter;

        /// <summary>
        /// 标签标签
        /// </summary>
        private Label lblTagFilter;

        /// <summary>
        /// 标签选择器
        /// </summary>
        private RadTextBox txtTagFilter;

        /// <summary>
        /// 标签过滤字体颜色
        /// </summary>
        private Color filterColor = Color.FromArgb(153, 153, 153);



        /// <summary>
        /// 初始化搜索过滤器
        /// </summary>
        /// <param name="selType">按钮类型</param>
        public PelrafenMainSearchFilter(AllViewType selType)
        {
            // _selType must be set before InitControl runs, because InitControl checks it at the
            // end to decide whether the tag controls are added.
            _selType = selType;

            InitializeComponent();

            // InitControl follows InitializeComponent so that the designer's container and
            // AutoScaleMode are in place before the filter controls are created and added.
            InitControl();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            // A height of 60 fits one row, with labels at y 20 and inputs at y 18. Docking to the
            // top stretches the strip across the parent's width.
            this.Height = 60;

            this.Dock = DockStyle.Top;

            // The border is drawn by panel_Paint on every paint rather than through a border style
            // property.
            this.Paint += new PaintEventHandler(this.panel_Paint);

            // The x positions set in the following lines are the default layout. The en-us branch
            // further down replaces them with wider, right-shifted values.
            lblDtFilter = new Label();

            lblDtFilter.AutoSize=false;

            lblDtFilter.Location = new Point(18, 20);

            lblDtFilter.Size = new Size(70, 30);

            lblDtFilter.Font = MyCache.font12;

            lblDtFilter.ForeColor = filterColor;

            lblDtFilter.Text = ixvatro.component.CultureHelper.GetValue("OpreationDt");

            ddlDtFilter = new RadDropDownList();

            ddlDtFilter.Location = new Point(90, 18);

            ddlDtFilter.Size = new System.Drawing.Size(100, 30);

            ddlDtFilter.Font = MyCache.font12;

            ddlDtFilter.ForeColor = filterColor;

            ddlDtFilter.ThemeName = "Office2013Light";

            // The DropDownList style stops the user from typing free text, so only the listed
            // items can be picked and the handler's index switch covers every choice.
            ddlDtFilter.DropDownStyle = RadDropDownStyle.DropDownList;

            // This handler is attached before InitDtFilterDDLItem sets the data source and index,
            // so it can run during construction. No listener can be attached yet at that point,
            // and the null check inside the handler skips the notification.
            ddlDtFilter.SelectedIndexChanged += DdlDtFilter_SelectedValueChanged;

            lblUpdaterFilter = new Label();

            lblUpdaterFilter.AutoSize = false;

            lblUpdaterFilter.Location = new Point(200, 20);

            lblUpdaterFilter.Size = new Size(55, 30);

            lblUpdaterFilter.Font = MyCache.font12;

            lblUpdaterFilter.ForeColor = filterColor;

            lblUpdaterFilter.Text = ixvatro.component.CultureHelper.GetValue("Opreater");


            // AutoSize is turned off so that the 27-pixel height set below takes effect.
            txtUpdaterFilter = new RadTextBox();

            txtUpdaterFilter.AutoSize = false;

            txtUpdaterFilter.Location = new Point(258, 18);

            txtUpdaterFilter.Size = new Size(110, 27);

            txtUpdaterFilter.Font = MyCache.font12;

            txtUpdaterFilter.ThemeName = "Office2013Light";

            txtUpdaterFilter.ForeColor = filterColor;

            // Only the Enter key sends the operator text; typing alone raises nothing.
            txtUpdaterFilter.KeyDown += TxtUpdaterFilter_KeyDown;


            lblTypeFilter = new Label();

            lblTypeFilter.AutoSize = false;

            lblTypeFilter.Location = new Point(380, 20);

            lblTypeFilter.Size = new Size(70, 30);

            lblTypeFilter.Font = MyCache.font12;

            lblTypeFilter.Text = ixvatro.component.CultureHelper.GetValue("FileType");

            lblTypeFilter.ForeColor = filterColor;

            ddlTypeFilter = new RadDropDownList();

            ddlTypeFilter.Location = new Point(460, 18);

            ddlTypeFilter.Size = new System.Drawing.Size(105, 30);

            ddlTypeFilter.Font =MyCache.font12;

            ddlTypeFilter.ThemeName = "Office2013Light";

            ddlTypeFilter.ForeColor = filterColor;

            ddlTypeFilter.DropDownStyle = RadDropDownStyle.DropDownList;

            // As with the date list, this handler can fire while InitTypeFilterDDLItem fills the
            // list during construction.
            ddlTypeFilter.SelectedIndexChanged += DdlTypeFilter_SelectedValueChanged;

            lblTagFilter = new Label();

            lblTagFilter.AutoSize = false;

            lblTagFilter.Location = new Point(590, 20);

            lblTagFilter.Size = new Size(40, 30);

            lblTagFilter.Font = MyCache.font12;

            lblTagFilter.Text = ixvatro.component.CultureHelper.GetValue("Tag");

            lblTagFilter.ForeColor = filterColor;

            // The tag label and box start hidden. Even when they are added at the end of
            // InitControl, they stay hidden until Visible is changed.
            lblTagFilter.Visible = false;

            txtTagFilter = new RadTextBox();

            txtTagFilter.AutoSize = false;

            txtTagFilter.ThemeName = "Office2013Light";

            txtTagFilter.Location = new Point(630, 18);

            txtTagFilter.Size = new Size(110, 27);

            txtTagFilter.Font = MyCache.font12;

            txtTagFilter.ForeColor = filterColor;

            txtTagFilter.KeyDown += TxtTagFilter_KeyDown;

            txtTagFilter.Visible = false;

            string lang = ixvatro.component.CultureHelper.lang;
            // The comparison is exact and case-sensitive, so only the string "en-us" picks this
            // layout. It widens the date label and drop-down to fit longer English text: the
            // drop-down moves from x 90 to 140 and grows from 100 to 150 wide. Every control after
            // it moves right by 90 to 112 pixels.
            if (lang == "en-us")
            {
                lblDtFilter.Size = new System.Drawing.Size(120, 30);
                ddlDtFilter.Location = new System.Drawing.Point(140, 18);
                ddlDtFilter.Size = new System.Drawing.Size(150, 30);
                lblUpdaterFilter.Size = new System.Drawing.Size(70, 30);
                lblUpdaterFilter.Location = new Point(300, 20);
                txtUpdaterFilter.Location = new Point(370, 18);
                lblTypeFilter.Location = new Point(490, 20);
                ddlTypeFilter.Location = new Point(560, 18);
                lblTagFilter.Location = new Point(680, 20);
                txtTagFilter.Location = new Point(720, 18);
            }

            // The items are filled after the layout is settled and before the controls are added
            // to this control.
            InitDtFilterDDLItem();

            InitTypeFilterDDLItem();

            this.Controls.Add(lblDtFilter);

            this.Controls.Add(ddlDtFilter);

            this.Controls.Add(lblUpdaterFilter);

            this.Controls.Add(txtUpdaterFilter);

            this.Controls.Add(lblTypeFilter);

            this.Controls.Add(ddlTypeFilter);

            // Only the view type 都有 gets the tag filter. For other types the tag controls are
            // created but never added, and InitControlStatus can still clear txtTagFilter.
            if (_selType == AllViewType.都有)
            {
                this.Controls.Add(lblTagFilter);

                this.Controls.Add(txtTagFilter);
            }
        }

        #region 搜索过滤器控件事件

        /// <summary>
        /// 标签过滤文本框按下某个键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtTagFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Sends the text as typed, including an empty string. NotifySearchFilterEvent is
            // invoked here without a null check, so a handler must be attached before the user can
            // type.
            if (e.KeyCode == Keys.Return)
            {
                NotifySearchFilterEvent(FilterType.标签, txtTagFilter.Text);
            }
        }

        /// <summary>
        /// 审批人过滤文本框按下某个键事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtUpdaterFilter_KeyDown(object sender, KeyEventArgs e)
        {
            // Sends the operator text on Enter, including an empty string, which a listener
            // receives the same way as any other value.
            if (e.KeyCode == Keys.Return)
            {
                NotifySearchFilterEvent(FilterType.审批人, txtUpdaterFilter.Text);
            }
        }

        /// <summary>
        /// 审批时间过滤下拉列表索引值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DdlDtFilter_SelectedValueChanged(object sender, EventArgs e)
        {
            // The notification is raised only when the arguments are PositionChangedEventArgs; any
            // other argument type leaves the filter silent.
            PositionChangedEventArgs positionChangedEventArgs = e as PositionChangedEventArgs;

            if (positionChangedEventArgs != null)
            {
                // Starts from the current local time, which the switch moves back by the chosen
                // span. An index outside 0 to 6, such as -1, leaves it at now, so the result
                // becomes 00:00:01 today.
                DateTime selOpreateTime = DateTime.Now;

                switch (ddlDtFilter.SelectedIndex)
                {
                    case 0:
                        // Index 0 means all dates: the earliest DateTime, which after the next
                        // step becomes 00:00:01 on the first day of year 1.
                        selOpreateTime = DateTime.MinValue;
                        break;
                    case 1:
                        selOpreateTime = selOpreateTime.AddDays(-1);
                        break;
                    case 2:
                        selOpreateTime = selOpreateTime.AddDays(-7);
                        break;
                    case 3:
                        selOpreateTime = selOpreateTime.AddDays(-30);
                        break;
                    case 4:
                        selOpreateTime = selOpreateTime.AddDays(-90);
                        break;
                    case 5:
                        selOpreateTime = selOpreateTime.AddDays(-180);
                        break;
                    case 6:
                        selOpreateTime = selOpreateTime.AddDays(-365);
                        break;
                }

                // Drops the time of day and sets 00:00:01 on the chosen date. For example,
                // choosing index 2 at 15:30 gives 00:00:01 on the day seven days before today.
                selOpreateTime = new DateTime(selOpreateTime.Year, selOpreateTime.Month, selOpreateTime.Day, 0, 0, 1);

                // A listener may not be attached yet when the index is set during construction, so
                // the call is guarded.
                if (NotifySearchFilterEvent != null)
                {
                    NotifySearchFilterEvent(FilterType.审批时间, selOpreateTime);
                }
            }
        }

        /// <summary>
        /// 初始化搜索过滤器的状态
        /// </summary>
        public void InitControlStatus()
        {
            // When an index actually changes, the change handlers run and listeners receive the
            // reset date or type. Clearing the text boxes sends nothing, because only Enter
            // triggers their notification.
            ddlDtFilter.SelectedIndex = 0;

            ddlTypeFilter.SelectedIndex = 0;

            txtTagFilter.Text = "";

            txtUpdaterFilter.Text =  "";
        }

        /// <summary>
        /// 文件类型过滤下拉列表索引值改变事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DdlTypeFilter_SelectedValueChanged(object sender, EventArgs e)
        {
            PositionChangedEventArgs positionChangedEventArgs = e as PositionChangedEventArgs;

            if (positionChangedEventArgs != null)
            {
                // The index maps to a keyword in the order built by InitTypeFilterDDLItem: 0 all,
                // 1 folder, 2 doc, 3 img, 4 video, 5 audio. Any other index, such as -1, keeps
                // "all".
                string selType = "all";

                switch (ddlTypeFilter.SelectedIndex)
                {
                    case 0:
                        selType = "all";
                        break;
                    case 1:
                        selType = "folder";
                        break;
                    case 2:
                        selType = "doc";
                        break;
                    case 3:
                        selType = "img";
                        break;
                    case 4:
                        selType = "video";
                        break;
                    case 5:
                        selType = "audio";
                        break;
                }

                // This is the same null guard as in the date handler, covering calls made while
                // the list is being filled.
                if (NotifySearchFilterEvent != null)
                {
                    NotifySearchFilterEvent(FilterType.文件类型, selType);
                }
            }
        }
        #endregion

        #region Service & Data

        /// <summary>
        /// 初始化审批时间过滤器的下拉项
        /// </summary>
        private void InitDtFilterDDLItem()
        {
            // The order of these seven items must match the switch in
            // DdlDtFilter_SelectedValueChanged, which reads only the index. Index 0 means all
            // dates, then come 1, 7, 30, 90, 180 and 365 days back.
            List<string> dtFilterList = new List<string>();

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("AllDtFilter"));

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("OneDayDtFilter"));

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("OneWeekDtFilter"));

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("OneMonthDtFilter"));

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("ThreeMonthDtFilter"));

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("HalfYearDtFilter"));

            dtFilterList.Add(ixvatro.component.CultureHelper.GetValue("OneYearDtFilter"));

            // The items are plain localized strings, so nothing but their position identifies them
            // and the handler relies on the index alone.
            ddlDtFilter.DataSource = dtFilterList;

            ddlDtFilter.SelectedIndex = 0;
        }

        /// <summary>
        /// 初始化类型过滤器的下拉项
        /// </summary>
        private void InitTypeFilterDDLItem()
        {
            List<string> typeFilterList = new List<string>();

            typeFilterList.Add(ixvatro.component.CultureHelper.GetValue("AllTypeFilter"));

            typeFilterList.Add(ixvatro.component.CultureHelper.GetValue("FolderTypeFilter"));

            typeFilterList.Add(ixvatro.component.CultureHelper.GetValue("FileTypeFilter"));

            typeFilterList.Add(ixvatro.component.CultureHelper.GetValue("ImgTypeFilter"));

            typeFilterList.Add(ixvatro.component.CultureHelper.GetValue("VideoTypeFilter"));

            typeFilterList.Add(ixvatro.component.CultureHelper.GetValue("MiuscTypeFilter"));

            // Six items, whose order must match the keyword switch in
            // DdlTypeFilter_SelectedValueChanged.
            ddlTypeFilter.DataSource = typeFilterList;

            ddlTypeFilter.SelectedIndex = 0;
        }
        #endregion

        #region 事件触发程序

        /// <summary>
        /// 绘制搜索控件事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel_Paint(object sender, PaintEventArgs e)
        {
            // Each side takes its own colour, width and style triple, in the order left, top,
            // right, bottom. All four use the same gray here.
            ControlPaint.DrawBorder(e.Graphics, this.ClientRectangle,
                Color.FromArgb(204, 204, 204), 0, ButtonBorderStyle.Solid,
                Color.FromArgb(204, 204, 204), 0, ButtonBorderStyle.Solid,
                Color.FromArgb(204, 204, 204), 0, ButtonBorderStyle.Solid,
                Color.FromArgb(204, 204, 204), 0, ButtonBorderStyle.Solid);
        }
        #endregion

        #region 组件设计器生成的代码


        /// <summary>
        /// 设置器
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// 清空使用过的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container; base.Dispose handles the controls held in the
            // Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
