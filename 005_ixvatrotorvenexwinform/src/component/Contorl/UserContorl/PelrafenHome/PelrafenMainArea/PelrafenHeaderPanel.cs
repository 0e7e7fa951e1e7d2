/*
 * An abstract WinForms header base that builds three areas: a back label on the left, a dark
 * background-task notice panel and a search panel on the right. The constructor builds each area
 * and then starts a one-second timer. On each tick, the timer reads the shared MyCache task list
 * and close flag and shows either the task notice or the search panel, never both. Subclasses
 * supply the behaviour of the virtual hooks for back clicks, search mode and search results, and
 * can raise SearchEndEvent through SendEvent.
 */
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using ixvatro.component;


namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea
{
    /// <summary>
    /// 头部面板容器，不能直接使用，需要通过继承该类实现同样效果
    /// 包括返回index
    /// 后台任务
    /// 搜索结果按钮
    /// </summary>
    public abstract class PelrafenHeaderPanel : UserControl
    {
        /// <summary>
        /// 事件，当搜索框退出时将会产生该事件
        /// </summary>
        public event PelrafenDelegate.NotifySearchEnd SearchEndEvent;

        /// <summary>
        /// Left-docked container holding lblBack; InitBack sets its width to fit the back text.
        /// </summary>
        protected Panel panBack;
        protected Label lblBack;

        /// <summary>
        /// Right-docked notice panel; BackTaskTime_Tick and the close click toggle it against
        /// panelSearch.
        /// </summary>
        protected RadPanel panelTask;
        protected Label laStartTaskInfo;
        protected Label laTaskNum;
        protected Label laEndTaskInfo;
        protected Label laBackTaskClose;

        protected Panel panelSearch;
        protected PelrafenPanel searchResultPanel;

        /// <summary>
        /// 判断后台任务动态显示
        /// </summary>
        protected Timer backTaskTime = new Timer();

        public PelrafenHeaderPanel()
        {
            // The timer is registered last because its tick writes laTaskNum, panelTask and
            // panelSearch, which the earlier calls create.
            this.InitBack();
            this.LoadBackTaskControls();
            this.LoadSearchControls();
            this.RegisterTime();
        }

        /// <summary>
        /// 判断是否处于搜索状态
        /// </summary>
        /// <param name="isSearchModle"></param>
        public virtual void IsSearchModle(bool isSearchModle)
        { }

        /// <summary>
        /// 当前搜索框控件
        /// </summary>
        public virtual PelrafenSearchBox CurrentSearchBox { get; set; }

        /// <summary>
        /// 加载搜索结果
        /// </summary>
        /// <param name="searchDir"></param>
        /// <param name="searchKeyWord"></param>
        /// <param name="searchResultCount"></param>
        public virtual void LoadSearchResult(string searchDir, string searchKeyWord, long searchResultCount)
        { }

        protected void SendEvent(PelrafenHeaderPanel args)
        {
            // The null check keeps a call with no subscribers from throwing.
            if (this.SearchEndEvent != null)
            {
                this.SearchEndEvent(args);
            }
        }

        private void LoadSearchControls()
        {
            this.searchResultPanel = new PelrafenPanel();
            this.searchResultPanel.Dock = DockStyle.Fill;
            this.searchResultPanel.Visible = false;

            this.panelSearch = new Panel();
            // Fixed 220-pixel strip on the right; visibility is driven by the timer tick and by
            // the close click.
            this.panelSearch.Width = 220;
            this.panelSearch.Dock = DockStyle.Right;
        }

        /// <summary>
        /// 后台任务显示面板，当有后台任务进行时会显示，否则不显示
        /// </summary>
        private void LoadBackTaskControls()
        {
            this.panelTask = new RadPanel();
            this.laStartTaskInfo = new Label();
            this.laTaskNum = new Label();
            this.laEndTaskInfo = new Label();
            this.laBackTaskClose = new Label();

            this.laStartTaskInfo.ForeColor = Color.FromArgb(255, 255, 255);
            this.laStartTaskInfo.Text = ixvatro.component.CultureHelper.GetValue("ThereAre");
            this.laStartTaskInfo.Font = MyCache.font11;
            this.laStartTaskInfo.AutoSize = false;
            // The four labels form one row. This one spans x 10 to 25, the count 25 to 45, the
            // trailing text 43 to 168, and the close label 210 to 255. All fit inside the
            // 260-pixel panel.
            this.laStartTaskInfo.Size = new Size(15, 15);
            this.laStartTaskInfo.Location = new Point(10, 15);


            this.laTaskNum.ForeColor = Color.FromArgb(255, 255, 255);
            this.laTaskNum.Font = MyCache.font11;
            this.laTaskNum.Size = new Size(20, 15);
            this.laTaskNum.Location = new Point(25, 15);
            // Starts at zero; the tick overwrites it with the real count whenever the notice is
            // shown.
            this.laTaskNum.Text = "0";
            this.laTaskNum.AutoSize = false;

            this.laEndTaskInfo.ForeColor = Color.FromArgb(255, 255, 255);
            this.laEndTaskInfo.AutoSize = false;
            this.laEndTaskInfo.Font = MyCache.font11;
            this.laEndTaskInfo.Size = new Size(125, 15);
            this.laEndTaskInfo.Text = ixvatro.component.CultureHelper.GetValue("BackgroundTasks");
            this.laEndTaskInfo.Location = new Point(43, 15);

            //关闭按钮
            this.laBackTaskClose.ForeColor = Color.FromArgb(255, 255, 255);
            this.laBackTaskClose.AutoSize = false;
            this.laBackTaskClose.Text = CultureHelper.GetValue("BtnGotit");
            this.laBackTaskClose.Font = MyCache.font11;
            // Height 26 at y 10 ends at 36, which matches the panel height.
            this.laBackTaskClose.Size = new Size(45, 26);
            this.laBackTaskClose.Location = new Point(210, 10);
            this.laBackTaskClose.TextAlign = ContentAlignment.MiddleCenter;
            this.laBackTaskClose.Cursor = Cursors.Hand;
            this.laBackTaskClose.MouseMove += new MouseEventHandler(this.LaBackTaskClose_MouseMove);
            this.laBackTaskClose.MouseLeave += new EventHandler(this.LaBackTaskClose_MouseLeave);
            this.laBackTaskClose.Click += new EventHandler(this.LaBackTaskClose_Click);

            this.panelTask.BackColor = Color.FromArgb(51, 51, 51);
            this.panelTask.Width = 260;
            this.panelTask.Height = 36;
            this.panelTask.Visible = false;
            this.panelTask.Dock = DockStyle.Right;
            this.panelTask.BringToFront();

            this.panelTask.Controls.Add(this.laStartTaskInfo);
            this.panelTask.Controls.Add(this.laTaskNum);
            this.panelTask.Controls.Add(this.laEndTaskInfo);
            this.panelTask.Controls.Add(this.laBackTaskClose);
        }

        private void LaBackTaskClose_Click(object sender, EventArgs e)
        {
            // Setting the shared flag makes every later tick take the else branch. While the flag
            // stays true, the notice stays hidden however many tasks are queued.
            MyCache.isBackTaskClose = true;
            this.panelTask.Visible = false;
            this.panelSearch.Visible = true;
        }

        private void LaBackTaskClose_MouseLeave(object sender, EventArgs e)
        {
            // Restores the panel background so the hover highlight from MouseMove is undone when
            // the pointer leaves.
            this.laBackTaskClose.BackColor = Color.FromArgb(51, 51, 51);
        }

        private void LaBackTaskClose_MouseMove(object sender, MouseEventArgs e)
        {
            this.laBackTaskClose.BackColor = Color.FromArgb(80, 80, 80);
        }


        protected void InitBack()
        {
            this.panBack = new Panel();
            this.panBack.Dock = DockStyle.Left;

            this.lblBack = new Label();
            this.lblBack.ForeColor = Color.FromArgb(102, 102, 102);
            this.lblBack.Font = MyCache.font12;
            this.lblBack.Cursor = Cursors.Hand;
            this.lblBack.TextAlign = ContentAlignment.TopLeft;
    
            // The English layout uses a 45-pixel panel with one space before the bar. Other
            // languages use a 40-pixel panel with two spaces.
            if (ixvatro.component.CultureHelper.lang == ixvatro.component.CultureHelper.langenus)
            {
                this.panBack.Width = 45;
                this.lblBack.Text = ixvatro.component.CultureHelper.GetValue("Returnkey") + " |";
            }
            else
            {
                this.panBack.Width = 40;
                this.lblBack.Text = ixvatro.component.CultureHelper.GetValue("Returnkey") + "  |";
            }

           
            // The handler is bound to the virtual PicBack_Click, so a subclass override runs on
            // click.
            this.lblBack.Click += new EventHandler(this.PicBack_Click);

            this.lblBack.Location = new Point(0, 20);

            this.panBack.Controls.Add(this.lblBack);
        }

        /// <summary>
        /// Empty here; it does nothing unless a derived class overrides it.
        /// </summary>
        public virtual void PicBack_Click(object sender, EventArgs e)
        { }

        private void RegisterTime()
        {
            this.backTaskTime.Tick += new EventHandler(this.BackTaskTime_Tick);
            // System.Windows.Forms.Timer raises Tick on the UI thread, so the handler can set
            // control properties directly.
            this.backTaskTime.Interval = 1000;
            this.backTaskTime.Start();
            // Stopping, unhooking and disposing the timer on teardown keeps later ticks from
            // touching controls of a disposed header.
            this.Disposed += (sender, e) =>
            {
                this.backTaskTime.Stop();
                this.backTaskTime.Tick -= new EventHandler(this.BackTaskTime_Tick);
                this.backTaskTime.Dispose();
            };
        }

        private void BackTaskTime_Tick(object sender, EventArgs e)
        {
            // The count is read once so the check and the displayed number agree. For example, a
            // count of 3 with the flag false shows "3" with the notice and hides search.
            int backTaskCount = MyCache.backTaskList.Count;
            if (!MyCache.isBackTaskClose && backTaskCount > 0)
            {
                this.laTaskNum.Text = backTaskCount.ToString();
                this.panelTask.Visible = true;
                this.panelSearch.Visible = false;
            }
            else
            {
                // This covers a zero count and a closed notice alike, so the search panel comes
                // back as soon as either holds.
                this.panelTask.Visible = false;
                this.panelSearch.Visible = true;
            }
        }
    }
}
