/*
 * Shows a small borderless progress dialog while the local file of a TaskEntity is uploaded again,
 * then closes itself. Load starts a worker thread that uploads the file for the task passed to the
 * constructor. A one-second Windows Forms timer on the UI thread polls the shared percentage in
 * MyCache.repaireNum and the isClose and isUpLoadOk flags. The worker only writes those flags. The
 * timer tick updates the labels, shows the success message and closes the form. init in the
 * constructor starts the timer before Load launches the upload.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using System.Data;
using System.IO;
using ixvatro.torvenex.winform.core;
using ixvatro.component;
using ixvatro.torvenex.repository.model;




namespace ixvatro.torvenex.winform
{
    public class FrmFileRepaire : ixvatro.torvenex.winform.component.skin.RadSkinMain
    {
        private const int WM_NCHITTEST = 0x0084;
        private const int WM_NCLBUTTONDBLCLK = 0x00A3;
        private const int HTCLIENT = 1;
        private const int HTCAPTION = 2;

        private static ixvatro.torvenex.winform.core.BaseOpreator _opreatorDoc
                = ixvatro.torvenex.winform.core.BaseOpreator.CIOpreatorFLogic();
        public static string ReName = string.Empty;
        #region  成员变量
        /// <summary>
        /// Set by the constructor and handed to the worker thread in FrmFileRepaire_Load as the
        /// thread's start argument.
        /// </summary>
        private TaskEntity taskEntity { get; set; }
        /// <summary>
        /// Written by the worker thread when the upload attempt ends, whether it succeeded or not;
        /// the timer tick reads it as the signal to close.
        /// </summary>
        private bool isClose = false;
        /// <summary>
        /// True only after ChunkedUpload or UploadSingle returned without throwing; it decides
        /// whether the tick shows 100% and the success message.
        /// </summary>
        private bool isUpLoadOk = false;

        /// <summary>
        /// 定时器
        /// </summary>
        private System.Windows.Forms.Timer taskTimer = new System.Windows.Forms.Timer();
        private FileServiceLogic fileLogic
            =  ixvatro.torvenex.winform.core.FileServiceLogic.CIFileServiceLogic();
        #endregion

        #region

        /// <summary>
        /// Builds the controls, starts the polling timer, then stores the task; the task is read
        /// later, when Load starts the upload thread.
        /// </summary>
        public FrmFileRepaire(TaskEntity task)
        {
            InitializeComponent();
            init();
            taskEntity = task;
            LoadControlsText();
            this.Icon = new Icon(MyCache.sysIconPath);
        }

        private void LoadControlsText()
        {
            this.label2.Text = CultureHelper.GetValue("RepaireCompleted");
            this.label6.Text = "     " + CultureHelper.GetValue("Repaire");
        }

        /// <summary>
        /// Each call adds another Tick subscription, so more than one call would run TaskTimeEvent
        /// several times per tick; the constructor calls it once.
        /// </summary>
        public void init()
        {
            taskTimer.Stop();
            this.label1.Text = "0%";
            taskTimer.Tick += new EventHandler(TaskTimeEvent);
            taskTimer.Interval = 1000;
            taskTimer.Start();
        }

        #region  定时器获取任务进度情况
        /// <summary>
        /// 定时获取任务进度
        /// </summary>
        /// <param name="taskTimeObject">Object对象</param>
        /// <param name="taskTimeEventArgs">事件参数</param>
        public void TaskTimeEvent(object taskTimeObject, EventArgs taskTimeEventArgs)
        {
            // Stopped for the length of the tick, so a tick that blocks on a message box is not
            // entered again. It is restarted at the end unless the form closes.
            taskTimer.Stop();
            // Only positive progress is shown, with at most two decimals: 42.5 becomes "42.5%" and
            // 0.5 becomes ".5%"; at 0 the label keeps its "0%" text.
            if (MyCache.repaireNum > 0) { this.label1.Text = MyCache.repaireNum.ToString("#.##") + "%"; }
            // Once the worker has finished, the form closes on this tick. The success message
            // appears only for a completed upload; otherwise the form closes without a message
            // here.
            if (isClose)
            {
                if (isUpLoadOk)
                {
                    this.label1.Text = "100%";
                    _opreatorDoc.ShowMsgInfo("RepaireUploadSuccess", "Information", true);
                }
                this.Close();
                return;
            }

            taskTimer.Start();
        }
        #endregion
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics, panel1.ClientRectangle,
                       Color.LightSeaGreen, 1, ButtonBorderStyle.Solid, // 左边
                       Color.LightSeaGreen, 1, ButtonBorderStyle.Solid, // 上边
                       Color.LightSeaGreen, 1, ButtonBorderStyle.Solid, // 右边
                       Color.LightSeaGreen, 1, ButtonBorderStyle.Solid);//底边
        }

        /// <summary>
        /// Reporting the client area as caption lets the borderless form be dragged from any point,
        /// and swallowing the caption double-click keeps Windows from maximizing or restoring it.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCHITTEST:
                    this.DefWndProc(ref m);
                    if (m.Result.ToInt32() == HTCLIENT)
                        m.Result = (IntPtr)HTCAPTION;
                    return;
                case WM_NCLBUTTONDBLCLK:
                    return;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        /// <summary>
        /// Stops polling so no further tick runs for the closed form.
        /// </summary>
        private void FrmLocalInteractionLoading_FormClosed(object sender, FormClosedEventArgs e)
        {
            taskTimer.Stop();
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        private void UpLoadFile(object fileEntity)
        {
            try
            {
                // Runs on the worker thread with the task as its start argument; the path is
                // LocalPath and FileName joined with no separator, so LocalPath needs a trailing
                // separator.
                TaskEntity mTaskEntity = fileEntity as TaskEntity;
                FileInfo sampleFileInfo = new FileInfo((mTaskEntity).LocalPath + (mTaskEntity).FileName);
                // Files larger than MyCache.UploadSpeedLimitB bytes go through ChunkedUpload,
                // others through UploadSingle; with a limit of 1,048,576, a 2,000,000-byte file is
                // chunked and a 1,048,576-byte file is sent whole.
                if (ixvatro.torvenex.winform.component.MyCache.UploadSpeedLimitB < sampleFileInfo.Length)
                { fileLogic.ChunkedUpload(mTaskEntity, sampleFileInfo, false, 0, mTaskEntity.FileId, mTaskEntity.Version, true); }
                else { fileLogic.UploadSingle(sampleFileInfo, mTaskEntity.ParentFolderId, mTaskEntity.FileType, true
                    , mTaskEntity.FileName, mTaskEntity.FileMd5, mTaskEntity.FileId, mTaskEntity.Version, true, mTaskEntity.ShareId); }
                // Resets the shared percentage so the tick, which shows only values above zero,
                // stops showing the old figure.
                ixvatro.torvenex.winform.component.MyCache.repaireNum = 0;
                this.isUpLoadOk = true;
            }
            catch (Exception ex)
            {
                string errInfo = ex.Message;
                // Only an exception whose message is exactly "errorSaveFile" shows the failure
                // message; any other exception is dropped and isUpLoadOk keeps its value.
                if (errInfo == "errorSaveFile")
                {
                    this.isUpLoadOk = false;
                    _opreatorDoc.ShowMsgInfo("RepaireUploadFalid", "Information", true);
                }
            }
            // Reached after success or after any caught exception, so the dialog closes on the
            // next tick either way.
            this.isClose = true;
        }

        #endregion

        private void FrmFileRepaire_Load(object sender, EventArgs e)
        {
            this.BackColor = ixvatro.torvenex.winform.component.MyCache.SystemThemeColor;
            this.label6.BackColor = ixvatro.torvenex.winform.component.MyCache.SystemThemeColor;
            // The upload runs off the UI thread so the form keeps painting and the timer keeps
            // ticking.
            Thread th = new Thread(UpLoadFile);
            th.Start(taskEntity);
        }

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private PelrafenLabel label6;
        private Panel panel2;
        private PelrafenLabel label2;
        private PelrafenLabel label1;
        private PictureBox pictureBox1;
        private PelrafenLabel label3;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a header label over a white panel that holds the loading image and the status
        /// and percentage labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.label3 = new PelrafenLabel();
            this.pictureBox1 = new PictureBox();
            this.label2 = new PelrafenLabel();
            this.label1 = new PelrafenLabel();
            this.label6 = new PelrafenLabel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Location = new Point(0, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(440, 94);
            this.panel1.TabIndex = 5;
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            // 
            // panel2
            // 
            this.panel2.BackColor = Color.White;
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(440, 94);
            this.panel2.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.BackColor = Color.Black;
            this.label3.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Pixel);
            this.label3.Location = new Point(0, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(440, 1);
            this.label3.TabIndex = 6;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.None;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = Res.status.loadingRes.loading;
            this.pictureBox1.Location = new Point(110, 32);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(31, 32);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Font = new Font("微软雅黑", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = Color.Black;
            this.label2.Location = new Point(153, 37);
            this.label2.Name = "label2";
            this.label2.Size = new Size(151, 19);
            this.label2.TabIndex = 1;
            this.label2.Text = "覆盖文件上传中...已完成";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = Color.Transparent;
            this.label1.Font = new Font("微软雅黑", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = Color.Black;
            this.label1.Location = new Point(304, 37);
            this.label1.Name = "label1";
            this.label1.Size = new Size(29, 19);
            this.label1.TabIndex = 2;
            this.label1.Text = "0%";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new Font("微软雅黑", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = Color.White;
            this.label6.Image = Res.button.normal.edit_d;
            this.label6.ImageAlign = ContentAlignment.MiddleLeft;
            this.label6.Location = new Point(4, 3);
            this.label6.Name = "label6";
            this.label6.Size = new Size(81, 19);
            this.label6.TabIndex = 6;
            this.label6.Text = "     覆盖上传";
            // 
            // FrmFileRepaire
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.LightGray;
            this.ClientSize = new Size(440, 121);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panel1);
            this.Name = "FrmFileRepaire";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmSearchkey";
            this.FormClosed += new FormClosedEventHandler(this.FrmLocalInteractionLoading_FormClosed);
            this.Load += new EventHandler(this.FrmFileRepaire_Load);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
