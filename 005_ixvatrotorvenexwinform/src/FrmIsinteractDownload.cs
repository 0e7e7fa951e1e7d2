/*
 * Shows a dialog about a file whose local interaction was interrupted and records how the user
 * left it. It displays the previous local path cached in MyCache and the new download path passed
 * in. The constructor takes its values and theme colors from MyCache, and Load fills the two
 * scrolling path labels. Each of three controls closes the form: the close picture sets isCancel,
 * and Open sets isReValue after marking the cached online-edit task finished and unlocking its
 * document. Preview sets neither flag.
 */
using ixvatro.component;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.core;
using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform
{
    public class FrmIsinteractDownload : ixvatro.torvenex.winform.component.skin.RadSkinMain
    {
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCLBUTTONDBLCLK = 0x00A3;
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;

        private string _fileName = string.Empty;
        private string _oldFileName = string.Empty;
        private string _oldFilePath = string.Empty;
        private string _newFilePath = string.Empty;

        /// <summary>
        /// Reads MyCache.IsinteractFileName and IsinteractPath once here, so later changes to the
        /// cache do not reach a dialog that is already open.
        /// </summary>
        public FrmIsinteractDownload(string fileName, string newFilePath)
        {
            InitializeComponent();
            this.Text = "      " + CultureHelper.GetValue("LocaInteractionSetting");
            LoadControlsText();
            _fileName = fileName;
            _oldFileName = MyCache.IsinteractFileName;
            _oldFilePath = MyCache.IsinteractPath;
            _newFilePath = newFilePath;
            this.Icon = new Icon(MyCache.sysIconPath);
            this.BackColor = MyCache.SystemThemeColor;
            this.btnOk.BackColor = MyCache.SystemThemeColor;
            this.btnConfirm.FlatAppearance.BorderColor = MyCache.SystemThemeColor;
            this.picClosed.BackColor = MyCache.SystemThemeColor;
            this.btnConfirm.ForeColor = MyCache.SystemThemeColor;
        }

        private void LoadControlsText()
        {
            label3.Text = "      " + CultureHelper.GetValue("LocaInteractionSetting");
            laPInfo.Text = CultureHelper.GetValue("IsinteractPreview");
            btnConfirm.Text = CultureHelper.GetValue("Preview");
            label1.Text = CultureHelper.GetValue("IsinteractInterrupt");
            label2.Text = CultureHelper.GetValue("IsinteractDownloadShowInfo");
            btnOk.Text = CultureHelper.GetValue("Open");
        }

        /// <summary>
        /// Public outcome flags, both false unless the matching control was used; closing through
        /// Preview leaves both false.
        /// </summary>
        public bool isReValue = false;
        public bool isCancel = false;

        private void FrmLocalInteractionLoading_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// The path texts are filled here rather than in the constructor; any exception is logged
        /// and the dialog still opens with the designer's sample text.
        /// </summary>
        private void FrmFileRepaire_Load(object sender, EventArgs e)
        {
            try
            {
                this.lashowInfo.Text = this._oldFilePath;
                this.laInfo2.Text = _newFilePath;
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmIsinteractDownload_FrmFileRepaire_Load", "本地交互缓存队列处理异常：" + ex.Message, 3, null, null);
            }
        }

        /// <summary>
        /// Lets the borderless dialog be dragged from anywhere in its client area and ignores
        /// caption double-clicks, so it is never maximized that way.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    this.DefWndProc(ref m);
                    if (m.Result.ToInt32() == HTCLIENT)
                    {
                        m.Result = (IntPtr)HTCAPTION;
                    }
                    return;
                case WM_NCLBUTTONDBLCLK:
                    return;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Hover turns the close picture red, and MouseLeave restores the theme color set in the
        /// constructor.
        /// </summary>
        private void picClosed_MouseHover(object sender, EventArgs e)
        {
            this.picClosed.BackColor = Color.Red;
        }

        private void picClosed_MouseLeave(object sender, EventArgs e)
        {
            this.picClosed.BackColor = MyCache.SystemThemeColor;
        }

        private void picClosed_Click(object sender, EventArgs e)
        {
            isCancel = true;
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Set before the try, so the flag reports Open even when the task lookup or the unlock
            // throws, since those exceptions are swallowed.
            isReValue = true;
            try
            {
                // The task is looked up by MyCache.IsinteractDownloadFileId; when none matches,
                // nothing is marked or unlocked and the dialog just closes.
                TaskEntity taskEntity = MyCache.GetOnlineEditTasks().GetIsinteractTaskByFileId(MyCache.IsinteractDownloadFileId);
                if (taskEntity != null)
                {
                    taskEntity.TaskStatus = TaskStatus.Finished;
                    BaseOpreator.CIOpreatorFLogic().UnLockDocById(taskEntity.FileId, DtoConverter.ToFileType(taskEntity.FileType));
                }
            }
            catch (Exception)
            {
            }
            this.Close();
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Button btnOk;
        private Button btnConfirm;
        private Label lashowInfo;
        private Label laPInfo;
        private Label label3;
        private PictureBox picClosed;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label1;
        private Label label2;
        private FlowLayoutPanel flowLayoutPanel2;
        private Label laInfo2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The texts set here from CultureHelper are set again by LoadControlsText, and the sample
        /// paths are replaced with real ones in Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.laPInfo = new Label();
            this.lashowInfo = new Label();
            this.btnOk = new Button();
            this.btnConfirm = new Button();
            this.label3 = new Label();
            this.picClosed = new PictureBox();
            this.label1 = new Label();
            this.flowLayoutPanel1 = new FlowLayoutPanel();
            this.label2 = new Label();
            this.flowLayoutPanel2 = new FlowLayoutPanel();
            this.laInfo2 = new Label();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.flowLayoutPanel2);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.flowLayoutPanel1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.laPInfo);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnConfirm);
            this.panel1.Location = new Point(0, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(462, 259);
            this.panel1.TabIndex = 0;
            // 
            // laPInfo
            // 
            this.laPInfo.AutoSize = true;
            this.laPInfo.Location = new Point(32, 92);
            this.laPInfo.Name = "laPInfo";
            this.laPInfo.Size = new Size(212, 17);
            this.laPInfo.TabIndex = 7;
            this.laPInfo.Text = CultureHelper.GetValue("IsinteractPreview");
            // 
            // lashowInfo
            // 
            this.lashowInfo.AutoSize = true;
            this.lashowInfo.ForeColor = Color.FromArgb(102, 102, 102);
            this.lashowInfo.Location = new Point(3, 5);
            this.lashowInfo.Margin = new Padding(3, 5, 6, 0);
            this.lashowInfo.Name = "lashowInfo";
            this.lashowInfo.Size = new Size(54, 17);
            this.lashowInfo.TabIndex = 6;
            this.lashowInfo.Text = "D:\\1.jpg";
            // 
            // btnOk
            // 
            this.btnOk.BackColor = Color.FromArgb(0, 150, 252);
            this.btnOk.Cursor = Cursors.Hand;
            this.btnOk.FlatStyle = FlatStyle.Flat;
            this.btnOk.Font = new Font("Segoe UI", 8.25F);
            this.btnOk.ForeColor = Color.White;
            this.btnOk.Location = new Point(264, 204);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(79, 28);
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = CultureHelper.GetValue("Open");
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.BackColor = Color.White;
            this.btnConfirm.Cursor = Cursors.Hand;
            this.btnConfirm.FlatStyle = FlatStyle.Flat;
            this.btnConfirm.Font = new Font("Segoe UI", 8.25F);
            this.btnConfirm.ForeColor = Color.FromArgb(0, 150, 252);
            this.btnConfirm.Location = new Point(349, 206);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new Size(79, 25);
            this.btnConfirm.TabIndex = 5;
            this.btnConfirm.Text = CultureHelper.GetValue("Preview");
            this.btnConfirm.UseVisualStyleBackColor = false;
            this.btnConfirm.Click += new EventHandler(this.btnConfirm_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = Color.Transparent;
            this.label3.Font = new Font("微软雅黑", 13F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label3.ForeColor = Color.White;
            this.label3.Image = Res.button.normal.edit_w;
            this.label3.ImageAlign = ContentAlignment.MiddleLeft;
            this.label3.Location = new Point(5, 6);
            this.label3.Name = "label3";
            this.label3.Size = new Size(85, 19);
            this.label3.TabIndex = 1;
            this.label3.Text = "      本地交互";
            // 
            // picClosed
            // 
            this.picClosed.Image = Res.button.normal.wclosed;
            this.picClosed.Location = new Point(430, 1);
            this.picClosed.Name = "picClosed";
            this.picClosed.Size = new Size(32, 28);
            this.picClosed.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picClosed.TabIndex = 11;
            this.picClosed.TabStop = false;
            this.picClosed.Click += new EventHandler(this.picClosed_Click);
            this.picClosed.MouseLeave += new EventHandler(this.picClosed_MouseLeave);
            this.picClosed.MouseHover += new EventHandler(this.picClosed_MouseHover);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(33, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(152, 17);
            this.label1.TabIndex = 8;
            this.label1.Text = CultureHelper.GetValue("IsinteractInterrupt");
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = Color.FromArgb(233, 233, 233);
            this.flowLayoutPanel1.Controls.Add(this.lashowInfo);
            this.flowLayoutPanel1.Location = new Point(31, 38);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new Size(396, 43);
            this.flowLayoutPanel1.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(32, 116);
            this.label2.Name = "label2";
            this.label2.Size = new Size(152, 17);
            this.label2.TabIndex = 10;
            this.label2.Text = CultureHelper.GetValue("IsinteractDownloadShowInfo");
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoScroll = true;
            this.flowLayoutPanel2.BackColor = Color.FromArgb(233, 233, 233);
            this.flowLayoutPanel2.Controls.Add(this.laInfo2);
            this.flowLayoutPanel2.Location = new Point(31, 140);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new Size(396, 43);
            this.flowLayoutPanel2.TabIndex = 11;
            // 
            // laInfo2
            // 
            this.laInfo2.AutoSize = true;
            this.laInfo2.ForeColor = Color.FromArgb(102, 102, 102);
            this.laInfo2.Location = new Point(3, 5);
            this.laInfo2.Margin = new Padding(3, 5, 6, 0);
            this.laInfo2.Name = "laInfo2";
            this.laInfo2.Size = new Size(63, 17);
            this.laInfo2.TabIndex = 6;
            this.laInfo2.Text = "D:\\XX.jpg";
            // 
            // FrmIsinteractDownload
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0, 150, 252);
            this.ClientSize = new Size(463, 281);
            this.Controls.Add(this.picClosed);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.panel1);
            this.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.Name = "FrmIsinteractDownload";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmSearchkey";
            this.FormClosed += new FormClosedEventHandler(this.FrmLocalInteractionLoading_FormClosed);
            this.Load += new EventHandler(this.FrmFileRepaire_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClosed)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
