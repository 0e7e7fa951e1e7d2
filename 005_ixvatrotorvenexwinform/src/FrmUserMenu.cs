/*
 * Shows a borderless popup user menu at a given screen point, whose visible rows depend on the
 * cached user's role, boss-mode state and settings. Choosing a settings, logout or mode entry
 * records a key string in CurrentSelBtnName, raises the form's own Click event so a subscriber can
 * read that key, then closes the form; the about, update and contact entries act directly without
 * closing. Hovering the boss entry while boss mode is active reveals a side panel with two more
 * mode choices. Losing focus hides the menu, or closes it after a short delay when the search box
 * holds text.
 */
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.winform.Frm;
using ixvatro.torvenex.winform.component;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform
{
	public class FrmUserMenu : Form
	{
		private FileService fileService = new FileService();

		/// <summary>
		/// Screen coordinates stored by the constructor and applied as Location in the Load
		/// handler.
		/// </summary>
		private int locationX;

		private int locationY;

		/// <summary>
		/// Holds the key set by the last chosen entry: "btnSettingP", "btnSettingS", "btnLogout",
		/// "btnBossModel", "btnUnBossModel" or "btnUnbundBoss", so two keys differ from their
		/// buttons' names; it stays empty if the form closes another way.
		/// </summary>
		public string CurrentSelBtnName
		{
			get
			{
				return this._currentSelBtnName;
			}
			set
			{
				this._currentSelBtnName = value;
			}
		}

		private string _currentSelBtnName = string.Empty;

		/// <summary>
		/// Copy of the search box text taken each time the form loses focus.
		/// </summary>
		public string currSearchKey = string.Empty;

		/// <summary>
		/// One-shot delay: started on deactivation with search text, it closes the form 200 ms
		/// later.
		/// </summary>
		private Timer hideTime = new Timer();

		private IContainer components;

		private Panel panel1;

		private PelrafenOpreationButton btnContact;

		private PelrafenOpreationButton btnSettingS;

		private PelrafenOpreationButton btnSettingP;

		private TextBox textSearche;

		private PelrafenOpreationButton btnLogout;

		private PelrafenOpreationButton btnOboutMe;

		private PelrafenOpreationButton btnBossModel;

		private Panel panel2;

		private PelrafenOpreationButton btnRelieveBoss;

		private PelrafenOpreationButton btnOrdinaryModel;

		private PelrafenOpreationButton btnSystemUpdate;

		public FrmUserMenu(int locaX, int locaY)
		{
			this.InitializeComponent();
			// Runs after InitializeComponent because it overwrites the designer's fixed captions
			// on buttons that must already exist.
			this.LoadControlsText();
			// Makes the form's own background colour transparent, so only the panels are drawn and
			// the area beside panel1 stays see-through while panel2 is hidden.
			base.TransparencyKey = this.BackColor;
			base.Activated += new EventHandler(this.FrmUserMenu_Activated);
			base.Deactivate += new EventHandler(this.FrmUserMenu_Deactivate);
			this.locationX = locaX;
			this.locationY = locaY;
			this.Init();
		}

		private void LoadControlsText()
		{
			this.btnRelieveBoss.Text = CultureHelper.GetValue("RelieveBoss");//解除老板
			this.btnOrdinaryModel.Text = CultureHelper.GetValue("OrdinaryModel");//普通模式
			this.btnLogout.Text = CultureHelper.GetValue("Logout");//退出登录
			this.btnSystemUpdate.Text = CultureHelper.GetValue("SoftwareUpdate");//软件更新
			this.btnOboutMe.Text = CultureHelper.GetValue("AboutUs");//关于我们
			this.btnContact.Text = CultureHelper.GetValue("Contact");//联系客服
			this.btnBossModel.Text = CultureHelper.GetValue("BossModel");//老板模式
			this.btnSettingS.Text = CultureHelper.GetValue("SysSetting");//系统设置
			this.btnSettingP.Text = CultureHelper.GetValue("PersonalSetting");//个人设置
		}

		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams @params = base.CreateParams;
				// Adds an extended window style bit to the creation parameters before the window
				// handle is created.
				@params.ExStyle |= 524288;
				return @params;
			}
		}

		private void FrmUserMenu_Deactivate(object sender, EventArgs e)
		{
			currSearchKey = this.textSearche.Text;
			// A non-empty search defers to the timer, which closes the form, whereas an empty one
			// only hides it so it can be shown again.
			if (!string.IsNullOrEmpty(this.textSearche.Text))
            {
                this.hideTime.Start();
                return;
            }
			this.Hide();
		}

		private void FrmUserMenu_Activated(object sender, EventArgs e)
		{
		}

		private void Init()
		{
			this.hideTime.Tick += new EventHandler(this.hideTimeEvent);
			this.hideTime.Interval = 200;
		}

		public void hideTimeEvent(object hideTimeObject, EventArgs hideTimeEventArgs)
		{
			// Stopping first keeps the timer from firing a second time.
			this.hideTime.Stop();
			base.Close();
		}

		private void FrmSearchkey_Load(object sender, EventArgs e)
		{
			Point location = new Point(this.locationX, this.locationY);
			base.Location = location;
			this.panel1.BackColor = MyCache.SystemThemeColor;
			this.panel2.BackColor = MyCache.SystemThemeColor;
			// Rows are 30 px and hidden docked buttons take no space, so the height crops panel1
			// to the visible rows: a boss sees six rows (180), others five (150), and the update
			// entry adds one, e.g. 180 + 30 = 210, the full panel.
			if (DomainCache.UserInfo.boss)
			{
				this.btnBossModel.Visible = true;
				this.Height = 180;
				if (DomainCache.ActivationBossModel)
				{
					// In active boss mode the entry no longer selects boss mode; its Click handler
					// is removed and hovering instead opens panel2 with the ordinary-mode and
					// release entries.
					this.btnBossModel.Text = CultureHelper.GetValue("ChangedMode");
					this.btnBossModel.Click -= new EventHandler(this.btnBossModel_Click);
					this.btnBossModel.MouseMove += new MouseEventHandler(this.BtnBossModel_MouseMove);
				}

            }
			else
			{
				this.Height = 150;
			}
			if (MySetting.GetServiceUpdate() && DomainCache.UserInfo.userType == 2)
			{
				this.btnSystemUpdate.Visible = true;
				this.Height += 30;
			}
			if (MySetting.GetQuick())
			{
				Color borderColor = Color.FromArgb(94, 203, 133);
				this.btnSettingP.FlatAppearance.BorderColor = borderColor;
				this.btnSettingS.FlatAppearance.BorderColor = borderColor;
				this.btnContact.FlatAppearance.BorderColor = borderColor;
				this.btnOboutMe.FlatAppearance.BorderColor = borderColor;
				this.btnLogout.FlatAppearance.MouseDownBackColor = Color.FromArgb(238, 20, 50);
				this.btnLogout.FlatAppearance.MouseOverBackColor = Color.FromArgb(238, 20, 50);
				this.btnLogout.FlatAppearance.BorderColor = Color.FromArgb(238, 20, 50);
			}
		}

		private void BtnBossModel_MouseMove(object sender, MouseEventArgs e)
		{
			this.panel2.Visible = true;
		}

		private void btnSettingP_Click(object sender, EventArgs e)
		{
			// Acts only when MyCache.isServiceLogin is set; otherwise the click does nothing and
			// the menu stays open.
			if (MyCache.isServiceLogin)
			{
                this._currentSelBtnName = "btnSettingP";
                // The key must be set before OnClick, since Click subscribers read
                // CurrentSelBtnName while the event runs.
                base.OnClick(e);
                base.Close();
			}
		}

		private void btnSettingS_Click(object sender, EventArgs e)
		{
			if (MyCache.isServiceLogin)
			{
				this._currentSelBtnName = "btnSettingS";
				base.OnClick(e);
				base.Close();
			}
		}

		private void btnContact_Click(object sender, EventArgs e)
		{
			// Any failure to launch the contact page is swallowed so the menu stays usable.
			try
			{
				Process.Start("http://www.vendor.example/contact/");
			}
			catch (Exception)
            {
            }
        }

		private void btnLogout_Click(object sender, EventArgs e)
		{
			this._currentSelBtnName = "btnLogout";
			base.OnClick(e);
			base.Close();
		}

		private void btnOboutMe_Click(object sender, EventArgs e)
		{
            // Modal, so this handler waits until the about dialog closes.
            new FrmAbout
            {
                StartPosition = FormStartPosition.CenterScreen
            }.ShowDialog();
		}

		private void btnBossModel_Click(object sender, EventArgs e)
		{
            this._currentSelBtnName = "btnBossModel";
            base.OnClick(e);
            base.Close();
        }

		private void btnOrdinaryModel_Click(object sender, EventArgs e)
		{
            this._currentSelBtnName = "btnUnBossModel";
            base.OnClick(e);
            base.Close();
        }

		private void btnSettingS_MouseMove(object sender, MouseEventArgs e)
		{
			// This and the following MouseMove handlers close the side panel when the pointer is
			// over another row or the form background.
			this.panel2.Visible = false;
		}

		private void btnContact_MouseMove(object sender, MouseEventArgs e)
		{
			this.panel2.Visible = false;
		}

		private void btnOboutMe_MouseMove(object sender, MouseEventArgs e)
		{
			this.panel2.Visible = false;
		}

		private void btnSettingP_MouseMove(object sender, MouseEventArgs e)
		{
			this.panel2.Visible = false;
		}

		private void FrmUserMenu_MouseMove(object sender, MouseEventArgs e)
		{
			this.panel2.Visible = false;
		}

		private void btnRelieveBoss_Click(object sender, EventArgs e)
		{
			this._currentSelBtnName = "btnUnbundBoss";
			base.OnClick(e);
			base.Close();
		}

		private void btnSystemUpdate_Click(object sender, EventArgs e)
		{
			// The update window is modal and any exception from it is ignored.
			try
            {
                Form frm = new FrmSystemUpdate();
                frm.StartPosition = FormStartPosition.CenterScreen;
				frm.ShowDialog();
			}
			catch (Exception)
			{
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds both panels, seven buttons in panel1 and two in panel2, all docked to the top in
		/// 30 px rows, with the boss and update entries hidden until Load decides.
		/// </summary>
		private void InitializeComponent()
        {
			this.panel1 = new Panel();
			this.textSearche = new TextBox();
			this.btnLogout = new PelrafenOpreationButton();
			this.btnSystemUpdate = new PelrafenOpreationButton();
			this.btnOboutMe = new PelrafenOpreationButton();
			this.btnContact = new PelrafenOpreationButton();
			this.btnBossModel = new PelrafenOpreationButton();
			this.btnSettingS = new PelrafenOpreationButton();
			this.btnSettingP = new PelrafenOpreationButton();
			this.panel2 = new Panel();
			this.btnRelieveBoss = new PelrafenOpreationButton();
			this.btnOrdinaryModel = new PelrafenOpreationButton();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			base.SuspendLayout();
			this.panel1.BackColor = Color.FromArgb(0, 150, 252);
			this.panel1.Controls.Add(this.textSearche);
			this.panel1.Controls.Add(this.btnLogout);
			this.panel1.Controls.Add(this.btnSystemUpdate);
			this.panel1.Controls.Add(this.btnOboutMe);
			this.panel1.Controls.Add(this.btnContact);
			this.panel1.Controls.Add(this.btnBossModel);
			this.panel1.Controls.Add(this.btnSettingS);
			this.panel1.Controls.Add(this.btnSettingP);
			this.panel1.Location = new Point(30, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(122, 210);
			this.panel1.TabIndex = 0;
			this.textSearche.Dock = DockStyle.Top;
			this.textSearche.Font = new Font("微软雅黑", 15f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.textSearche.Location = new Point(0, 210);
			this.textSearche.Name = "textSearche";
			this.textSearche.Size = new Size(122, 27);
			this.textSearche.TabIndex = 11;
			this.btnLogout.AllowHover = false;
			this.btnLogout.BackColor = Color.FromArgb(233, 57, 83);
			this.btnLogout.Cursor = Cursors.Hand;
			this.btnLogout.Dock = DockStyle.Top;
			this.btnLogout.FlatAppearance.BorderColor = Color.FromArgb(238, 20, 50);
			this.btnLogout.FlatAppearance.BorderSize = 0;
			this.btnLogout.FlatStyle = FlatStyle.Flat;
			this.btnLogout.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnLogout.ForeColor = Color.White;
			this.btnLogout.Location = new Point(0, 180);
			this.btnLogout.Margin = new Padding(0);
			this.btnLogout.Name = "btnLogout";
			this.btnLogout.Size = new Size(122, 30);
			this.btnLogout.TabIndex = 12;
			this.btnLogout.Tag = "1";
			this.btnLogout.Text = "退出登录";
			this.btnLogout.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnLogout.UseVisualStyleBackColor = false;
			this.btnLogout.Click += new EventHandler(this.btnLogout_Click);
			this.btnSystemUpdate.AllowHover = false;
			this.btnSystemUpdate.Cursor = Cursors.Hand;
			this.btnSystemUpdate.Dock = DockStyle.Top;
			this.btnSystemUpdate.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnSystemUpdate.FlatAppearance.BorderSize = 0;
			this.btnSystemUpdate.FlatStyle = FlatStyle.Flat;
			this.btnSystemUpdate.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnSystemUpdate.ForeColor = Color.White;
			this.btnSystemUpdate.Location = new Point(0, 150);
			this.btnSystemUpdate.Margin = new Padding(0);
			this.btnSystemUpdate.Name = "btnSystemUpdate";
			this.btnSystemUpdate.Size = new Size(122, 30);
			this.btnSystemUpdate.TabIndex = 15;
			this.btnSystemUpdate.Tag = "1";
			this.btnSystemUpdate.Text = "软件更新";
			this.btnSystemUpdate.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnSystemUpdate.UseVisualStyleBackColor = false;
			this.btnSystemUpdate.Visible = false;
			this.btnSystemUpdate.Click += new EventHandler(this.btnSystemUpdate_Click);
			this.btnOboutMe.AllowHover = false;
			this.btnOboutMe.Cursor = Cursors.Hand;
			this.btnOboutMe.Dock = DockStyle.Top;
			this.btnOboutMe.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnOboutMe.FlatAppearance.BorderSize = 0;
			this.btnOboutMe.FlatStyle = FlatStyle.Flat;
			this.btnOboutMe.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOboutMe.ForeColor = Color.White;
			this.btnOboutMe.Location = new Point(0, 120);
			this.btnOboutMe.Margin = new Padding(0);
			this.btnOboutMe.Name = "btnOboutMe";
			this.btnOboutMe.Size = new Size(122, 30);
			this.btnOboutMe.TabIndex = 13;
			this.btnOboutMe.Tag = "1";
			this.btnOboutMe.Text = "关于我们";
			this.btnOboutMe.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnOboutMe.UseVisualStyleBackColor = false;
			this.btnOboutMe.Click += new EventHandler(this.btnOboutMe_Click);
			this.btnOboutMe.MouseMove += new MouseEventHandler(this.btnOboutMe_MouseMove);
			this.btnContact.AllowHover = false;
			this.btnContact.Cursor = Cursors.Hand;
			this.btnContact.Dock = DockStyle.Top;
			this.btnContact.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnContact.FlatAppearance.BorderSize = 0;
			this.btnContact.FlatStyle = FlatStyle.Flat;
			this.btnContact.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnContact.ForeColor = Color.White;
			this.btnContact.Location = new Point(0, 90);
			this.btnContact.Margin = new Padding(0);
			this.btnContact.Name = "btnContact";
			this.btnContact.Size = new Size(122, 30);
			this.btnContact.TabIndex = 10;
			this.btnContact.Tag = "1";
			this.btnContact.Text = "联系客服";
			this.btnContact.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnContact.UseVisualStyleBackColor = false;
			this.btnContact.Click += new EventHandler(this.btnContact_Click);
			this.btnContact.MouseMove += new MouseEventHandler(this.btnContact_MouseMove);
			this.btnBossModel.AllowHover = false;
			this.btnBossModel.Cursor = Cursors.Hand;
			this.btnBossModel.Dock = DockStyle.Top;
			this.btnBossModel.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnBossModel.FlatAppearance.BorderSize = 0;
			this.btnBossModel.FlatStyle = FlatStyle.Flat;
			this.btnBossModel.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnBossModel.ForeColor = Color.White;
			this.btnBossModel.Location = new Point(0, 60);
			this.btnBossModel.Margin = new Padding(0);
			this.btnBossModel.Name = "btnBossModel";
			this.btnBossModel.Size = new Size(122, 30);
			this.btnBossModel.TabIndex = 14;
			this.btnBossModel.Tag = "1";
			this.btnBossModel.Text = "老板模式";
			this.btnBossModel.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnBossModel.UseVisualStyleBackColor = false;
			this.btnBossModel.Visible = false;
			this.btnBossModel.Click += new EventHandler(this.btnBossModel_Click);
			this.btnSettingS.AllowHover = false;
			this.btnSettingS.Cursor = Cursors.Hand;
			this.btnSettingS.Dock = DockStyle.Top;
			this.btnSettingS.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnSettingS.FlatAppearance.BorderSize = 0;
			this.btnSettingS.FlatStyle = FlatStyle.Flat;
			this.btnSettingS.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnSettingS.ForeColor = Color.White;
			this.btnSettingS.Location = new Point(0, 30);
			this.btnSettingS.Margin = new Padding(0);
			this.btnSettingS.Name = "btnSettingS";
			this.btnSettingS.Size = new Size(122, 30);
			this.btnSettingS.TabIndex = 9;
			this.btnSettingS.Tag = "1";
			this.btnSettingS.Text = "系统设置";
			this.btnSettingS.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnSettingS.UseVisualStyleBackColor = false;
			this.btnSettingS.Click += new EventHandler(this.btnSettingS_Click);
			this.btnSettingS.MouseMove += new MouseEventHandler(this.btnSettingS_MouseMove);
			this.btnSettingP.AllowHover = false;
			this.btnSettingP.Cursor = Cursors.Hand;
			this.btnSettingP.Dock = DockStyle.Top;
			this.btnSettingP.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnSettingP.FlatAppearance.BorderSize = 0;
			this.btnSettingP.FlatStyle = FlatStyle.Flat;
			this.btnSettingP.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnSettingP.ForeColor = Color.White;
			this.btnSettingP.Location = new Point(0, 0);
			this.btnSettingP.Margin = new Padding(0);
			this.btnSettingP.Name = "btnSettingP";
			this.btnSettingP.Size = new Size(122, 30);
			this.btnSettingP.TabIndex = 8;
			this.btnSettingP.Tag = "1";
			this.btnSettingP.Text = "个人设置";
			this.btnSettingP.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnSettingP.UseVisualStyleBackColor = false;
			this.btnSettingP.Click += new EventHandler(this.btnSettingP_Click);
			this.btnSettingP.MouseMove += new MouseEventHandler(this.btnSettingP_MouseMove);
			this.panel2.BackColor = Color.FromArgb(0, 150, 252);
			this.panel2.Controls.Add(this.btnRelieveBoss);
			this.panel2.Controls.Add(this.btnOrdinaryModel);
			this.panel2.Font = new Font("微软雅黑", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 134);
			this.panel2.Location = new Point(153, 59);
			this.panel2.Margin = new Padding(0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(113, 60);
			this.panel2.TabIndex = 1;
			this.panel2.Visible = false;
			this.btnRelieveBoss.AllowHover = false;
			this.btnRelieveBoss.Cursor = Cursors.Hand;
			this.btnRelieveBoss.Dock = DockStyle.Top;
			this.btnRelieveBoss.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnRelieveBoss.FlatAppearance.BorderSize = 0;
			this.btnRelieveBoss.FlatStyle = FlatStyle.Flat;
			this.btnRelieveBoss.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnRelieveBoss.ForeColor = Color.White;
			this.btnRelieveBoss.Location = new Point(0, 30);
			this.btnRelieveBoss.Margin = new Padding(0);
			this.btnRelieveBoss.Name = "btnRelieveBoss";
			this.btnRelieveBoss.Size = new Size(113, 30);
			this.btnRelieveBoss.TabIndex = 16;
			this.btnRelieveBoss.Tag = "1";
			this.btnRelieveBoss.Text = "解除老板";
			this.btnRelieveBoss.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnRelieveBoss.UseVisualStyleBackColor = false;
			this.btnRelieveBoss.Click += new EventHandler(this.btnRelieveBoss_Click);
			this.btnOrdinaryModel.AllowHover = false;
			this.btnOrdinaryModel.Cursor = Cursors.Hand;
			this.btnOrdinaryModel.Dock = DockStyle.Top;
			this.btnOrdinaryModel.FlatAppearance.BorderColor = Color.FromArgb(0, 150, 252);
			this.btnOrdinaryModel.FlatAppearance.BorderSize = 0;
			this.btnOrdinaryModel.FlatStyle = FlatStyle.Flat;
			this.btnOrdinaryModel.Font = new Font("微软雅黑", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.btnOrdinaryModel.ForeColor = Color.White;
			this.btnOrdinaryModel.Location = new Point(0, 0);
			this.btnOrdinaryModel.Margin = new Padding(0);
			this.btnOrdinaryModel.Name = "btnOrdinaryModel";
			this.btnOrdinaryModel.Size = new Size(113, 30);
			this.btnOrdinaryModel.TabIndex = 15;
			this.btnOrdinaryModel.Tag = "1";
			this.btnOrdinaryModel.Text = "普通模式";
			this.btnOrdinaryModel.TextImageRelation = TextImageRelation.ImageBeforeText;
			this.btnOrdinaryModel.UseVisualStyleBackColor = false;
			this.btnOrdinaryModel.Click += new EventHandler(this.btnOrdinaryModel_Click);
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			// Mono measures the font with its fallback (DejaVu Sans 7x14, not SimSun's 6x12) and would scale the rows
			// ~1.17 while Load sets the designed heights; Windows shows the designed size.
			base.AutoScaleMode = Type.GetType("Mono.Runtime") == null ? AutoScaleMode.Font : AutoScaleMode.None;
			this.BackColor = SystemColors.ActiveCaption;
			base.ClientSize = new Size(284, 210);
			base.Controls.Add(this.panel2);
			base.Controls.Add(this.panel1);
			base.FormBorderStyle = FormBorderStyle.None;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "FrmUserMenu";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.Load += new EventHandler(this.FrmSearchkey_Load);
			base.MouseMove += new MouseEventHandler(this.FrmUserMenu_MouseMove);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel2.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
