/*
 * Builds and runs the custom title bar of the main window. The bar holds a logo on the left, a
 * file tab in the middle, and, on the right, the user avatar and name, shortcut buttons and the
 * minimize, maximize and close buttons. The constructor builds every child control in InitControl
 * before a UserPresenter is attached to this view. Settings forms and the file service raise
 * events that update the avatar and name, and they may raise them from other threads. The chat
 * button and the user menu write the chosen item into CurrentSelBtnName, then raise this control's
 * own Click so the host can read which item was picked.
 */
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.presentation;
using ixvatro.torvenex.presentation.Presenter;
using ixvatro.torvenex.presentation.View;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public class PelrafenHomeHeader : UserControl, IUserView
    {
        // 关于头部相关控件的声明
        private FileServiceLogic _fileService = FileServiceLogic.CIFileServiceLogic();
        /// <summary>
        /// Fetches the enterprise logo in quick mode; a null result falls back to built-in images.
        /// </summary>
        private PubInterfaceService pubInterface = new PubInterfaceService();
        /// <summary>
        /// Created in the constructor with this control as its view.
        /// </summary>
        private UserPresenter _UserPresenter;
        /// <summary>
        /// Taken from FrmSettingP.CIFrmSettingP at field initialization so InitControl can
        /// subscribe to its events; ShowSettingP fetches it again before showing it.
        /// </summary>
        private FrmSettingP frmsettingp = FrmSettingP.CIFrmSettingP();
        private FrmSettingS frmsetting;
        private ChatContent frmChatContent;
        private ChatMain frmChatMain;
        /// <summary>
        /// Chooses between the no-message and have-message chat icons, but only when the mouse
        /// moves over or leaves the chat button.
        /// </summary>
        private bool _isHaveMsg;
        /// <summary>
        /// Running leftward pixel shift for the right-hand buttons. Each hidden button adds to it,
        /// so the buttons after it close the gap.
        /// </summary>
        private int localtion;
        private System.ComponentModel.IContainer components;



        // 记录顶部头每个按钮的选中值
        private String _currentSelBtnName = String.Empty;
        /// <summary>
        /// The open user menu. At most one is kept, and a new click replaces it.
        /// </summary>
        private FrmUserMenu frmUserMenu;

        /// <summary>
        /// Read by the chat button hover handlers; setting it does not redraw the icon by itself.
        /// </summary>
        public bool IsHaveMsg
        {
            get { return _isHaveMsg; }
            set { _isHaveMsg = value; }
        }

        #region UI 布局

        // 用于支持拖动
        public const int HTCAPTION = 0x2;

        // 在顶部存放logo，用户信息等的panel
        private PelrafenPanel panelHeaderLogo = new PelrafenPanel();
        private PelrafenPanel panelHeaderRight = new PelrafenPanel();
        // 在右侧panel中用于存放切换菜单的panel
        private PelrafenPanel panelHeaderSearch = new PelrafenPanel();
        private PelrafenMainSpaceTab pelrafenMainSpaceTab;
        private System.Windows.Forms.Panel panelAddTab;
        private System.Windows.Forms.Label lblAddTab;
        // 在右侧panel中用于存放头像、昵称的panel
        private PelrafenPanel panelHeaderUserInfo = new PelrafenPanel();
        // 在右侧panel中用于存放窗口操作按钮的panel
        private PelrafenPanel panelHeaderWindowBtn = new PelrafenPanel();

        // 用于切换菜单栏的中间菜单布局

        private WinMenu winMenu = new WinMenu(0);

        // 以下为关于右侧标题的相关控件
        private PictureBox picWindowMinimize = new PictureBox();
        private PictureBox picWindowMaximization = new PictureBox();
        private PictureBox picWindowClosed = new PictureBox();
        private PictureBox picChatBtn = new PictureBox();
        private PictureBox picAdminLoginBtn = new PictureBox();
        private PictureBox picShopBtn = new PictureBox();
        private PictureBox picUserIconBg = new PictureBox();
        private Panel panelUserIcon = new Panel();
        private System.Windows.Forms.Label lblUserName = new Label();
        private PictureBox picUserNameOpreationMore = new PictureBox();
        private System.Windows.Forms.ToolTip toolTipInfo = new ToolTip();
        private System.Windows.Forms.Label lblSplit = new System.Windows.Forms.Label();
        /// <summary>
        /// Lets the host swap the chat icon directly, for example to flag new messages.
        /// </summary>
        public Image PicChatImage
        {
            get { return picChatBtn.Image; }
            set { picChatBtn.Image = value; }
        }

        /// <summary>
        /// Holds the Name of the last chat button or user-menu item picked. It is meaningful when
        /// this control's Click event fires.
        /// </summary>
        public string CurrentSelBtnName
        {
            get { return _currentSelBtnName; }
            set { _currentSelBtnName = value; }
        }

        #endregion

        /// <summary>
        /// InitControl must run before the presenter is created, so every control already exists
        /// when OnViewLoad runs.
        /// </summary>
        public PelrafenHomeHeader()
        {
            InitializeComponent();
            InitControl();
            RegisterEvent();
            _UserPresenter = new UserPresenter(this);
            _UserPresenter.OnViewLoad();
        }

        private void InitControl()
        {
            #region panelHeaderLogo 页面布局

            panelHeaderLogo.Dock = DockStyle.Left;
            panelHeaderLogo.Width = 220;
            PictureBox picHeaderLogo = new PictureBox();
            picHeaderLogo.SizeMode = PictureBoxSizeMode.Normal;
            picHeaderLogo.Image = Res.logo.logoRes.logotopleft;
            // In quick mode the enterprise logo at 180x60 replaces the default. If no logo comes
            // back, the fallback is the en-US image when that culture is active, otherwise the
            // login logo.
            if (MySetting.GetQuick())
            {
                String logoPath = FormHelper.GetIxvatroRoot() + @"\resource\images\logo\logologin.png";
                Image logo = pubInterface.GetEntLogo(EntLogo.qy.ToString(), "180x60");
                if (logo == null)
                {
                    if (CultureHelper.lang == CultureHelper.langenus)
                    {
                        picHeaderLogo.Image = Res.logo.logoRes.logotopleftus;
                    }
                    else
                    {
                        picHeaderLogo.Image = Res.logo.logoRes.logologin;
                    }

                }
                else
                {
                    picHeaderLogo.Image = logo;
                }
            }
            picHeaderLogo.Location = new Point(0, 0);
            panelHeaderLogo.Controls.Add(picHeaderLogo);
            picHeaderLogo.Dock = DockStyle.Fill;
            #endregion

            #region panelHeaderRight 页面布局

            // Docked Fill, so its Width of 520 is only a starting value until layout runs.
            panelHeaderRight.Dock = DockStyle.Fill;
            panelHeaderRight.Width = 520;
            // 实现拖动的功能
            picHeaderLogo.MouseDown += new MouseEventHandler(HeaderPanel_Move);
            panelHeaderLogo.MouseDown += new MouseEventHandler(HeaderPanel_Move);
            panelHeaderLogo.Controls.Add(picHeaderLogo);

            // 切换菜单部分
            panelHeaderSearch.Dock = DockStyle.Fill;
            panelHeaderSearch.Location = new Point(20, 0);
            #region 新tab
            // The middle area holds one tab bound to the enterprise file view, titled from the
            // localized "EnterpriseFiles" string.
            pelrafenMainSpaceTab = PelrafenMainSpaceTab.CreatedInstance(CultureHelper.GetValue("EnterpriseFiles"), AllViewType.File_EDoc);
            pelrafenMainSpaceTab.MouseDown += HeaderPanel_Move;
            panelHeaderSearch.Controls.Add(pelrafenMainSpaceTab);
            #endregion


            #region 页面右侧为样式和窗口右侧标题等的布局

            panelHeaderUserInfo.Dock = DockStyle.Right;
            panelHeaderUserInfo.Width = 180;
            //  用户头像、昵称相关控件的初始化

            // 初始化头像的背景控件
            picUserIconBg.SizeMode = PictureBoxSizeMode.StretchImage;
            picUserIconBg.Size = new Size(26, 26);
            picUserIconBg.Location = new System.Drawing.Point(0, 0);
            picUserIconBg.Cursor = Cursors.Hand;
            picUserIconBg.BackColor = Color.Transparent;
            // The avatar picture, the name label and the small arrow all open the same user menu.
            picUserIconBg.Click += new EventHandler(UserInfo_Click);


            // 为了实现头像断开的效果，只有再加个空间了
            panelUserIcon.Size = new System.Drawing.Size(26, 26);
            panelUserIcon.Location = new System.Drawing.Point(350, 15);
            panelUserIcon.Controls.Add(picUserIconBg);

            lblUserName.Location = new System.Drawing.Point(380, 16);
            lblUserName.AutoSize = false;
            lblUserName.Cursor = System.Windows.Forms.Cursors.Hand;
            lblUserName.Name = "lblUserName";
            lblUserName.Text = "User";
            lblUserName.ForeColor = Color.White;
            lblUserName.Font = MyCache.font12;
            lblUserName.AutoEllipsis = true;
            lblUserName.TextAlign = ContentAlignment.MiddleLeft;
            lblUserName.Click += new EventHandler(UserInfo_Click);
            panelHeaderSearch.MouseDown += new MouseEventHandler(HeaderPanel_Move);
            panelHeaderUserInfo.MouseDown += new MouseEventHandler(HeaderPanel_Move);

            // 将头像，昵称加入到panelHeaderUserInfo 
            panelHeaderUserInfo.Controls.Add(panelUserIcon);
            panelHeaderUserInfo.Controls.Add(lblUserName);

            picUserNameOpreationMore.SizeMode = PictureBoxSizeMode.StretchImage;
            picUserNameOpreationMore.Size = new Size(8, 4);
            picUserNameOpreationMore.Name = "picUserNameOpreationMore";
            picUserNameOpreationMore.Image = Res.button.normal.moredown;
            picUserNameOpreationMore.Location = new System.Drawing.Point(1, 27);
            picUserNameOpreationMore.Click += new EventHandler(UserInfo_Click);
            picUserNameOpreationMore.Cursor = Cursors.Hand;

            // The chat button is hidden when Gethidechat() returns false. The shift then starts at
            // 30, so later buttons slide left into its slot.
            if (!MySetting.Gethidechat())
            {
                picChatBtn.Visible = false;
                localtion = 30;
            }
            //聊天按钮
            picChatBtn.SizeMode = PictureBoxSizeMode.StretchImage;
            picChatBtn.Size = new Size(20, 20);
            picChatBtn.Name = "picChatBtn";
            picChatBtn.Image = Res.button.topmenu.noMsg;
            // Each button's x is its fixed slot minus the shift so far. With chat hidden, quick
            // mode on and a user type other than 2 or 3, the shift reaches 30+35+35=100, so the
            // close button lands at 220-100=120.
            picChatBtn.Location = new System.Drawing.Point(35 - localtion, 18);
            picChatBtn.Click += new EventHandler(PicChatBtn_Click);
            picChatBtn.Cursor = Cursors.Hand;
            picChatBtn.MouseMove += new MouseEventHandler(PicChatBtn_MouseMove);
            picChatBtn.MouseLeave += new EventHandler(PicChatBtn_MouseLeave);


            // Quick mode hides the shop button and adds 35 px of shift.
            if (MySetting.GetQuick())
            {
                picShopBtn.Visible = false;
                localtion += 35;
            }

            //商城按钮
            picShopBtn.SizeMode = PictureBoxSizeMode.StretchImage;
            picShopBtn.Size = new Size(20, 20);
            picShopBtn.Name = "picShopBtn";
            picShopBtn.Image = Res.button.topmenu.shop;
            picShopBtn.Location = new System.Drawing.Point(70 - localtion, 18);
            picShopBtn.Click += new EventHandler(PicShopBtn_Click);
            picShopBtn.Cursor = Cursors.Hand;
            picShopBtn.MouseMove += new MouseEventHandler(PicShopBtn_MouseMove);
            picShopBtn.MouseLeave += new EventHandler(PicShopBtn_MouseLeave);

            //后台按钮
            if (DomainCache.UserInfo.userType != 2 && DomainCache.UserInfo.userType != 3)
            {
                picAdminLoginBtn.Visible = false;
                localtion += 35;
            }
            picAdminLoginBtn.SizeMode = PictureBoxSizeMode.StretchImage;
            picAdminLoginBtn.Size = new Size(20, 20);
            picAdminLoginBtn.Name = "picAdminLoginBtn";
            picAdminLoginBtn.Image = Res.button.topmenu.adminlogin;
            picAdminLoginBtn.Location = new System.Drawing.Point(105 - localtion, 19);
            picAdminLoginBtn.Click += new EventHandler(PicAdminLoginBtn_Click);
            picAdminLoginBtn.Cursor = Cursors.Hand;
            picAdminLoginBtn.MouseMove += new MouseEventHandler(PicAdminLoginBtn_MouseMove);
            picAdminLoginBtn.MouseLeave += new EventHandler(PicAdminLoginBtn_MouseLeave);

            //分割线
            lblSplit.AutoSize = false;
            lblSplit.Name = "lblSplit";
            lblSplit.Size = new Size(1, 25);
            lblSplit.Image = Res.button.topmenu.line; ;
            // The separator and the window buttons use the final shift, after all three hide
            // checks have run.
            lblSplit.Location = new System.Drawing.Point(145 - localtion, 16);

            // 最小化按钮
            picWindowMinimize.Size = new Size(16, 16);
            picWindowMinimize.Cursor = Cursors.Hand;
            picWindowMinimize.SizeMode = PictureBoxSizeMode.StretchImage;
            picWindowMinimize.Location = new System.Drawing.Point(160 - localtion, 18);
            picWindowMinimize.Name = "picWindowMinimize";
            picWindowMinimize.Image = Res.button.topmenu.minimize;
            picWindowMinimize.MouseMove += new MouseEventHandler(PicWindowMinimize_MouseMove);
            picWindowMinimize.MouseLeave += new EventHandler(PicWindowMinimize_MouseLeave);
            // Minimize, maximize and close share one handler, which tells them apart by the Name
            // set on each.
            picWindowMinimize.Click += new EventHandler(WindowsBtn_Click);

            //消息弹出

            toolTipInfo.ShowAlways = true;
            // 最大化按钮
            picWindowMaximization.Size = new Size(16, 16);
            picWindowMaximization.Cursor = Cursors.Hand;
            picWindowMaximization.SizeMode = PictureBoxSizeMode.StretchImage;
            picWindowMaximization.Location = new System.Drawing.Point(190 - localtion, 18);
            picWindowMaximization.Name = "picWindowMaximization";
            picWindowMaximization.Image = Res.button.topmenu.maximization;
            picWindowMaximization.MouseMove += new MouseEventHandler(PicWindowMaximization_MouseMove);
            picWindowMaximization.MouseLeave += new EventHandler(PicWindowMaximization_MouseLeave);
            picWindowMaximization.Click += new EventHandler(WindowsBtn_Click);
            // 关闭按钮
            picWindowClosed.Size = new Size(16, 16);
            picWindowClosed.Cursor = Cursors.Hand;
            picWindowClosed.SizeMode = PictureBoxSizeMode.StretchImage;
            picWindowClosed.Location = new System.Drawing.Point(220 - localtion, 18);
            picWindowClosed.Name = "picWindowClosed";
            picWindowClosed.Image = Res.button.topmenu.closed;
            picWindowClosed.MouseMove += new MouseEventHandler(PicWindowClosed_MouseMove);
            picWindowClosed.MouseLeave += new EventHandler(PicWindowClosed_MouseLeave);
            picWindowClosed.Click += new EventHandler(WindowsBtn_Click);

            // 用于存放窗口缩小化，最大化，关闭按钮
            panelHeaderWindowBtn.Dock = DockStyle.Right;
            // The panel shrinks by the same total shift, so hidden buttons leave no empty space.
            // With a shift of 100 it is 150 px wide.
            panelHeaderWindowBtn.Width = 250 - localtion;

            // The drop-down arrow sits at (1,27) inside the window-button panel, not beside the
            // name label.
            panelHeaderWindowBtn.Controls.Add(picUserNameOpreationMore);
            panelHeaderWindowBtn.Controls.Add(picChatBtn);
            panelHeaderWindowBtn.Controls.Add(picShopBtn);
            panelHeaderWindowBtn.Controls.Add(picAdminLoginBtn);
            panelHeaderWindowBtn.Controls.Add(lblSplit);
            panelHeaderWindowBtn.Controls.Add(picWindowMinimize);
            panelHeaderWindowBtn.Controls.Add(picWindowMaximization);
            panelHeaderWindowBtn.Controls.Add(picWindowClosed);

            // WinForms docks the last-added child first. So the window-button panel takes the far
            // right, the user-info panel docks to its left, and the search panel fills what is
            // left.
            panelHeaderRight.Controls.Add(panelHeaderSearch);
            panelHeaderRight.Controls.Add(panelHeaderUserInfo);
            panelHeaderRight.Controls.Add(panelHeaderWindowBtn);

            #endregion

            #endregion

            // The Fill panel is added before the Left-docked logo, so the logo claims its 220 px
            // first and the right panel takes the rest.
            this.Controls.Add(panelHeaderRight);
            this.Controls.Add(panelHeaderLogo);
            // Shows the current avatar at once, then subscribes so later changes from the settings
            // form or the file service repaint it.
            String userIconFile = _fileService.GetCurrentUserIcon(DomainCache.UserInfo, true);
            ShowUserIcon(userIconFile);
            //注册头像更新事件

            if (frmsettingp != null)
            {
                frmsettingp.UpdatedUserIconEvent += new PelrafenDelegate.UpdatedUserIconHandler(ShowUserIcon);
                frmsettingp.UpdatedUserInfoEvent += new PelrafenDelegate.UpdatedUserInfoHandler(UpdatedUserInfo);
            }
            _fileService.UpdatedUserIconEvent += new PelrafenDelegate.UpdatedUserIconHandler(ShowUserIcon);

            
        }

        void LblAddTab_Click(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Opens a fixed web address through the shell. Any failure to launch is swallowed.
        /// </summary>
        private void PicShopBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(@"https://app.filevendor.example/os/login.html");
            }
            catch (Exception)
            {
            }
        }

        private void PicShopBtn_MouseLeave(object sender, EventArgs e)
        {
            picShopBtn.Image = Res.button.topmenu.shop;
        }
        //商城提示
        private void PicShopBtn_MouseMove(object sender, MouseEventArgs e)
        {
            // The tooltip text is set only once, on the first hover, when none is set yet.
            if (string.IsNullOrEmpty(toolTipInfo.GetToolTip((Control)picShopBtn)))
            {
                toolTipInfo.SetToolTip((Control)picShopBtn, CultureHelper.GetValue("shopCenter"));
            }
            picShopBtn.Image = Res.button.topmenu.shop_h;
        }

        private void PicAdminLoginBtn_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(DomainCache.EnableHTTPS + String.Format("://{0}/os/login.html?from=admin", DomainCache.ServerName));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Moves the separator and the three window buttons left by the given amount, using slots a
        /// little tighter than the ones InitControl uses.
        /// </summary>
        private void SetLocaltion(int lessen)
        {
            #region 设置窗体微件位置
            lblSplit.Location = new System.Drawing.Point(132 - lessen, 16);
            picWindowMinimize.Location = new System.Drawing.Point(160 - lessen, 18);
            picWindowMaximization.Location = new System.Drawing.Point(185 - lessen, 18);
            picWindowClosed.Location = new System.Drawing.Point(215 - lessen, 18);
            #endregion
        }

        private void WindowsBtn_Click(object sender, EventArgs e)
        {
            // 得到发送事件的控件
            PictureBox pic = sender as PictureBox;
            // Dispatches on the control's Name, so those names must match the ones assigned in
            // InitControl.
            switch (pic.Name)
            {
                case "picWindowMinimize":
                    this.FindForm().WindowState = FormWindowState.Minimized;
                    break;
                case "picWindowMaximization":
                    // Before maximizing, the form's maximum size is capped to the primary screen's
                    // working area. Any state other than Normal is restored to Normal.
                    if (this.FindForm().WindowState == FormWindowState.Normal)
                    {
                        this.FindForm().MaximumSize = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                        this.FindForm().WindowState = FormWindowState.Maximized;
                    }
                    else
                    {
                        this.FindForm().WindowState = FormWindowState.Normal;
                    }
                    break;
                case "picWindowClosed":
                    this.FindForm().Close();
                    break;
            }
        }



        private void PicWindowClosed_MouseLeave(object sender, EventArgs e)
        {
            picWindowClosed.Image = Res.button.topmenu.closed;
        }

        private void PicWindowClosed_MouseMove(object sender, MouseEventArgs e)
        {
            picWindowClosed.Image = Res.button.topmenu.closed_h;
        }

        private void PicWindowMaximization_MouseLeave(object sender, EventArgs e)
        {
            picWindowMaximization.Image = Res.button.topmenu.maximization;
        }

        private void PicWindowMaximization_MouseMove(object sender, MouseEventArgs e)
        {
            picWindowMaximization.Image = Res.button.topmenu.maximization_h;
        }

        private void PicWindowMinimize_MouseLeave(object sender, EventArgs e)
        {
            picWindowMinimize.Image = Res.button.topmenu.minimize;
        }

        private void PicWindowMinimize_MouseMove(object sender, MouseEventArgs e)
        {
            picWindowMinimize.Image = Res.button.topmenu.minimize_h;
        }

        private void PicChatBtn_MouseLeave(object sender, EventArgs e)
        {
            // Restores the non-hover icon that matches the current message flag.
            if (_isHaveMsg == false)
                picChatBtn.Image = Res.button.topmenu.noMsg;
            else
                picChatBtn.Image = Res.button.topmenu.haveMsg;
        }
        //聊天提示
        private void PicChatBtn_MouseMove(object sender, MouseEventArgs e)
        {
            // Shows the hover icon variant that matches the message flag, and adds the localized
            // tooltip on first hover.
            if (string.IsNullOrEmpty(toolTipInfo.GetToolTip((Control)picChatBtn)))
            {
                toolTipInfo.SetToolTip((Control)picChatBtn, CultureHelper.GetValue("BtnMsgCenter"));
            }
            if (_isHaveMsg == false)
                picChatBtn.Image = Res.button.topmenu.noMsg_h;
            else
                picChatBtn.Image = Res.button.topmenu.haveMsg_h;
        }

        private void PicAdminLoginBtn_MouseLeave(object sender, EventArgs e)
        {
            picAdminLoginBtn.Image = Res.button.topmenu.adminlogin;
        }

        //后台提示
        private void PicAdminLoginBtn_MouseMove(object sender, MouseEventArgs e)
        {
            if (string.IsNullOrEmpty(toolTipInfo.GetToolTip((Control)picAdminLoginBtn)))
            {
                toolTipInfo.SetToolTip((Control)picAdminLoginBtn, CultureHelper.GetValue("BackManagement"));
            }
            picAdminLoginBtn.Image = Res.button.topmenu.adminlogin_h;
        }

        private void UserInfo_Click(object sender, EventArgs e)
        {
            // Opens the menu just below the header, 140 px left of the window-button panel. For a
            // form at x=100 with an 1020 px header and a 250 px button panel, x is
            // 100+1020-250-140=730.
            int xPoint = this.FindForm().Location.X + this.Width - panelHeaderWindowBtn.Width - 140;
            int yPoint = this.Height + this.FindForm().Location.Y;
            // 点击用户头像/用户名，则显示菜单，可进行退出/锁定/打开日志文件夹等操作


            if (frmUserMenu == null)
            {
                frmUserMenu = new FrmUserMenu(xPoint, yPoint);
                frmUserMenu.Click += new EventHandler(FrmUserMenu_Click);
                frmUserMenu.Show();
            }
            else
            {
                frmUserMenu.Close();
                frmUserMenu = null;
                frmUserMenu = new FrmUserMenu(xPoint, yPoint);
                frmUserMenu.Click += new EventHandler(FrmUserMenu_Click);
                frmUserMenu.Show();

            }
        }

        private void FrmUserMenu_Click(object sender, EventArgs e)
        {
            // Copies the menu's chosen item, then raises this control's Click so the host sees the
            // selection.
            _currentSelBtnName = frmUserMenu.CurrentSelBtnName;
            base.OnClick(e);
        }

        /// <summary>
        /// Only Resize is wired here; all other handlers are attached in InitControl.
        /// </summary>
        private void RegisterEvent()
        {
            // 当头部大小改变的时候
            this.Resize += new EventHandler(Control_Resize);
        }

        /// <summary>
        /// 当设置控件的属性改变的时候
        /// </summary>
        private void Control_Resize(object sender, EventArgs e)
        {
            ResizedSetStyle();
        }

        /// <summary>
        /// 用于当宽度改变或者用户名长度改变的时候，重新调配每个控件的位置
        /// </summary>
        private void ResizedSetStyle()
        {
            // Right-aligns the avatar and name inside the user-info panel. For a 180 px panel and
            // a 108 px label, the avatar goes to x=180-108-26=46 and the label to 46+26+5=77.
            panelUserIcon.Location = new System.Drawing.Point(panelHeaderUserInfo.Width - lblUserName.Width - panelUserIcon.Width, 15);
            lblUserName.Location = new System.Drawing.Point(panelUserIcon.Location.X + panelUserIcon.Width + 5, 18);
        }

        private void PicChatBtn_Click(object sender, EventArgs e)
        {
            // Same pattern as the user menu: record the chat button's Name, then raise Click for
            // the host.
            _currentSelBtnName = picChatBtn.Name;
            base.OnClick(e);
        }

        /// <summary>
        /// Write-only entry point, through IUserView, for showing a display name.
        /// </summary>
        public string ShowUserName
        {
            set
            {
                UpdatedUserName(value);
            }
        }

        private void UpdatedUserName(string name)
        {
            // Sizes the label to the measured text plus 8 px, capped at 150 px. AutoEllipsis then
            // shortens longer names. Text measuring 100 px gives a 108 px label.
            System.Drawing.SizeF f = lblUserName.CreateGraphics().MeasureString(name, MyCache.font12);

            if (Convert.ToInt32(f.Width + 8) <= 150)
                lblUserName.Size = new Size(Convert.ToInt32(f.Width + 8), 20);
            else//名字中存在英文
                lblUserName.Size = new Size(150, 20);
            lblUserName.Text = name;
            // Re-runs the right alignment, because the label width just changed.
            lblUserName.SendToBack();
            ResizedSetStyle();
        }

        private void ShowUserIcon(String userIconFile)
        {
            // Icon updates can come from event sources on other threads. BeginInvoke queues the
            // repaint on the UI thread without waiting.
            if (InvokeRequired)//传送消息的方法放到工作线程中会报错，必须放在窗体线程中
            {
                BeginInvoke(new MethodInvoker(() => { UpdatedUserIcon(userIconFile); }));
            }
            else
            {
                UpdatedUserIcon(userIconFile);
            }
        }

        /// <summary>
        /// Uses realName when it is set, otherwise userName. Like the icon update, it is marshalled
        /// to the UI thread.
        /// </summary>
        private void UpdatedUserInfo(UserNewDTO user)
        {
            if (InvokeRequired)//传送消息的方法放到工作线程中会报错，必须放在窗体线程中
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    UpdatedUserName(!string.IsNullOrEmpty(user.realName) ? user.realName : user.userName);
                }));
            }
            else
            {
                UpdatedUserName(!string.IsNullOrEmpty(user.realName) ? user.realName : user.userName);
            }
        }

        private void UpdatedUserIcon(String userIconFile)
        {
            try
            {
                // Builds a bordered avatar one pixel smaller than the 26 px holder. If CreateImg
                // throws, the exception is swallowed and the previous image stays.
                Color borderColor = System.Drawing.Color.FromArgb(218, 237, 253);
                panelUserIcon.BackgroundImage = ImgHelper.CreateImg(true, userIconFile, borderColor, picUserIconBg.Width - 1, picUserIconBg.Height - 1);

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Refetches the FrmSettingP instance, loads the cached user into it and brings it to the
        /// front. Errors are swallowed.
        /// </summary>
        public void ShowSettingP()
        {
            try
            {
                frmsettingp = FrmSettingP.CIFrmSettingP();
                frmsettingp.SetUserInfo(DomainCache.UserInfo);
                frmsettingp.StartPosition = FormStartPosition.CenterScreen;
                frmsettingp.Show();
                frmsettingp.Activate();
                frmsettingp.BringToFront();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// LoadData is called only after the form is shown and activated.
        /// </summary>
        public void ShowSettingS()
        {
            try
            {
                frmsetting = FrmSettingS.CIFrmSettingS();
                frmsetting.StartPosition = FormStartPosition.CenterScreen;
                frmsetting.Show();
                frmsetting.Activate();
                frmsetting.BringToFront();
                frmsetting.LoadData();
            }
            catch (Exception)
            {

            }
        }

        public void ShowChatContent()
        {
            // Each unread message opens or focuses a conversation. When nothing is unread, the
            // main chat list opens instead.
            List<MsgContentDTO> msgList = MyCache.GetUserMsgRecord().GetUnReadUserMsg(DomainCache.UserInfo.userId);//检测未读消息列表
            if (msgList.Count > 0)
            {
                foreach (MsgContentDTO dto in msgList)
                {
                    long userID = Convert.ToInt64(dto.senderId);
                    string name = dto.senderName;
                    // A groupId of 0 or less marks a one-to-one message. Its title prefers the
                    // contact's realName when the contact is known, else senderName. Group
                    // messages key on groupId and use the group name.
                    if (dto.groupId <= 0)
                    {
                        UserNewDTO user = MyCache.GetUserContactRecord().GetUserById(userID);
                        if (user != null)
                        {
                            name = user.realName;
                        }
                    }
                    else
                    {
                        userID = dto.groupId;
                        name = dto.GroupName;
                    }
                    // The conversation form is fetched again on each pass, and its userList is
                    // searched for a tab with this id.
                    frmChatContent = ChatContent.CICharContent();

                    bool isSame = false;
                    foreach (TempUserClass user in frmChatContent.userList)
                    {
                        if (user.UserId == userID)
                        {
                            isSame = true;
                            break;
                        }
                    }
                    // A missing conversation gets a new view, flagged as a group when groupId is
                    // above 0. An existing one brings up the main chat list instead.
                    if (!isSame)
                    {
                        frmChatContent.AddChatContentViewByUserId(userID, name, dto.groupId > 0);

                    }
                    else
                    {
                        ShowChat();

                    }
                    // A minimized form is restored before Show, so Activate actually brings it up.
                    if (frmChatContent.WindowState == FormWindowState.Minimized)
                    {
                        frmChatContent.WindowState = FormWindowState.Normal;
                    }
                    frmChatContent.Show();
                    frmChatContent.Activate();
                    frmChatContent.BringToFront();
                    // GetUserMsgUnReadEx is called with the sender id only for one-to-one
                    // messages.
                    if (dto.groupId <= 0)
                    {
                        MyCache.GetUserMsgRecord().GetUserMsgUnReadEx(dto.senderId);

                    }
                }
            }
            else
            {
                ShowChat();
            }

        }

        public void ShowChat()
        {
            // Places the chat list 300 px from the right edge of the primary working area and 100
            // px from the top, restoring it first if it is minimized.
            frmChatMain = ChatMain.CIChatMain(this.ParentForm);
            frmChatMain.StartPosition = FormStartPosition.Manual;
            int widthPoint = Screen.PrimaryScreen.WorkingArea.Width - 300;
            int heightPoint = 100;
            frmChatMain.Location = new Point(widthPoint, heightPoint);
            if (frmChatMain.WindowState == FormWindowState.Minimized)
            {
                frmChatMain.WindowState = FormWindowState.Normal;
            }
            frmChatMain.Show();
            frmChatMain.Activate();
            frmChatMain.BringToFront();
        }

        /// <summary>
        /// 拖动对应的头部的panel实现鼠标移动
        /// </summary>
        public void HeaderPanel_Move(object sender, MouseEventArgs e)
        {
            // Exceptions are swallowed, so a failure to cast the sender or find the form does
            // nothing.
            PelrafenPanel panel = null;
            try
            {
                panel = sender as PelrafenPanel;
                // A single press releases mouse capture and sends the form a system-command
                // message with HTCAPTION, so Windows drags the window as if its caption were
                // grabbed.
                if (e.Clicks == 1)//注：如果为双击的话，clicks也是等于1，这里加了一个判断
                {
                    Win32.ReleaseCapture();
                    //点击头部空白处拖动窗体移动
                    Win32.SendMessage(this.FindForm().Handle, 0x0112, 0xF010 | HTCAPTION, 0);
                }
                else if (e.Clicks > 1)//双击全屏、还原
                {
                    if (panel.FindForm().WindowState == FormWindowState.Normal)
                    {
                        panel.FindForm().MaximumSize = new System.Drawing.Size(Screen.PrimaryScreen.WorkingArea.Width, Screen.PrimaryScreen.WorkingArea.Height);
                        panel.FindForm().WindowState = FormWindowState.Maximized;
                    }
                    else
                        panel.FindForm().WindowState = FormWindowState.Normal;
                }
            }
            catch
            {
                ;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {

            // Only the designer container is disposed here; the child controls go through
            // base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // HomeHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "HomeHeader";
            this.Size = new System.Drawing.Size(1020, 146);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
