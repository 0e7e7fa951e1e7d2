namespace ixvatro.torvenex.winform.usercontorl
{
    partial class ChatUserList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition2 = new Telerik.WinControls.UI.TableViewDefinition();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition3 = new Telerik.WinControls.UI.TableViewDefinition();
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition4 = new Telerik.WinControls.UI.TableViewDefinition();
            this.radGridView1 = new Telerik.WinControls.UI.RadGridView();
            this.contextMenuUserResh = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolReSh = new System.Windows.Forms.ToolStripMenuItem();
            this.radGridView2 = new Telerik.WinControls.UI.RadGridView();
            this.radGridView3 = new Telerik.WinControls.UI.RadGridView();
            this.radGridView4 = new Telerik.WinControls.UI.RadGridView();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.ToolStripSendMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripOutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripCreateGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolUpdategroupName = new System.Windows.Forms.ToolStripMenuItem();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.radWaitingLoaduser = new Telerik.WinControls.UI.RadWaitingBar();
            this.dotsSpinnerWaitingBarIndicatorElement1 = new Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement();
            this.toolStripResh = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1.MasterTemplate)).BeginInit();
            this.contextMenuUserResh.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView2.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView3.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView4.MasterTemplate)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingLoaduser)).BeginInit();
            this.SuspendLayout();
            // 
            // radGridView1
            // 
            this.radGridView1.ContextMenuStrip = this.contextMenuUserResh;
            this.radGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridView1.Location = new System.Drawing.Point(0, 0);
            this.radGridView1.Margin = new System.Windows.Forms.Padding(0);
            this.radGridView1.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.radGridView1.Name = "radGridView1";
            this.radGridView1.ShowNoDataText = false;
            this.radGridView1.Size = new System.Drawing.Size(292, 767);
            this.radGridView1.TabIndex = 0;
            this.radGridView1.Text = "radGridView1";
            this.radGridView1.ThemeName = "Office2013Light";
            // 
            // contextMenuUserResh
            // 
            this.contextMenuUserResh.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolReSh});
            this.contextMenuUserResh.Name = "contextMenuUserResh";
            this.contextMenuUserResh.Size = new System.Drawing.Size(101, 26);
            // 
            // toolReSh
            // 
            this.toolReSh.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.toolReSh.Name = "toolReSh";
            this.toolReSh.Size = new System.Drawing.Size(100, 22);
            this.toolReSh.Text = "刷新";
            this.toolReSh.Click += new System.EventHandler(this.toolReSh_Click);
            // 
            // radGridView2
            // 
            this.radGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridView2.Location = new System.Drawing.Point(0, 0);
            this.radGridView2.Margin = new System.Windows.Forms.Padding(0);
            this.radGridView2.MasterTemplate.ViewDefinition = tableViewDefinition2;
            this.radGridView2.Name = "radGridView2";
            this.radGridView2.ShowNoDataText = false;
            this.radGridView2.Size = new System.Drawing.Size(292, 767);
            this.radGridView2.TabIndex = 1;
            this.radGridView2.Text = "radGridView2";
            this.radGridView2.ThemeName = "Office2013Light";
            // 
            // radGridView3
            // 
            this.radGridView3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridView3.Location = new System.Drawing.Point(0, 0);
            this.radGridView3.Margin = new System.Windows.Forms.Padding(0);
            this.radGridView3.MasterTemplate.ViewDefinition = tableViewDefinition3;
            this.radGridView3.Name = "radGridView3";
            this.radGridView3.ShowNoDataText = false;
            this.radGridView3.Size = new System.Drawing.Size(292, 767);
            this.radGridView3.TabIndex = 1;
            this.radGridView3.Text = "radGridView3";
            this.radGridView3.ThemeName = "Office2013Light";
            // 
            // radGridView4
            // 
            this.radGridView4.ContextMenuStrip = this.contextMenuStrip1;
            this.radGridView4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radGridView4.Location = new System.Drawing.Point(0, 0);
            this.radGridView4.MasterTemplate.ViewDefinition = tableViewDefinition4;
            this.radGridView4.Name = "radGridView4";
            this.radGridView4.ShowNoDataText = false;
            this.radGridView4.Size = new System.Drawing.Size(292, 767);
            this.radGridView4.TabIndex = 2;
            this.radGridView4.Text = "radGridView4";
            this.radGridView4.ThemeName = "Office2013Light";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripResh,
            this.ToolStripSendMenuItem,
            this.ToolStripOutMenuItem,
            this.ToolStripCreateGroupMenuItem,
            this.toolUpdategroupName});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(153, 136);
            // 
            // ToolStripSendMenuItem
            // 
            this.ToolStripSendMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ToolStripSendMenuItem.Name = "ToolStripSendMenuItem";
            this.ToolStripSendMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ToolStripSendMenuItem.Text = "发送组消息";
            this.ToolStripSendMenuItem.Click += new System.EventHandler(this.ToolStripSendMenuItem_Click);
            // 
            // ToolStripOutMenuItem
            // 
            this.ToolStripOutMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ToolStripOutMenuItem.Name = "ToolStripOutMenuItem";
            this.ToolStripOutMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ToolStripOutMenuItem.Text = "退出讨论组";
            this.ToolStripOutMenuItem.Click += new System.EventHandler(this.ToolStripOutMenuItem_Click);
            // 
            // ToolStripCreateGroupMenuItem
            // 
            this.ToolStripCreateGroupMenuItem.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.ToolStripCreateGroupMenuItem.Name = "ToolStripCreateGroupMenuItem";
            this.ToolStripCreateGroupMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ToolStripCreateGroupMenuItem.Text = "创建新讨论组";
            this.ToolStripCreateGroupMenuItem.Click += new System.EventHandler(this.ToolStripCreateGroupMenuItem_Click);
            // 
            // toolUpdategroupName
            // 
            this.toolUpdategroupName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.toolUpdategroupName.Name = "toolUpdategroupName";
            this.toolUpdategroupName.Size = new System.Drawing.Size(152, 22);
            this.toolUpdategroupName.Text = "修改讨论组";
            this.toolUpdategroupName.Click += new System.EventHandler(this.toolUpdategroupName_Click);
            // 
            // radWaitingLoaduser
            // 
            this.radWaitingLoaduser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radWaitingLoaduser.Location = new System.Drawing.Point(0, 0);
            this.radWaitingLoaduser.Name = "radWaitingLoaduser";
            this.radWaitingLoaduser.Size = new System.Drawing.Size(292, 767);
            this.radWaitingLoaduser.TabIndex = 1;
            this.radWaitingLoaduser.Text = "radWaitingBar1";
            this.radWaitingLoaduser.WaitingIndicators.Add(this.dotsSpinnerWaitingBarIndicatorElement1);
            this.radWaitingLoaduser.WaitingSpeed = 100;
            this.radWaitingLoaduser.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.DotsSpinner;
            // 
            // dotsSpinnerWaitingBarIndicatorElement1
            // 
            this.dotsSpinnerWaitingBarIndicatorElement1.Name = "dotsSpinnerWaitingBarIndicatorElement1";
            // 
            // toolStripResh
            // 
            this.toolStripResh.Name = "toolStripResh";
            this.toolStripResh.Size = new System.Drawing.Size(152, 22);
            this.toolStripResh.Text = "刷新";
            this.toolStripResh.Click += new System.EventHandler(this.toolStripResh_Click);
            // 
            // ChatUserList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.radWaitingLoaduser);
            this.Controls.Add(this.radGridView1);
            this.Controls.Add(this.radGridView4);
            this.Controls.Add(this.radGridView2);
            this.Controls.Add(this.radGridView3);
            this.Name = "ChatUserList";
            this.Size = new System.Drawing.Size(292, 767);
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView1)).EndInit();
            this.contextMenuUserResh.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radGridView2.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView3.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView4.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radGridView4)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingLoaduser)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private Telerik.WinControls.UI.RadGridView radGridView1;
        private Telerik.WinControls.UI.RadGridView radGridView2;
        private Telerik.WinControls.UI.RadGridView radGridView3;
        private Telerik.WinControls.UI.RadGridView radGridView4;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem ToolStripSendMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripOutMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ToolStripCreateGroupMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolUpdategroupName;
        private System.Windows.Forms.ContextMenuStrip contextMenuUserResh;
        private System.Windows.Forms.ToolStripMenuItem toolReSh;
        private Telerik.WinControls.UI.RadWaitingBar radWaitingLoaduser;
        private Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement dotsSpinnerWaitingBarIndicatorElement1;
        private System.Windows.Forms.ToolStripMenuItem toolStripResh;
    }
}
