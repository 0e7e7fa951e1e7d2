/*
 * Draws a pager: a centred strip holding first and previous buttons, up to ten numbered page
 * buttons, then next and last buttons. SetPage does the main work. It stores the record count and
 * page size, works out the page count, clamps CurrentPageIndex, picks the window of numbers to
 * show and enables or disables the arrow buttons. It then rebuilds the strip's buttons and width.
 * Each button click changes CurrentPageIndex, calls SetPage with the stored count and size, and
 * then raises this control's EnabledChanged event, so EnabledChanged listeners are told after each
 * page change.
 */
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class PelrafenPanlePage : UserControl
    {
        //前一页按钮
        PelrafenPageRadButton PreviousButton;
        //下一页按钮
        PelrafenPageRadButton NextButton;
        //首页按钮
        PelrafenPageRadButton FristButton;
        //尾页按钮
        PelrafenPageRadButton LastButton;
        //数字按钮
        PelrafenPageRadButton NumberButton;    
        //分页控件
        PelrafenPanel pagePane;
        //分页按钮宽度
        public int pageBtnWidth = 23;
        //单列分页按钮
        public int pageBtnUoDow = 23;
        //分页按钮高度
        public int pageBtnHeight = 18;
        //字体大小
        private int fontSize = 5;

        /// <summary>
        /// The Show* properties are write-only and act on the buttons directly, so they work only
        /// after InitContorl has created them. ShowNumberButton reaches only the number button most
        /// recently created by SetPage.
        /// </summary>
        [DefaultValue(typeof(bool), "0")]
        public bool ShowPreviousButton
        {
            set { PreviousButton.Visible = value; }
        }

        [DefaultValue(typeof(bool), "0")]
        public bool ShowNextButton
        {
            set { NextButton.Visible = value; }
        }

        [DefaultValue(typeof(bool), "0")]
        public bool ShowFristButton
        {
            set { FristButton.Visible = value; }
        }

        [DefaultValue(typeof(bool), "0")]
        public bool ShowLastButton
        {
            set { LastButton.Visible = value; }
        }

        [DefaultValue(typeof(bool), "0")]
        public bool ShowNumberButton
        {
            set { NumberButton.Visible = value; }
        }

        /// <summary>
        /// 当前页索引
        /// </summary>
        public int CurrentPageIndex { get; set; }
        /// <summary>
        /// 共有页数
        /// </summary>
        public int CurrentPages { get; set; }
        /// <summary>
        /// 共有记录数
        /// </summary>
        public int AllRecordCount { get; set; }
        /// <summary>
        /// 页面显示数
        /// </summary>
        public int PageSize { get; set; }


        /// <summary>
        /// 初始化控件
        /// </summary>

        private void InitContorl()
        {
            // The pager starts on page 1 of 1 until SetPage computes the real count.
            CurrentPageIndex = 1;

            CurrentPages = 1;

            pagePane = new PelrafenPanel();

            PreviousButton = new PelrafenPageRadButton(true);
            NextButton = new PelrafenPageRadButton(true);
            FristButton = new PelrafenPageRadButton(true);
            LastButton = new PelrafenPageRadButton(true);
            NumberButton = new PelrafenPageRadButton(false);

            // SetPage replaces this width every time it runs.
            pagePane.Size = new Size(100, pageBtnHeight);

            //首页
            FristButton.Image = Res.button.page.frist;
            FristButton.Size = new Size(pageBtnUoDow, pageBtnHeight);
            FristButton.Location = new Point(0, 0);
            FristButton.Click += FristButton_Click;
            
            //前一页
            PreviousButton.Image = Res.button.page.pre;
            PreviousButton.Size = new Size(pageBtnUoDow, pageBtnHeight);
            // Buttons overlap their neighbour by one pixel, so each x equals the previous x plus
            // the width minus 1: first sits at 0, previous at 22.
            PreviousButton.Location = new Point(pageBtnUoDow - 1, 0);
            PreviousButton.Click += PreviousButton_Click;
            
            //下一页
            NextButton.Image = Res.button.page.next;
            NextButton.Size = new Size(pageBtnUoDow, pageBtnHeight);
            // Next and last get their x positions in SetPage, because those positions depend on
            // how many number buttons are shown.
            NextButton.Click += NextButton_Click;
            
            //尾页
            LastButton.Image = Res.button.page.last;
            LastButton.Size = new Size(pageBtnUoDow, pageBtnHeight);
            LastButton.Click += LastButton_Click;

            // Only the strip is added here; SetPage fills it with buttons.
            this.Controls.Add(pagePane);
        }
        /// <summary>
        /// 数字按钮单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NumberButton_Click(object sender, EventArgs e)
        {
            // The page number is read back from the button's Text, which SetPage set to the page
            // index. The current page's button has no handler, so clicking it does nothing.
            PelrafenPageRadButton ocpageButton = (PelrafenPageRadButton)sender;
            CurrentPageIndex = int.Parse(ocpageButton.Text);
            SetPage(AllRecordCount, PageSize);
            base.OnEnabledChanged(e);
        }
        /// <summary>
        /// 尾页单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void LastButton_Click(object sender, EventArgs e)
        {
            // Jumps to the page count that SetPage last computed.
            CurrentPageIndex = CurrentPages;
            SetPage(AllRecordCount, PageSize);
            base.OnEnabledChanged(e);
        }
        /// <summary>
        /// 根据页码的位数来定义按钮大小
        /// </summary>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        private int GetPageIndexSize(int pageSize)
        {
            // Widens number buttons as the largest shown page number gains digits; SetPage passes
            // that number in. Up to 99 keeps 23, 100 to 999 adds 5, four digits add 15, five add
            // 20, six add 30, seven add 35, eight add 40 and nine add 45. Values below 100 or
            // above 999999999 keep 23.
            int numLen = pageBtnUoDow;
            if (pageSize > 99 && pageSize <= 999)
            {
                numLen = pageBtnUoDow + fontSize;
            }
            else if (pageSize > 999 && pageSize <= 9999)
            {
                numLen = pageBtnUoDow + fontSize * 3;
            }
            else if (pageSize > 9999 && pageSize <= 99999)
            {
                numLen = pageBtnUoDow + fontSize * 4;
            }
            else if (pageSize > 99999 && pageSize <= 999999)
            {
                numLen = pageBtnUoDow + fontSize * 6;
            }
            else if (pageSize > 999999 && pageSize <= 9999999)
            {
                numLen = pageBtnUoDow + fontSize * 7;
            }
            else if (pageSize > 9999999 && pageSize <= 99999999)
            {
                numLen = pageBtnUoDow + fontSize * 8;
            }
            else if (pageSize > 99999999 && pageSize <= 999999999)
            {
                numLen = pageBtnUoDow + fontSize * 9;
            }
            return numLen;
        }
        /// <summary>
        /// 下一页单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NextButton_Click(object sender, EventArgs e)
        {
            // No bound is checked here. SetPage clamps an index above the page count, and the next
            // button is disabled on the last page.
            CurrentPageIndex += 1;
            SetPage(AllRecordCount, PageSize);
            base.OnEnabledChanged(e);
        }
        /// <summary>
        /// 前一页单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PreviousButton_Click(object sender, EventArgs e)
        {
            // The previous button is disabled on page 1, which keeps this path from taking the
            // index to 0.
            CurrentPageIndex -= 1;
            SetPage(AllRecordCount, PageSize);
            base.OnEnabledChanged(e);
        }
        /// <summary>
        /// 首页单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FristButton_Click(object sender, EventArgs e)
        {
            CurrentPageIndex = 1;
            pageBtnWidth = pageBtnUoDow; 
            SetPage(AllRecordCount, PageSize);
            base.OnEnabledChanged(e);
        }
        /// <summary>
        /// 设置分页
        /// </summary>
        /// <param name="allRecordCount">总记录数</param>
        /// <param name="pageSize">每页大小</param>
        public void SetPage(int allRecordCount = 300, int pageSize = 80)
        {
            // Layout is suspended while the buttons are replaced and resumed at the end of the
            // method.
            this.SuspendLayout();

            AllRecordCount = allRecordCount;

            PageSize = pageSize;

            // The page count rounds up, and zero records still give one page. For 300 records at
            // 80 per page, 300 % 80 = 60, so 300 / 80 + 1 = 4 pages; 320 records give exactly 4. A
            // pageSize of 0 throws DivideByZeroException.
            if (allRecordCount % pageSize > 0 || allRecordCount == 0)
            {
                CurrentPages = (allRecordCount / pageSize) + 1;
            }
            else
            {
                CurrentPages = allRecordCount / pageSize;
            }

            // Only an index above the count is clamped; an index below 1 is left unchanged.
            if (CurrentPageIndex > CurrentPages)
            {
                CurrentPageIndex = CurrentPages;
            }

            //开始索引
            int beginIndex = CurrentPageIndex < 6 ? 1 : CurrentPageIndex - 5;
            //结束索引
            int endIndex = (beginIndex + 9 > CurrentPages) ? CurrentPages : beginIndex + 9;

            // The window computed above shows up to ten numbers, starting five before the current
            // page once that page is 6 or more: page 12 of 30 shows 7 to 16, and page 3 of 4 shows
            // 1 to 4. All arrows are enabled first; the first pair is switched off on page 1 and
            // the last pair on the last page, so with one page all four end disabled.
            FristButton.Enabled = true;
            PreviousButton.Enabled = true;
            NextButton.Enabled = true;
            LastButton.Enabled = true;

            if (CurrentPageIndex == 1)
            {
                FristButton.Enabled = false;
                PreviousButton.Enabled = false; 
            }

            if (CurrentPageIndex == CurrentPages)
            {
                NextButton.Enabled = false;
                LastButton.Enabled = false;
            }
            // The strip's controls are copied out before clearing so that the old number buttons
            // can be disposed. The four arrow buttons are kept and added back.
            Control[] oldButtons = new Control[pagePane.Controls.Count];
            pagePane.Controls.CopyTo(oldButtons, 0);
            pagePane.Controls.Clear();
            foreach (Control oldButton in oldButtons)
            {
                if (oldButton != PreviousButton && oldButton != FristButton && oldButton != NextButton && oldButton != LastButton)
                {
                    oldButton.Dispose();
                }
            }
            // Previous is added before first, but the positions set in InitContorl, not the add
            // order, place first at x 0 and previous at 22.
            pagePane.Controls.Add(PreviousButton);
            pagePane.Controls.Add(FristButton);

            // baseSize starts at 100 and grows by each number button's width; the total becomes
            // the strip's width.
            int baseSize = 100;
            // Number buttons start at x 44, right after first and previous with their one-pixel
            // overlap.
            int btnStartLoc = pageBtnUoDow*2 -2;
            //每次变动后都重新设置按钮大小
            pageBtnWidth = GetPageIndexSize(endIndex);

         
            for (int i = beginIndex; i <= endIndex; i++)
            {
                // A new button is created for every shown page, and the field keeps only the last
                // one.
                NumberButton = new PelrafenPageRadButton(false);

                NumberButton.Size = new Size(pageBtnWidth, pageBtnHeight);

                NumberButton.Location = new Point(btnStartLoc, 0);

                NumberButton.Text = i.ToString();

                NumberButton.CurrentSeleted = false;
                //当前页数设置焦点
                if (i == CurrentPageIndex)
                {
                    // The current page is marked selected and gets no click handler.
                    NumberButton.CurrentSeleted = true;
                }
                else
                {
                    NumberButton.Click += NumberButton_Click;
                }

                baseSize += pageBtnWidth;

                // With a width of 23, the buttons land at x 44, 66, 88 and so on.
                btnStartLoc += pageBtnWidth - 1;

                pagePane.Controls.Add(NumberButton);
            }

           
            // Next follows the last number button and last follows next, each overlapping its
            // neighbour by one pixel.
            NextButton.Location = new Point(btnStartLoc, 0);

            pagePane.Controls.Add(NextButton);

            btnStartLoc += pageBtnUoDow - 1;

            LastButton.Location = new Point(btnStartLoc, 0);

            pagePane.Controls.Add(LastButton);

            pagePane.Width = baseSize;

            // Centres the strip within the control's current width. The result is negative when
            // the strip is wider than the control, and a later resize does not move the strip
            // until SetPage runs again.
            int left = (this.Width - pagePane.Width) / 2;

            pagePane.Location = new Point(left, 0);

            this.ResumeLayout();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
        /// <summary>
        /// Runs designer setup, then builds the buttons, then lays out a default of 300 records at
        /// 80 per page, which gives four pages.
        /// </summary>
        public PelrafenPanlePage()
        {
            InitializeComponent();
            InitContorl();
            SetPage(300, 80);
        }
    }
}
