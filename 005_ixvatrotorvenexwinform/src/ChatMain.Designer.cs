using Telerik.WinControls;
using Telerik.WinControls.UI;
namespace ixvatro.torvenex.winform
{
	partial class ChatMain
	{
		/// <summary>
		/// 必需的设计器变量。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public static ChatMain CIChatMain( System.Windows.Forms.Form mainForm ) {
			if(null == _instance) {
				lock(lockHelper) {
					if(null == _instance) {
						_instance = new ChatMain(mainForm);
					}
				}
			}
			return _instance;
		}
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
		/// <summary>
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChatMain));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ChatMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(280, 750);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(500, 3840);
            this.MinimumSize = new System.Drawing.Size(280, 600);
            this.Name = "ChatMain";
            this.RootElement.ApplyShapeToControl = true;
            this.RootElement.MaxSize = new System.Drawing.Size(500, 3840);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "即时通讯";
            this.Load += new System.EventHandler(this.ChatMain_Load);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private static ChatMain _instance = null;
		private static readonly object lockHelper = new object();//定义一个标识，确保线程同步
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern bool ReleaseCapture();

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		public static extern bool SendMessage(System.IntPtr hwnd, int wMsg, int wParam, int lParam);

        public const int WM_SYSCOMMAND = 0x0112;
        public const int SC_MOVE = 0xF010;
        public const int HTCAPTION = 0x0002;
		private System.Drawing.Color borderColor = System.Drawing.Color.FromArgb(204, 204, 204);
        private System.Drawing.Color topUserInfoColor = ixvatro.torvenex.winform.component.MyCache.SystemThemeColor;
        private System.Drawing.Color searchColor = System.Drawing.Color.FromArgb(0, 120, 205);

        private System.Drawing.Color userListTypeColor = System.Drawing.Color.FromArgb(245, 245, 245);
        private System.Drawing.Color userListColor = System.Drawing.Color.FromArgb(232, 245, 252);
        private System.Drawing.Color userToolColor = System.Drawing.Color.FromArgb(245, 245, 245);
        private System.Windows.Forms.Panel mainPanel = new System.Windows.Forms.Panel();
		private System.Windows.Forms.Panel topPanel = new System.Windows.Forms.Panel();
		private System.Windows.Forms.Panel userInfoPanel = new System.Windows.Forms.Panel();
		private System.Windows.Forms.Panel searchPanel = new System.Windows.Forms.Panel();
		private System.Windows.Forms.Panel userListTypePanel = new System.Windows.Forms.Panel();
		private System.Windows.Forms.Panel userListPanel = new System.Windows.Forms.Panel();
		private System.Windows.Forms.Panel userToolPanel = new System.Windows.Forms.Panel();
		private ixvatro.torvenex.winform.usercontorl.ChatUserList charUserList = new ixvatro.torvenex.winform.usercontorl.ChatUserList();
		private System.Windows.Forms.PictureBox picRecordBtn = new System.Windows.Forms.PictureBox();
		private System.Windows.Forms.PictureBox picOrgBtn = new System.Windows.Forms.PictureBox();
		private System.Windows.Forms.PictureBox picGroupBtn = new System.Windows.Forms.PictureBox();
		private System.Windows.Forms.PictureBox userIcon = new System.Windows.Forms.PictureBox();
		private ixvatro.torvenex.winform.component.PelrafenLabel labUserName = new ixvatro.torvenex.winform.component.PelrafenLabel();
		private System.Windows.Forms.Label labUserSign = new System.Windows.Forms.Label();
		private System.Windows.Forms.TextBox txtSearchInfo = new System.Windows.Forms.TextBox();
		private System.Windows.Forms.PictureBox picSearchBtn = new System.Windows.Forms.PictureBox();
        private ixvatro.torvenex.winform.core.FileServiceLogic _fileService = ixvatro.torvenex.winform.core.FileServiceLogic.CIFileServiceLogic();
        private FrmSettingP frmsettingp = FrmSettingP.CIFrmSettingP();
		private string userIconFile = System.IO.Path.Combine(ixvatro.torvenex.winform.component.FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", "man.png");
		private System.Windows.Forms.Form _mainForm;
		private int loadType = 0;//初始化列表类型
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
