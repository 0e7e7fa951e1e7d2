/*
 * Builds and runs a borderless contact list window: a top area with the user's header, a search
 * box and list-type buttons, a list area hosting the ChatUserList control, and an optional bottom
 * tool strip, all created in code as panels. The constructor is private, so the static CIChatMain
 * accessor in the partial class is the only way to get the one shared instance. Searching, the
 * list-type buttons and the search button work together through the loadType field and the
 * "Search"/"Closed" Tag of picSearchBtn to decide which list to reload. Name and icon updates
 * check InvokeRequired, and closing only hides the window, so the instance can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.winform.component;
namespace ixvatro.torvenex.winform
{
	public partial class ChatMain : ixvatro.torvenex.winform.component.skin.RadSkinMain
	{
		/// <summary>
		/// InitializeComponent must run first so toolTip1 and the designer settings exist before
		/// InitControl builds the panels; Text and BackColor below replace the designer values, and
		/// the 1-pixel Padding leaves a theme-coloured edge around the Fill-docked mainPanel.
		/// </summary>
		private ChatMain( Form mainForm ) {
			InitializeComponent();
			InitControl();
			this.FormClosing += new FormClosingEventHandler(ChatMain_FormClosing);
			this.Resize += new EventHandler(ChatMain_ResizeEnd);
			this.Text = CultureHelper.GetValue("BtnMsgCenter");
			this.Padding = new Padding(1);
			this.BackColor = MyCache.SystemThemeColor;
			// Subscribes to the settings form so edits made there reach this header; both handlers
			// check InvokeRequired, so it does not matter which thread raises the events.
			if(frmsettingp != null) {
				frmsettingp.UpdatedUserIconEvent += new PelrafenDelegate.UpdatedUserIconHandler(ChangeUserIcon);
				frmsettingp.UpdatedUserInfoEvent += new PelrafenDelegate.UpdatedUserInfoHandler(UpdatedUserInfo);
			}
			// Kept only for ActivateMain, which brings this form back from the bottom tool strip.
			_mainForm = mainForm;
		}

		private void LoadLogo() {
			// Runs from the Load event, so the window icon is read from the path in MyCache when
			// the form is first shown.
			this.Icon = new Icon(MyCache.sysIconPath);
		}

		/// <summary>
		/// Cancelling and hiding keeps the single instance alive; a closed modeless form is
		/// disposed, and CIChatMain would keep handing out that disposed object.
		/// </summary>
		private void ChatMain_FormClosing( object sender, FormClosingEventArgs e ) {
			this.Hide();
			e.Cancel = true;
		}

		/// <summary>
		/// Hooked to Resize, so it runs on every size change. The list is made 3 px larger than its
		/// panel and placed at (-1,-1) so its edges fall outside the panel's visible area, e.g. a
		/// 280×545 panel gives a 283×548 list; at width 280 the search button lands at x=240, its
		/// starting spot.
		/// </summary>
		private void ChatMain_ResizeEnd( object sender, EventArgs e ) {
			charUserList.Size = new Size(userListPanel.Width + 3, userListPanel.Height + 3);
			charUserList.Location = new Point(-1, -1);
			searchPanel.Width = this.Width;
			picSearchBtn.Location = new Point(this.Width - 40, 8);
		}

		/// <summary>
		/// The path is stored before the call because ChangeImage reads the field; BeginInvoke
		/// returns without waiting for the image to change.
		/// </summary>
		public void ChangeUserIcon( string _userIconFile ) {
			userIconFile = _userIconFile;
			if(userIcon.InvokeRequired) {
				userIcon.BeginInvoke(new MethodInvoker(ChangeImage));
			} else {
				ChangeImage();
			}
		}

		/// <summary>
		/// Each label is marshalled on its own; off the UI thread the method returns before either
		/// text changes.
		/// </summary>
		public void ChangeUserUserInfo( string _userName, string _userSign ) {
			if(labUserName.InvokeRequired) {
				labUserName.BeginInvoke(new MethodInvoker(() => {
					labUserName.Text = _userName;
				}));
			} else {
				labUserName.Text = _userName;
			}
			if(labUserSign.InvokeRequired) {
				labUserSign.BeginInvoke(new MethodInvoker(() => {
					labUserSign.Text = _userSign;
				}));
			} else {
				labUserSign.Text = _userSign;
			}
		}

		/// <summary>
		/// Renders the stored path as a 42×42 image on the header colour; the result is assigned as
		/// returned, so a null result leaves the picture empty.
		/// </summary>
		public void ChangeImage() {
			Bitmap image = ImgHelper.CreateImg(true, userIconFile, topUserInfoColor, 42, 42);
			userIcon.Image = image;
		}

		/// <summary>
		/// searchColor is replaced from MyCache before any panel reads it, so the field's initial
		/// value is never shown.
		/// </summary>
		public void InitControl() {
			mainPanel.Dock = DockStyle.Fill;
			searchColor = MyCache.SystemSearchColor;

			// 175 px is the sum of the parts: the 110 px header docked top, the undocked 30 px
			// search strip at y=110, and the 35 px list-type strip docked bottom.
			topPanel.Size = new Size(280, 175);
			topPanel.Location = new Point(0, 0);
			topPanel.Dock = DockStyle.Top;
			topPanel.BackColor = searchColor;
			topPanel.MouseDown += new MouseEventHandler(topPanel_MouseDown);

			userInfoPanel.Size = new Size(280, 110);
			userInfoPanel.Location = new Point(0, 0);
			userInfoPanel.Dock = DockStyle.Top;
			userInfoPanel.BackColor = topUserInfoColor;
			userInfoPanel.MouseDown += new MouseEventHandler(topPanel_MouseDown);
			InitUserInfoPanelAreaControl();

			searchPanel.Size = new Size(280, 30);
			searchPanel.Location = new Point(10, 110);
			searchPanel.BackColor = searchColor;
			InitSearchPanelAreaControl();

			userListTypePanel.Size = new Size(280, 35);
			userListTypePanel.Location = new Point(0, 140);
			userListTypePanel.Dock = DockStyle.Bottom;
			userListTypePanel.BackColor = userListTypeColor;
			userListTypePanel.Paint += new PaintEventHandler(userListTypePanel_Paint);
			InitUserListTypePanelAreaControl();

			topPanel.Controls.Add(searchPanel);
			topPanel.Controls.Add(userInfoPanel);
			topPanel.Controls.Add(userListTypePanel);

			userListPanel.Size = new Size(280, 545);
			userListPanel.Location = new Point(0, 180);
			userListPanel.Dock = DockStyle.Fill;
			userListPanel.BackColor = userListColor;
			userListPanel.Controls.Add(charUserList);

			userToolPanel.Size = new Size(280, 30);
			userToolPanel.Location = new Point(0, 660);
			userToolPanel.Dock = DockStyle.Bottom;
			userToolPanel.BackColor = userToolColor;
			InitUserToolPanelAreaControl();

			// WinForms docks the last-added control first, so the bottom strip and top area claim
			// their edges before userListPanel fills the space left over; adding the Fill panel
			// later would let it cover the others.
			mainPanel.Controls.Add(userListPanel);
			mainPanel.Controls.Add(topPanel);
			// In quick mode the tool strip is built but never added, and the list runs to the
			// bottom edge.
			if(!MySetting.GetQuick()) {
				mainPanel.Controls.Add(userToolPanel);
			}
			this.Controls.Add(mainPanel);
			this.Size = new Size(280, 750);
		}

		private void userListTypePanel_Paint( object sender, PaintEventArgs e ) {
			Panel panel = sender as Panel;
			ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle,
				borderColor, 0, ButtonBorderStyle.Solid,
				borderColor, 0, ButtonBorderStyle.Solid,
				borderColor, 0, ButtonBorderStyle.Solid,
				borderColor, 0, ButtonBorderStyle.Solid);
		}

		/// <summary>
		/// Draws a 1-pixel solid border in borderColor on all four sides of the sender panel's
		/// client area.
		/// </summary>
		private void mainPanel_Paint( object sender, PaintEventArgs e ) {
			Panel panel = sender as Panel;
			ControlPaint.DrawBorder(e.Graphics, panel.ClientRectangle,
				borderColor, 1, ButtonBorderStyle.Solid,
				borderColor, 1, ButtonBorderStyle.Solid,
				borderColor, 1, ButtonBorderStyle.Solid,
				borderColor, 1, ButtonBorderStyle.Solid);
		}

		/// <summary>
		/// The header is a 230 px left panel plus a 44 px right panel for the window buttons; every
		/// child gets topPanel_MouseDown, so dragging anywhere in the header moves the borderless
		/// window.
		/// </summary>
		private void InitUserInfoPanelAreaControl() {
			Panel leftPanel = new Panel();
			leftPanel.MouseDown += new MouseEventHandler(topPanel_MouseDown);
			leftPanel.Size = new Size(230, 110);
			leftPanel.Margin = new Padding(0);
			leftPanel.Dock = DockStyle.Left;

			PictureBox picTitle = new PictureBox();
			picTitle.Location = new Point(5, 10);
			picTitle.Size = new Size(12, 15);
			Bitmap logo = new Bitmap(Res.logo.logoRes.companyLogo1, 12, 15);
			picTitle.Image = logo;
			picTitle.Name = "picTitle";
			picTitle.MouseDown += new MouseEventHandler(topPanel_MouseDown);

			Label labTitle = new Label();
			labTitle.Font = new Font("微软雅黑", 13f, GraphicsUnit.Pixel);
			labTitle.ForeColor = Color.White;
			labTitle.Text = CultureHelper.GetValue("BtnMsgCenter");
			labTitle.MouseDown += new MouseEventHandler(topPanel_MouseDown);
			labTitle.Location = new Point(20, 8);
			labTitle.Name = "labTitle";

			userIcon.Cursor = Cursors.Hand;
			userIcon.Location = new Point(12, 50);
			userIcon.Size = new Size(42, 42);
			string iconPath = _fileService.GetCurrentUserIcon(DomainCache.UserInfo, false);
			Bitmap iconImage = ImgHelper.CreateImg(true, iconPath, topUserInfoColor, 42, 42);
			// Falls back to the default image from ImgHelper.DefaultImgPath("m") when the user's
			// icon cannot be turned into an image.
			if(iconImage == null) {
				string defaultPath = ImgHelper.DefaultImgPath("m");
				iconImage = ImgHelper.CreateImg(true, defaultPath, topUserInfoColor, 42, 42);
			}
			userIcon.Image = iconImage;
			userIcon.Click += new EventHandler(userIcon_Click);

			labUserName.Location = new Point(58, 52);
			// Prefers realName when it is non-null and non-empty, else userName; UpdatedUserInfo
			// uses the same rule.
			if(DomainCache.UserInfo.realName != null && !DomainCache.UserInfo.realName.Equals(string.Empty)) {
				labUserName.Text = DomainCache.UserInfo.realName;
			} else {
				labUserName.Text = DomainCache.UserInfo.userName;
			}
			labUserName.Font = new Font("微软雅黑", 12f, FontStyle.Bold, GraphicsUnit.Pixel);
			labUserName.ForeColor = Color.White;
			labUserName.AutoEllipsis = true;
			labUserName.Name = "labUserName";
			labUserName.MouseDown += new MouseEventHandler(topPanel_MouseDown);

			labUserSign.Location = new Point(55, 72);
			labUserSign.Font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
			labUserSign.ForeColor = Color.White;
			labUserSign.Text = DomainCache.UserInfo.signature;
			labUserSign.Name = "labUserSign";
			labUserSign.AutoEllipsis = true;
			labUserSign.TabStop = true;
			labUserSign.MouseDown += new MouseEventHandler(topPanel_MouseDown);
			labUserSign.MouseHover += new EventHandler(labUserSign_MouseHover);

			// In quick mode the small logo is left out and the title moves from x=20 to x=5 to
			// take its place.
			if(!MySetting.GetQuick()) {
				leftPanel.Controls.Add(picTitle);
			} else {
				labTitle.Location = new Point(5, 8);
			}
			leftPanel.Controls.Add(labTitle);
			leftPanel.Controls.Add(userIcon);
			leftPanel.Controls.Add(labUserSign);
			leftPanel.Controls.Add(labUserName);

			Panel winPanel = new Panel();
			winPanel.MouseDown += new MouseEventHandler(topPanel_MouseDown);
			winPanel.Size = new Size(44, 30);
			winPanel.Margin = new Padding(0);
			winPanel.Dock = DockStyle.Right;

			PictureBox winMin = new PictureBox();
			winMin.Location = new Point(0, -2);
			winMin.Size = new Size(22, 22);
			winMin.Padding = new Padding(3);
			winMin.Image = Res.button.normal.wmin;
			winMin.MouseLeave += new EventHandler(win_MouseLeave);
			winMin.MouseHover += new EventHandler(win_MouseHover);
			winMin.Click += new EventHandler(win_Click);
			// win_Click tells the buttons apart only by these Tag strings, so both places must
			// change together.
			winMin.Tag = "min";
			winMin.Name = "winMin";

			PictureBox winClose = new PictureBox();
			winClose.Location = new Point(22, -2);
			winClose.Padding = new Padding(3);
			winClose.Size = new Size(22, 22);
			winClose.Image = Res.button.normal.wclosed;
			winClose.MouseLeave += new EventHandler(win_MouseLeave);
			winClose.MouseHover += new EventHandler(win_MouseHover);
			winClose.Click += new EventHandler(win_Click);
			winClose.Tag = "close";
			winClose.Name = "winClose";

			winPanel.Controls.Add(winClose);
			winPanel.Controls.Add(winMin);
			userInfoPanel.Controls.Add(winPanel);
			userInfoPanel.Controls.Add(leftPanel);
		}

		/// <summary>
		/// The tooltip is set on each hover from the cached signature, so it follows later changes
		/// to DomainCache.UserInfo.
		/// </summary>
		private void labUserSign_MouseHover( object sender, EventArgs e ) {
			toolTip1.SetToolTip(labUserSign, DomainCache.UserInfo.signature);
		}

		private void userIcon_Click( object sender, EventArgs e ) {
			SettingPShow();
		}

		/// <summary>
		/// Passes the cached user to the settings form before showing it, and Activate brings it
		/// forward if already open; any exception from these calls is caught and the form may
		/// simply not appear.
		/// </summary>
		private void SettingPShow() {
			try {
				frmsettingp.SetUserInfo(DomainCache.UserInfo);
				frmsettingp.Show();
				frmsettingp.Activate();
			} catch(Exception) {
			}
		}

		private void UpdatedUserInfo( UserNewDTO user ) {
			if(this.InvokeRequired) {
				this.BeginInvoke(new MethodInvoker(() => {
					// Returns right after queuing the change so the label is not also set from the
					// calling thread.
					labUserName.Text = !string.IsNullOrEmpty(user.realName) ? user.realName : user.userName;
				}));
				return;
			}
			labUserName.Text = !string.IsNullOrEmpty(user.realName) ? user.realName : user.userName;
		}

		private void InitSearchPanelAreaControl() {
			txtSearchInfo.BorderStyle = BorderStyle.None;
			txtSearchInfo.Size = new Size(240, 40);
			txtSearchInfo.ForeColor = Color.FromArgb(220, 220, 220);
			txtSearchInfo.BackColor = searchColor;
			// The localized "SearchOrgPer" text doubles as a placeholder;
			// txtSearchInfo_TextChanged treats exactly that string as no search.
			txtSearchInfo.Text = CultureHelper.GetValue("SearchOrgPer");
			txtSearchInfo.Location = new Point(0, 8);
			txtSearchInfo.SelectionLength = 0;
			txtSearchInfo.Click += new EventHandler(txtSearchInfo_Click);
			txtSearchInfo.LostFocus += new EventHandler(txtSearchInfo_LostFocus);
			txtSearchInfo.TextChanged += new EventHandler(txtSearchInfo_TextChanged);
			txtSearchInfo.Font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
			txtSearchInfo.Name = "txtSearchInfo";

			picSearchBtn.Location = new Point(240, 8);
			picSearchBtn.Size = new Size(38, 38);
			picSearchBtn.Image = Res.button.normal.search_g;
			picSearchBtn.Tag = "Search";
			picSearchBtn.Click += new EventHandler(picSearchBtn_Click);
			picSearchBtn.Cursor = Cursors.Hand;
			picSearchBtn.Name = "picSearchBtn";

			searchPanel.Controls.Add(txtSearchInfo);
			searchPanel.Controls.Add(picSearchBtn);
		}

		private void txtSearchInfo_TextChanged( object sender, EventArgs e ) {
			// Any other text, including the empty string, runs a search: a click empties the box,
			// fires this handler, and calls SearchUserByName("") with the button switched to
			// "Closed". When LostFocus puts the placeholder back, the else branch only moves focus
			// to the list.
			if(txtSearchInfo.Text != CultureHelper.GetValue("SearchOrgPer")) {
				charUserList.SearchUserByName(txtSearchInfo.Text);
				picSearchBtn.Image = Res.button.normal.closedUser_g;
				picSearchBtn.Tag = "Closed";
			} else {
				charUserList.Focus();
			}
		}

		/// <summary>
		/// Clears on every click, so clicking into a typed query erases it.
		/// </summary>
		private void txtSearchInfo_Click( object sender, EventArgs e ) {
			(sender as TextBox).Text = string.Empty;
		}

		private void picSearchBtn_Click( object sender, EventArgs e ) {
			PictureBox button = sender as PictureBox;
			// With Tag "Search" it runs an empty search and switches the button to "Closed", the
			// same state typing would give.
			if(button.Tag.ToString().Equals("Search")) {
				charUserList.SearchUserByName("");
				button.Image = Res.button.normal.closedUser_g;
				button.Tag = "Closed";
				txtSearchInfo.Text = "";
				return;
			}
			// Clearing the text fires TextChanged, which sets the button to "Closed" again; the
			// reset to "Search" below must come after it or it would be overwritten. The list then
			// reloads the org view for loadType 0 or the recent view for 1.
			txtSearchInfo.Text = "";
			if(loadType == 0) {
				charUserList.OrgUserList();
			} else {
				charUserList.RecodeUserList();
			}
			button.Image = Res.button.normal.search_g;
			button.Tag = "Search";
			charUserList.Focus();
		}

		private void txtSearchInfo_LostFocus( object sender, EventArgs e ) {
			TextBox textBox = sender as TextBox;
			// Restores the placeholder only for empty text, which sends TextChanged into its
			// no-search branch.
			if(string.IsNullOrEmpty(textBox.Text)) {
				textBox.Text = CultureHelper.GetValue("SearchOrgPer");
			}
		}

		/// <summary>
		/// The org button starts highlighted to match loadType 0; the group button is created
		/// hidden.
		/// </summary>
		private void InitUserListTypePanelAreaControl() {
			picRecordBtn.Location = new Point(35, 8);
			picRecordBtn.Size = new Size(20, 20);
			picRecordBtn.Image = Res.button.normal.recode_g;
			picRecordBtn.Click += new EventHandler(picRecodeBtn_Click);
			picRecordBtn.Cursor = Cursors.Hand;
			picRecordBtn.Name = "picRecordBtn";

			picOrgBtn.Location = new Point(130, 8);
			picOrgBtn.Size = new Size(20, 20);
			picOrgBtn.Image = Res.button.normal.org_db;
			picOrgBtn.Click += new EventHandler(picOrgBtn_Click);
			picOrgBtn.Cursor = Cursors.Hand;
			picOrgBtn.Name = "picOrgBtn";

			picGroupBtn.Location = new Point(215, 8);
			picGroupBtn.Size = new Size(20, 20);
			picGroupBtn.Image = Res.button.normal.group_g;
			picGroupBtn.Name = "picGroupBtn";
			picGroupBtn.Click += new EventHandler(PicGroupBtn_Click);
			picGroupBtn.Cursor = Cursors.Hand;
			picGroupBtn.Visible = false;

			userListTypePanel.Controls.Add(picRecordBtn);
			userListTypePanel.Controls.Add(picGroupBtn);
			userListTypePanel.Controls.Add(picOrgBtn);
		}

		private void PicGroupBtn_Click( object sender, EventArgs e ) {
			picOrgBtn.Image = Res.button.normal.org_g;
			picRecordBtn.Image = Res.button.normal.recode_g;
			picGroupBtn.Image = Res.button.normal.group_db;
			// loadType is not changed here, so the search button still reloads whichever of the
			// org or recent lists was chosen last.
			charUserList.CreateDiscussionGroupSource();
		}

		private void picOrgBtn_Click( object sender, EventArgs e ) {
			picOrgBtn.Image = Res.button.normal.org_db;
			picRecordBtn.Image = Res.button.normal.recode_g;
			picGroupBtn.Image = Res.button.normal.group_g;
			charUserList.OrgUserList();
			// loadType 0 tells picSearchBtn_Click to reload the org list when a search is closed.
			loadType = 0;
		}

		private void picRecodeBtn_Click( object sender, EventArgs e ) {
			picRecordBtn.Image = Res.button.normal.recode_db;
			picOrgBtn.Image = Res.button.normal.org_g;
			picGroupBtn.Image = Res.button.normal.group_g;
			charUserList.RecodeUserList();
			// loadType 1 tells picSearchBtn_Click to reload the recent list when a search is
			// closed.
			loadType = 1;
		}

		/// <summary>
		/// Only the logo is visible in the strip; the product label and settings button are created
		/// hidden. In quick mode the label text comes from MySetting.GetPrivateCloudName.
		/// </summary>
		private void InitUserToolPanelAreaControl() {
			PictureBox picLogo = new PictureBox();
			picLogo.Location = new Point(5, 5);
			picLogo.Size = new Size(20, 20);
			picLogo.Image = Res.logo.logoRes._public1;
			picLogo.Click += new EventHandler(picLogo_Click);
			picLogo.Cursor = Cursors.Hand;

			Label lblTools = new Label();
			lblTools.Location = new Point(30, 7);
			string productName = CultureHelper.GetValue("ChatProductionName");
			if(MySetting.GetQuick()) {
				productName = MySetting.GetPrivateCloudName();
			}
			lblTools.Text = productName;
			lblTools.Font = new Font("微软雅黑", 12f, GraphicsUnit.Pixel);
			lblTools.ForeColor = Color.Gray;
			lblTools.Click += new EventHandler(lblTools_Click);
			lblTools.Cursor = Cursors.Hand;
			lblTools.Visible = false;

			PictureBox picSetingBtn = new PictureBox();
			picSetingBtn.Location = new Point(250, 5);
			picSetingBtn.Size = new Size(38, 38);
			picSetingBtn.Image = Res.button.normal.setting_b;
			picSetingBtn.Click += new EventHandler(picSetingBtn_Click);
			picSetingBtn.Visible = false;

			userToolPanel.Controls.Add(picLogo);
			userToolPanel.Controls.Add(picSetingBtn);
			userToolPanel.Controls.Add(lblTools);
		}

		private void picSetingBtn_Click( object sender, EventArgs e ) {
		}

		private void picLogo_Click( object sender, EventArgs e ) {
			ActivateMain();
		}

		private void lblTools_Click( object sender, EventArgs e ) {
			ActivateMain();
		}

		/// <summary>
		/// Restores a minimized main form to Normal before Show and Activate so it comes up
		/// visible; does nothing when no main form was passed in.
		/// </summary>
		private void ActivateMain() {
			if(_mainForm != null) {
				if(_mainForm.WindowState == FormWindowState.Minimized) {
					_mainForm.WindowState = FormWindowState.Normal;
				}
				_mainForm.Show();
				_mainForm.Activate();
			}
		}

		/// <summary>
		/// Returns the button to the header colour it had before hover turned it red.
		/// </summary>
		private void win_MouseLeave( object sender, EventArgs e ) {
			(sender as PictureBox).BackColor = topUserInfoColor;
		}

		private void win_MouseHover( object sender, EventArgs e ) {
			(sender as PictureBox).BackColor = Color.Red;
		}

		private void win_Click( object sender, EventArgs e ) {
			string tag = (sender as PictureBox).Tag.ToString();
			if(tag == "min") {
				this.WindowState = FormWindowState.Minimized;
			} else if(tag == "close") {
				// Close only hides, matching ChatMain_FormClosing, so the instance stays usable.
				this.Hide();
			}
		}

		/// <summary>
		/// Releasing capture and sending WM_SYSCOMMAND with SC_MOVE + HTCAPTION makes Windows start
		/// its own move loop as if the caption bar were dragged; this runs for any mouse button.
		/// </summary>
		private void topPanel_MouseDown( object sender, MouseEventArgs e ) {
			ReleaseCapture();
			SendMessage(this.Handle, WM_SYSCOMMAND, SC_MOVE + HTCAPTION, 0);
		}

		private void ChatMain_Load( object sender, EventArgs e ) {
			LoadLogo();
		}
	}
}
