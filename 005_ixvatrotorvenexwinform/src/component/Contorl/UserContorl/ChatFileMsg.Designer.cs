namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    partial class ChatFileMsg
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.radPanel1 = new Telerik.WinControls.UI.RadPanel();
            this.picFileType = new System.Windows.Forms.PictureBox();
            this.laFileName = new System.Windows.Forms.Label();
            this.laFileSize = new System.Windows.Forms.Label();
            this.FileTaskProgress = new Telerik.WinControls.UI.RadProgressBar();
            this.panel1 = new System.Windows.Forms.Panel();
            this.laStatus = new System.Windows.Forms.Label();
            this.laOpFile = new System.Windows.Forms.Label();
            this.laOpFolder = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.radPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radPanel1
            // 
            this.radPanel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.radPanel1.Controls.Add(this.picFileType);
            this.radPanel1.Controls.Add(this.laFileName);
            this.radPanel1.Controls.Add(this.laFileSize);
            this.radPanel1.Controls.Add(this.FileTaskProgress);
            this.radPanel1.Controls.Add(this.panel1);
            this.radPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanel1.Location = new System.Drawing.Point(0, 0);
            this.radPanel1.Name = "radPanel1";
            this.radPanel1.Size = new System.Drawing.Size(310, 90);
            this.radPanel1.TabIndex = 0;
            this.radPanel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PanFile_MouseClick);
            // 
            // picFileType
            // 
            this.picFileType.Location = new System.Drawing.Point(8, 8);
            this.picFileType.Name = "picFileType";
            this.picFileType.Size = new System.Drawing.Size(48, 48);
            this.picFileType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picFileType.TabIndex = 0;
            this.picFileType.TabStop = false;
            // 
            // laFileName
            // 
            this.laFileName.AutoEllipsis = true;
            this.laFileName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laFileName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.laFileName.Location = new System.Drawing.Point(64, 10);
            this.laFileName.Name = "laFileName";
            this.laFileName.Size = new System.Drawing.Size(238, 18);
            this.laFileName.TabIndex = 1;
            this.laFileName.MouseHover += new System.EventHandler(this.laFileName_MouseHover);
            // 
            // laFileSize
            // 
            this.laFileSize.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laFileSize.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.laFileSize.Location = new System.Drawing.Point(64, 32);
            this.laFileSize.Name = "laFileSize";
            this.laFileSize.Size = new System.Drawing.Size(238, 18);
            this.laFileSize.TabIndex = 2;
            // 
            // FileTaskProgress
            // 
            this.FileTaskProgress.Location = new System.Drawing.Point(8, 60);
            this.FileTaskProgress.Name = "FileTaskProgress";
            this.FileTaskProgress.Size = new System.Drawing.Size(294, 3);
            this.FileTaskProgress.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.laStatus);
            this.panel1.Controls.Add(this.laOpFile);
            this.panel1.Controls.Add(this.laOpFolder);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 62);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(310, 28);
            this.panel1.TabIndex = 4;
            this.panel1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.PanFile_MouseClick);
            // 
            // laStatus
            // 
            this.laStatus.AutoSize = true;
            this.laStatus.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laStatus.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.laStatus.Location = new System.Drawing.Point(8, 7);
            this.laStatus.Name = "laStatus";
            this.laStatus.TabIndex = 0;
            // 
            // laOpFile
            // 
            this.laOpFile.AutoSize = true;
            this.laOpFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.laOpFile.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laOpFile.Location = new System.Drawing.Point(201, 7);
            this.laOpFile.Name = "laOpFile";
            this.laOpFile.TabIndex = 1;
            this.laOpFile.Click += new System.EventHandler(this.laOpFile_Click);
            // 
            // laOpFolder
            // 
            this.laOpFolder.AutoSize = true;
            this.laOpFolder.Cursor = System.Windows.Forms.Cursors.Hand;
            this.laOpFolder.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laOpFolder.Location = new System.Drawing.Point(233, 7);
            this.laOpFolder.Name = "laOpFolder";
            this.laOpFolder.TabIndex = 2;
            this.laOpFolder.Click += new System.EventHandler(this.laOpFolder_Click);
            // 
            // ChatFileMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.radPanel1);
            this.Name = "ChatFileMsg";
            this.Size = new System.Drawing.Size(310, 90);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.radPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label laFileName;
        private System.Windows.Forms.Label laFileSize;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private System.Windows.Forms.ToolTip toolTip1;
        private Telerik.WinControls.UI.RadPanel radPanel1;
        private Telerik.WinControls.RoundRectShape roundRectShape1;
        private Telerik.WinControls.ChamferedRectShape chamferedRectShape1;
        private Telerik.WinControls.OldShapeEditor.CustomShape customShape1;
        private Telerik.WinControls.Tests.DonutShape donutShape1;
        private Telerik.WinControls.Tests.MediaShape mediaShape1;
        private Telerik.WinControls.EllipseShape ellipseShape1;
        private Telerik.WinControls.UI.OfficeShape officeShape1;
        private System.Windows.Forms.PictureBox picFileType;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label laStatus;
        private Telerik.WinControls.UI.RadProgressBar FileTaskProgress;
        private System.Windows.Forms.Label laOpFolder;
        private System.Windows.Forms.Label laOpFile;
    }
}
