/*
 * A borderless popup form that lets the user pick a date range and stores it as two Int64 values
 * made by DateHelper.LocaTimeTojavaDate. The range comes either from four preset buttons
 * (yesterday, back to the previous Sunday, start of month, start of year, each ending now) or from
 * two date pickers and a confirm button. Both paths set the range fields and the chosen label,
 * then call base.OnClick, so the form's Click listeners can read the three public properties. When
 * the form loses focus it either hides at once or closes after a short timer, depending on the
 * search box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;

namespace ixvatro.torvenex.winform
{
    public class FrmDateTimePicker : Form
    {
        /// <summary>
        /// 选中的条件按钮名称
        /// </summary>
        public String CurrentSelBtnName
        {
            get { return _currentSelBtnName; }
            set { _currentSelBtnName = value; }
        }

        private string _currentSelBtnName = string.Empty;

        /// <summary>
        /// 开始时间
        /// </summary>
        public Int64 CurrentStartDateTime
        {
            get { return _currentSelStartDateTime; }
            set { _currentSelStartDateTime = value; }
        }

        /// <summary>
        /// 结束时间
        /// </summary>
        public Int64 CurrentEndDateTime
        {
            get { return _currentSelEndDateTime; }
            set { _currentSelEndDateTime = value; }
        }

        //当前选择时间
        private Int64 _currentSelStartDateTime;
        private Int64 _currentSelEndDateTime;

        /// <summary>
        /// Screen position from the constructor, applied in FrmSearchkey_Load.
        /// </summary>
        private int locationX;
        private int locationY;

        private ixvatro.torvenex.domain.service.FileService fileService = new ixvatro.torvenex.domain.service.FileService();

        /// <summary>
        /// 记录搜索关键字
        /// </summary>
        public String currSearchKey = string.Empty;

        /// <summary>
        /// Delays Close by 200 ms when the form loses focus while the search box has text.
        /// </summary>
        private System.Windows.Forms.Timer hideFrmTime = new System.Windows.Forms.Timer();

        public FrmDateTimePicker(int locaX, int locaY)
        {
            InitializeComponent();
            this.Activated += new EventHandler(FrmUserMenu_Activated);
            this.Deactivate += new EventHandler(FrmUserMenu_Deactivate);
            locationX = locaX;
            locationY = locaY;
            Init();
            // Must run after InitializeComponent, which creates the pickers and gives them fixed
            // design-time values; this replaces those values with today.
            dtStartTime.Value = DateTime.Now;
            dtEndTime.Value = DateTime.Now;

        }

        /// <summary>
        /// 当窗口体失去焦点时候 关闭窗体
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FrmUserMenu_Deactivate(object sender, EventArgs e)
        {
            // The search text is saved before hiding or closing, so callers can read currSearchKey
            // afterwards.
            currSearchKey = this.textSearche.Text;
            if (!String.IsNullOrEmpty(this.textSearche.Text))
            {
                hideFrmTime.Start();
            }
            else
            {
                this.Hide();
            }
        }

        /// <summary>
        /// 当窗体打开的时候执行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void FrmUserMenu_Activated(object sender, EventArgs e)
        {

        }
        
        private void Init()
        {
            // Called once from the constructor; a second call would attach a second Tick handler.
            hideFrmTime.Tick += new EventHandler(hideTimeEvent);
            hideFrmTime.Interval = 200;
            this.btnConfrim.Padding = new Padding(0);
        }

        //关闭窗体事件
        public void hideTimeEvent(Object hideTimeObject, EventArgs hideTimeEventArgs)
        {
            // Stopping first keeps the timer from ticking again while the form closes.
            hideFrmTime.Stop();
            Close();
        }

        private void FrmSearchkey_Load(object sender, EventArgs e)
        {
            Point p = new Point(locationX, locationY);
            Location = p;
            this.BackColor = MyCache.SystemThemeColor;
        }

        private void btn_Click(object sender, EventArgs e)
        {
            DateTime currentDate = DateTime.Now;
            DateTime endDate = DateTime.Now; ;
            PelrafenOpreationButton btn = sender as PelrafenOpreationButton;
            // CurrentSelBtnName holds the localized display text, while the switch below matches
            // on the control Name.
            _currentSelBtnName = btn.Text;
            switch (btn.Name)
            {
                case "btnDay":
                    currentDate = currentDate.AddDays(-1);//得到昨天的时间    
                    break;
                case "btnWeek":
                    int weekday;
                    // DayOfWeek counts Sunday as 0, so Sunday maps to 7. On a Wednesday (3) the
                    // start moves back 3 days to Sunday; on a Sunday it moves back 7 days to the
                    // Sunday before.
                    if (Convert.ToInt16(currentDate.DayOfWeek) != 0)
                    {
                        weekday = Convert.ToInt16(currentDate.DayOfWeek);
                    }
                    else
                    {
                        weekday = 7;
                    }
                    currentDate = currentDate.AddDays(-weekday);//上一个周日
                    break;
                case "btnMonth":
                    currentDate = new DateTime(currentDate.Year, currentDate.Month, 1);//本月1日
                    break;
                case "btnYear":
                    currentDate = new DateTime(currentDate.Year, 1, 1);//本年度1日
                    break;

            }
            //查询时间都是从0时0分1秒开始
            currentDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, 0, 0, 1);
            // The end is the moment the click handler started, not the end of the day. A button
            // name not in the switch leaves the start at today 00:00:01.
            _currentSelStartDateTime = DateHelper.LocaTimeTojavaDate(currentDate);
            _currentSelEndDateTime = DateHelper.LocaTimeTojavaDate(endDate);
            // Raising the form's Click only after both fields are set ensures listeners read a
            // complete range.
            base.OnClick(e);
        }

        private void btnConfrim_Click(object sender, EventArgs e)
        {
            // Uses the same resource key as the btnDifine label, so callers see the custom-range
            // caption.
            _currentSelBtnName = CultureHelper.GetValue("YouDifine");

            // The start is moved to 00:00:01 and the end to 23:59:59 of the chosen days.
            _currentSelStartDateTime = DateHelper.LocaTimeTojavaDate(new DateTime(dtStartTime.Value.Year, dtStartTime.Value.Month, dtStartTime.Value.Day, 0, 0, 1));
            _currentSelEndDateTime = DateHelper.LocaTimeTojavaDate(new DateTime(dtEndTime.Value.Year, dtEndTime.Value.Month, dtEndTime.Value.Day, 23, 59, 59));
            base.OnClick(e);
        }

        private IContainer components = null;

        /// <summary>
        /// components is the container passed to both date pickers.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Controls docked Top stack in reverse of the order they were added, so btnDefault, added
        /// last, sits at the top and textSearche, added first, sits at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.panel1 = new Panel();
            this.textSearche = new TextBox();
            this.pelrafenPanel1 = new PelrafenPanel();
            this.dateEndTime = new Panel();
            this.dtEndTime = new PelrafenDateTimePicker(this.components);
            this.dateStartTime = new Panel();
            this.dtStartTime = new PelrafenDateTimePicker(this.components);
            this.btnConfrim = new PelrafenHeaderOperationButton();
            this.label2 = new Label();
            this.label1 = new Label();
            this.btnDifine = new PelrafenOpreationButton();
            this.line = new PelrafenOpreationButton();
            this.btnYear = new PelrafenOpreationButton();
            this.btnMonth = new PelrafenOpreationButton();
            this.btnWeek = new PelrafenOpreationButton();
            this.btnDay = new PelrafenOpreationButton();
            this.btnDefault = new PelrafenOpreationButton();
            this.panel1.SuspendLayout();
            this.pelrafenPanel1.SuspendLayout();
            this.dateEndTime.SuspendLayout();
            this.dateStartTime.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.FromArgb(0, 150, 252);
            this.panel1.Controls.Add(this.textSearche);
            this.panel1.Controls.Add(this.pelrafenPanel1);
            this.panel1.Controls.Add(this.btnDifine);
            this.panel1.Controls.Add(this.line);
            this.panel1.Controls.Add(this.btnYear);
            this.panel1.Controls.Add(this.btnMonth);
            this.panel1.Controls.Add(this.btnWeek);
            this.panel1.Controls.Add(this.btnDay);
            this.panel1.Controls.Add(this.btnDefault);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(1, 1);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(118, 258);
            this.panel1.TabIndex = 0;
            // 
            // textSearche
            // 
            this.textSearche.Dock = DockStyle.Top;
            this.textSearche.Font = new Font("微软雅黑", 15F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.textSearche.Location = new Point(0, 259);
            this.textSearche.Margin = new Padding(3, 50, 3, 3);
            this.textSearche.Name = "textSearche";
            this.textSearche.Size = new Size(118, 27);
            this.textSearche.TabIndex = 12;
            // 
            // pelrafenPanel1
            // 
            this.pelrafenPanel1.BackColor = Color.White;
            this.pelrafenPanel1.Controls.Add(this.dateEndTime);
            this.pelrafenPanel1.Controls.Add(this.dateStartTime);
            this.pelrafenPanel1.Controls.Add(this.btnConfrim);
            this.pelrafenPanel1.Controls.Add(this.label2);
            this.pelrafenPanel1.Controls.Add(this.label1);
            this.pelrafenPanel1.Dock = DockStyle.Top;
            this.pelrafenPanel1.Location = new Point(0, 157);
            this.pelrafenPanel1.Name = "pelrafenPanel1";
            this.pelrafenPanel1.Size = new Size(118, 102);
            this.pelrafenPanel1.TabIndex = 19;
            // 
            // dateEndTime
            // 
            this.dateEndTime.Controls.Add(this.dtEndTime);
            this.dateEndTime.Location = new Point(21, 39);
            this.dateEndTime.Name = "dateEndTime";
            this.dateEndTime.Size = new Size(92, 23);
            this.dateEndTime.TabIndex = 54;
            // 
            // dtEndTime
            // 
            this.dtEndTime.BorderColor = Color.FromArgb(204, 204, 204);
            this.dtEndTime.CalendarForeColor = Color.FromArgb(153, 153, 153);
            this.dtEndTime.CalendarTitleForeColor = SystemColors.ControlDark;
            this.dtEndTime.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.dtEndTime.Format = DateTimePickerFormat.Short;
            this.dtEndTime.Location = new Point(2, 0);
            this.dtEndTime.Name = "dtEndTime";
            this.dtEndTime.Size = new Size(90, 23);
            this.dtEndTime.TabIndex = 50;
            this.dtEndTime.Value = new DateTime(2016, 9, 9, 0, 0, 0, 0);
            // 
            // dateStartTime
            // 
            this.dateStartTime.Controls.Add(this.dtStartTime);
            this.dateStartTime.Location = new Point(21, 10);
            this.dateStartTime.Name = "dateStartTime";
            this.dateStartTime.Size = new Size(92, 23);
            this.dateStartTime.TabIndex = 53;
            // 
            // dtStartTime
            // 
            this.dtStartTime.BorderColor = Color.FromArgb(204, 204, 204);
            this.dtStartTime.CalendarForeColor = Color.FromArgb(153, 153, 153);
            this.dtStartTime.CalendarTitleForeColor = SystemColors.ControlDark;
            this.dtStartTime.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.dtStartTime.Format = DateTimePickerFormat.Short;
            this.dtStartTime.Location = new Point(2, 0);
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.Size = new Size(90, 23);
            this.dtStartTime.TabIndex = 50;
            this.dtStartTime.Value = new DateTime(2016, 9, 9, 17, 20, 29, 0);
            // 
            // btnConfrim
            // 
            this.btnConfrim.Cursor = Cursors.Hand;
            this.btnConfrim.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.btnConfrim.Location = new Point(41, 68);
            this.btnConfrim.Name = "btnConfrim";
            this.btnConfrim.Size = new Size(72, 25);
            this.btnConfrim.TabIndex = 21;
            this.btnConfrim.Text = CultureHelper.GetValue("Confirm");
            this.btnConfrim.Click += new EventHandler(this.btnConfrim_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.label2.ForeColor = Color.FromArgb(102, 102, 102);
            this.label2.Location = new Point(3, 12);
            this.label2.Name = "label2";
            this.label2.Size = new Size(20, 17);
            this.label2.TabIndex = 20;
            this.label2.Text = CultureHelper.GetValue("From");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(134)));
            this.label1.ForeColor = Color.FromArgb(102, 102, 102);
            this.label1.Location = new Point(3, 42);
            this.label1.Name = "label1";
            this.label1.Size = new Size(20, 17);
            this.label1.TabIndex = 19;
            this.label1.Text = CultureHelper.GetValue("To");
            // 
            // btnDifine
            // 
            this.btnDifine.AllowHover = false;
            this.btnDifine.BackColor = Color.White;
            this.btnDifine.Cursor = Cursors.Hand;
            this.btnDifine.Dock = DockStyle.Top;
            this.btnDifine.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnDifine.FlatAppearance.BorderSize = 0;
            this.btnDifine.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnDifine.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnDifine.FlatStyle = FlatStyle.Flat;
            this.btnDifine.Font = new Font("微软雅黑", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDifine.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnDifine.Location = new Point(0, 131);
            this.btnDifine.Margin = new Padding(0);
            this.btnDifine.Name = "btnDifine";
            this.btnDifine.Size = new Size(118, 26);
            this.btnDifine.TabIndex = 14;
            this.btnDifine.Tag = "1";
            this.btnDifine.Text = CultureHelper.GetValue("YouDifine");
            this.btnDifine.TextAlign = ContentAlignment.MiddleLeft;
            this.btnDifine.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnDifine.UseVisualStyleBackColor = false;
            // 
            // line
            // 
            this.line.AllowHover = false;
            this.line.BackColor = Color.WhiteSmoke;
            this.line.Cursor = Cursors.Hand;
            this.line.Dock = DockStyle.Top;
            this.line.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.line.FlatAppearance.BorderSize = 0;
            this.line.FlatStyle = FlatStyle.Flat;
            this.line.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.line.ForeColor = Color.Gray;
            this.line.Location = new Point(0, 130);
            this.line.Margin = new Padding(0);
            this.line.Name = "line";
            this.line.Size = new Size(118, 1);
            this.line.TabIndex = 13;
            this.line.Tag = "1";
            this.line.TextAlign = ContentAlignment.MiddleLeft;
            this.line.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.line.UseVisualStyleBackColor = false;
            // 
            // btnYear
            // 
            this.btnYear.AllowHover = true;
            this.btnYear.BackColor = Color.White;
            this.btnYear.Cursor = Cursors.Hand;
            this.btnYear.Dock = DockStyle.Top;
            this.btnYear.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnYear.FlatAppearance.BorderSize = 0;
            this.btnYear.FlatStyle = FlatStyle.Flat;
            this.btnYear.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnYear.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnYear.Location = new Point(0, 104);
            this.btnYear.Margin = new Padding(0);
            this.btnYear.Name = "btnYear";
            this.btnYear.Size = new Size(118, 26);
            this.btnYear.TabIndex = 12;
            this.btnYear.Tag = "1";
            this.btnYear.Text = CultureHelper.GetValue("OneYearDtFilter");
            this.btnYear.TextAlign = ContentAlignment.MiddleLeft;
            this.btnYear.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnYear.UseVisualStyleBackColor = false;
            this.btnYear.Click += new EventHandler(this.btn_Click);
            // 
            // btnMonth
            // 
            this.btnMonth.AllowHover = true;
            this.btnMonth.BackColor = Color.White;
            this.btnMonth.Cursor = Cursors.Hand;
            this.btnMonth.Dock = DockStyle.Top;
            this.btnMonth.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnMonth.FlatAppearance.BorderSize = 0;
            this.btnMonth.FlatStyle = FlatStyle.Flat;
            this.btnMonth.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnMonth.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnMonth.Location = new Point(0, 78);
            this.btnMonth.Margin = new Padding(0);
            this.btnMonth.Name = "btnMonth";
            this.btnMonth.Size = new Size(118, 26);
            this.btnMonth.TabIndex = 11;
            this.btnMonth.Tag = "1";
            this.btnMonth.Text = CultureHelper.GetValue("OneMonthDtFilter");
            this.btnMonth.TextAlign = ContentAlignment.MiddleLeft;
            this.btnMonth.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnMonth.UseVisualStyleBackColor = false;
            this.btnMonth.Click += new EventHandler(this.btn_Click);
            // 
            // btnWeek
            // 
            this.btnWeek.AllowHover = true;
            this.btnWeek.BackColor = Color.White;
            this.btnWeek.Cursor = Cursors.Hand;
            this.btnWeek.Dock = DockStyle.Top;
            this.btnWeek.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnWeek.FlatAppearance.BorderSize = 0;
            this.btnWeek.FlatStyle = FlatStyle.Flat;
            this.btnWeek.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnWeek.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnWeek.Location = new Point(0, 52);
            this.btnWeek.Margin = new Padding(0);
            this.btnWeek.Name = "btnWeek";
            this.btnWeek.Size = new Size(118, 26);
            this.btnWeek.TabIndex = 10;
            this.btnWeek.Tag = "1";
            this.btnWeek.Text = CultureHelper.GetValue("OneWeekDtFilter");
            this.btnWeek.TextAlign = ContentAlignment.MiddleLeft;
            this.btnWeek.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnWeek.UseVisualStyleBackColor = false;
            this.btnWeek.Click += new EventHandler(this.btn_Click);
            // 
            // btnDay
            // 
            this.btnDay.AllowHover = true;
            this.btnDay.BackColor = Color.White;
            this.btnDay.Cursor = Cursors.Hand;
            this.btnDay.Dock = DockStyle.Top;
            this.btnDay.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnDay.FlatAppearance.BorderSize = 0;
            this.btnDay.FlatStyle = FlatStyle.Flat;
            this.btnDay.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDay.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnDay.Location = new Point(0, 26);
            this.btnDay.Margin = new Padding(0);
            this.btnDay.Name = "btnDay";
            this.btnDay.Size = new Size(118, 26);
            this.btnDay.TabIndex = 9;
            this.btnDay.Tag = "1";
            this.btnDay.Text = CultureHelper.GetValue("OneDayDtFilter");
            this.btnDay.TextAlign = ContentAlignment.MiddleLeft;
            this.btnDay.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnDay.UseVisualStyleBackColor = false;
            this.btnDay.Click += new EventHandler(this.btn_Click);
            // 
            // btnDefault
            // 
            this.btnDefault.AllowHover = false;
            this.btnDefault.BackColor = Color.WhiteSmoke;
            this.btnDefault.Cursor = Cursors.Hand;
            this.btnDefault.Dock = DockStyle.Top;
            this.btnDefault.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
            this.btnDefault.FlatAppearance.BorderSize = 0;
            this.btnDefault.FlatAppearance.MouseDownBackColor = Color.WhiteSmoke;
            this.btnDefault.FlatAppearance.MouseOverBackColor = Color.WhiteSmoke;
            this.btnDefault.FlatStyle = FlatStyle.Flat;
            this.btnDefault.Font = new Font("微软雅黑", 12F, FontStyle.Bold, GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDefault.ForeColor = Color.FromArgb(102, 102, 102);
            this.btnDefault.Location = new Point(0, 0);
            this.btnDefault.Margin = new Padding(0);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new Size(118, 26);
            this.btnDefault.TabIndex = 8;
            this.btnDefault.Tag = "1";
            this.btnDefault.Text = CultureHelper.GetValue("DefaultTime");
            this.btnDefault.TextAlign = ContentAlignment.MiddleLeft;
            this.btnDefault.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.btnDefault.UseVisualStyleBackColor = false;
            // 
            // FrmDateTimePicker
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(120, 260);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDateTimePicker";
            this.Padding = new Padding(1);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Load += new EventHandler(this.FrmSearchkey_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pelrafenPanel1.ResumeLayout(false);
            this.pelrafenPanel1.PerformLayout();
            this.dateEndTime.ResumeLayout(false);
            this.dateStartTime.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private Panel panel1;
        private PelrafenOpreationButton btnDefault;
        private PelrafenOpreationButton btnYear;
        private PelrafenOpreationButton btnMonth;
        private PelrafenOpreationButton btnWeek;
        private PelrafenOpreationButton btnDay;
        private PelrafenOpreationButton btnDifine;
        private PelrafenOpreationButton line;
        private PelrafenPanel pelrafenPanel1;
        private PelrafenHeaderOperationButton btnConfrim;
        private Label label2;
        private Label label1;
        private Panel dateEndTime;
        private PelrafenDateTimePicker dtEndTime;
        private Panel dateStartTime;
        private PelrafenDateTimePicker dtStartTime;
        private TextBox textSearche;
    }
}
