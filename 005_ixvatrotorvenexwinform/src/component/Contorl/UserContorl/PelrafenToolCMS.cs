/*
 * Owns a tray icon with a four-item context menu and turns each left click on the icon and each
 * menu choice into this control's Click event. Before raising Click, it stores the name of the
 * source in CurrentSelBtnName: "nfiPelrafen" for the icon, or the menu item's Name. A listener
 * therefore reads that property inside its Click handler to learn what was chosen. InitCMSControl
 * creates the icon and menu in their own component container, and ShowTipe and HideNfiPelrafen act
 * on the icon afterwards.
 */
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class PelrafenToolCMS : UserControl
    {
        /// <summary>
        /// 气泡提示管理器
        /// </summary>
        private NotifyIcon nfiPelrafen;
        
        /// <summary>
        /// 气泡提示菜单控件
        /// </summary>
        private ContextMenuStrip cmsMain;

        /// <summary>
        /// 系统退出菜单项
        /// </summary>
        private ToolStripMenuItem toolSysLogout;

        /// <summary>
        /// 系统设置菜单项
        /// </summary>
        private ToolStripMenuItem toolSysSetting;

        /// <summary>
        /// Oatos聊天菜单项
        /// </summary>
        private ToolStripMenuItem toolPelrafenChat;

        /// <summary>
        /// 个人设置菜单项
        /// </summary>
        private ToolStripMenuItem toolPSettings;

        /// <summary>
        /// 设计器使用的组件容器
        /// </summary>
        private IContainer components;

        /// <summary>
        /// 气泡图标
        /// </summary>
        public System.Drawing.Icon NfiPelrafenIcon
        {
            get { return this.nfiPelrafen.Icon; }
            set { this.nfiPelrafen.Icon = value; }
        }

        /// <summary>
        /// 当前选中按钮的名称
        /// </summary>
        public string CurrentSelBtnName
        {
            get { return _currentSelBtnName; }
            set { _currentSelBtnName = value; }
        }

        /// <summary>
        /// 当前选中按钮的名称
        /// </summary>
        private string _currentSelBtnName = String.Empty;

        /// <summary>
        /// 初始化工具菜单
        /// </summary>
        public PelrafenToolCMS()
        {
            // InitializeComponent creates a container, and InitCMSControl then assigns a new one.
            // The icon and menu belong to that second container, which is the one Dispose
            // releases.
            InitializeComponent();

            InitCMSControl();
        }

        /// <summary>
        /// 初始化菜单区控件
        /// </summary>
        private void InitCMSControl()
        {
            this.components = new System.ComponentModel.Container();

            // Creating the icon and menu with the container ties their disposal to this control's
            // Dispose.
            this.nfiPelrafen = new System.Windows.Forms.NotifyIcon(this.components);

            this.cmsMain = new System.Windows.Forms.ContextMenuStrip(this.components);

            this.toolPelrafenChat = new System.Windows.Forms.ToolStripMenuItem();

            this.toolPSettings = new System.Windows.Forms.ToolStripMenuItem();

            this.toolSysSetting = new System.Windows.Forms.ToolStripMenuItem();

            this.toolSysLogout = new System.Windows.Forms.ToolStripMenuItem();

            this.nfiPelrafen.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;

            this.nfiPelrafen.BalloonTipTitle = ixvatro.component.CultureHelper.GetValue("InfoEntClientName");

            this.nfiPelrafen.ContextMenuStrip = this.cmsMain;

            this.nfiPelrafen.Tag = "0";

            this.nfiPelrafen.Text = ixvatro.component.CultureHelper.GetValue("InfoEntClientName");

            // The icon is visible in the tray from construction onward. Its image is loaded a few
            // lines below from MyCache.sysIconPath, and the Icon constructor throws if that file
            // cannot be read.
            this.nfiPelrafen.Visible = true;

            this.nfiPelrafen.MouseClick += new System.Windows.Forms.MouseEventHandler(this.NfiPelrafen_MouseClick);

            this.nfiPelrafen.Icon = new System.Drawing.Icon(MyCache.sysIconPath);

            // The menu is sized 136 by 165, while each item is fixed at 150 by 25 with AutoSize
            // off.
            this.cmsMain.ImageScalingSize = new System.Drawing.Size(20, 20);

            // The menu order is chat, personal settings, system settings, logout. Each item's Name
            // is the value Tool_Click reports, so renaming an item changes what listeners see.
            this.cmsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolPelrafenChat,
            this.toolPSettings,
            this.toolSysSetting,
            this.toolSysLogout});

            this.cmsMain.Name = "cmsMain";

            this.cmsMain.Size = new System.Drawing.Size(136, 165);

            //联系人菜单项
            this.toolPelrafenChat.Name = "toolPelrafenChat";

            this.toolPelrafenChat.AutoSize = false;

            this.toolPelrafenChat.Size = new System.Drawing.Size(150, 25);

            // All four items share Tool_Click, which reports the item's Name.
            this.toolPelrafenChat.Click += new System.EventHandler(this.Tool_Click);

            this.toolPelrafenChat.Text = ixvatro.component.CultureHelper.GetValue("BtnMsgCenter"); 
            
            this.toolPelrafenChat.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            //个人设置菜单项
            this.toolPSettings.Name = "toolPSettings";

            this.toolPSettings.AutoSize = false;

            this.toolPSettings.Size = new System.Drawing.Size(150, 25);

            this.toolPSettings.Click += new System.EventHandler(this.Tool_Click);

            this.toolPSettings.Text = ixvatro.component.CultureHelper.GetValue("PersonalSetting");

            this.toolPSettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.toolSysSetting.Name = "toolSysSetting";

            this.toolSysSetting.AutoSize = false;

            this.toolSysSetting.Size = new System.Drawing.Size(150, 25);

            this.toolSysSetting.Text = ixvatro.component.CultureHelper.GetValue("SysSetting");

            this.toolSysSetting.Click += new System.EventHandler(this.Tool_Click);

            this.toolSysSetting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            this.toolSysLogout.Name = "toolSysLogout";

            this.toolSysLogout.AutoSize = false;

            this.toolSysLogout.Size = new System.Drawing.Size(150, 25);

            this.toolSysLogout.Text = ixvatro.component.CultureHelper.GetValue("ExitSystem");

            this.toolSysLogout.Click += new System.EventHandler(this.Tool_Click);

            this.toolSysLogout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        }

        /// <summary>
        /// 显示气泡提示
        /// </summary>
        /// <param name="message">提示信息</param>
        public void ShowTipe(string message)
        {
            // Shows the balloon with a localized title. The 100 is a timeout in milliseconds, to
            // which Windows applies its own limits.
            this.nfiPelrafen.ShowBalloonTip(100, ixvatro.component.CultureHelper.GetValue("Information"), message, ToolTipIcon.Info);
        }

        /// <summary>
        /// 隐藏气泡提示
        /// </summary>
        public void HideNfiPelrafen()
        {
            // Hides the tray icon without disposing it; the context menu opens from the icon, so
            // it becomes unreachable too.
            this.nfiPelrafen.Visible = false;
        }

        /// <summary>
        /// 气泡提示单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NfiPelrafen_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button reports; a right click is left to the context menu attached to
            // the icon.
            if (e.Button == MouseButtons.Left)
            {
                this._currentSelBtnName = "nfiPelrafen";

                // Raises this control's Click event. CurrentSelBtnName, set just before, is the
                // only way listeners can tell the tray icon ("nfiPelrafen") from a menu item.
                base.OnClick(e);
            }
        }

        /// <summary>
        /// 菜单项单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tool_Click(object sender, EventArgs e)
        {
            // Only the four menu items use this handler, so the cast always yields one of them.
            ToolStripMenuItem toolStripMenuItem = sender as ToolStripMenuItem;

            this._currentSelBtnName = toolStripMenuItem.Name;

            base.OnClick(e);
        }

        /// <summary>
        /// 清空使用过的资源
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，则为 true，否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposing the container releases the tray icon and menu that were created with it.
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
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }

        #endregion
    }
}
