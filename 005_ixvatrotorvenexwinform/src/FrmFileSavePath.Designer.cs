namespace ixvatro.torvenex.winform
{
    partial class FrmFileSavePath
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmFileSavePath));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.visualStudio2012LightTheme1 = new Telerik.WinControls.Themes.VisualStudio2012LightTheme();
            this.butOK = new System.Windows.Forms.Button();
            this.butCancel = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label6 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.radWaitingBar1 = new Telerik.WinControls.UI.RadWaitingBar();
            this.dotsSpinnerWaitingBarIndicatorElement1 = new Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement();
            this.btnP = new System.Windows.Forms.Button();
            this.btnE = new System.Windows.Forms.Button();
            this.laShowtatile = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label1 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label2 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label3 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label4 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panelContent = new System.Windows.Forms.Panel();
            this.treeFolderInfoP = new System.Windows.Forms.TreeView();
            this.treeFolderInfoE = new System.Windows.Forms.TreeView();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar1)).BeginInit();
            this.panelContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "foldere.png");
            this.imageList1.Images.SetKeyName(1, "folderp.png");
            // 
            // butOK
            // 
            this.butOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.butOK.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.butOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butOK.ForeColor = System.Drawing.Color.White;
            this.butOK.Location = new System.Drawing.Point(509, 332);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(76, 28);
            this.butOK.TabIndex = 4;
            this.butOK.Text = "确定";
            this.butOK.UseVisualStyleBackColor = false;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butCancel
            // 
            this.butCancel.BackColor = System.Drawing.Color.White;
            this.butCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butCancel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.butCancel.Location = new System.Drawing.Point(425, 332);
            this.butCancel.Name = "butCancel";
            this.butCancel.Size = new System.Drawing.Size(78, 28);
            this.butCancel.TabIndex = 3;
            this.butCancel.Text = "取消";
            this.butCancel.UseVisualStyleBackColor = false;
            this.butCancel.Visible = false;
            this.butCancel.Click += new System.EventHandler(this.butCancel_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::ixvatro.torvenex.winform.Res.button.normal.wclosed;
            this.pictureBox2.Location = new System.Drawing.Point(568, -1);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 28);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 13;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.picClosed_Click);
            this.pictureBox2.MouseLeave += new System.EventHandler(this.picClosed_MouseLeave);
            this.pictureBox2.MouseHover += new System.EventHandler(this.picClosed_MouseHover);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::ixvatro.torvenex.winform.Res.button.normal.wmin;
            this.pictureBox3.Location = new System.Drawing.Point(536, -1);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 28);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 12;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Click += new System.EventHandler(this.picMined_Click);
            this.pictureBox3.MouseLeave += new System.EventHandler(this.picMined_MouseLeave);
            this.pictureBox3.MouseHover += new System.EventHandler(this.picMined_MouseHover);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Image = global::ixvatro.torvenex.winform.Res.button.normal.tran_w;
            this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.Location = new System.Drawing.Point(6, 6);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(55, 19);
            this.label6.TabIndex = 7;
            this.label6.Text = "     移动";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.radWaitingBar1);
            this.panel1.Controls.Add(this.btnP);
            this.panel1.Controls.Add(this.btnE);
            this.panel1.Controls.Add(this.butOK);
            this.panel1.Controls.Add(this.laShowtatile);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.panelContent);
            this.panel1.Controls.Add(this.butCancel);
            this.panel1.Location = new System.Drawing.Point(1, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(598, 371);
            this.panel1.TabIndex = 5;
            // 
            // radWaitingBar1
            // 
            this.radWaitingBar1.Font = new System.Drawing.Font("微软雅黑", 8.25F);
            this.radWaitingBar1.Location = new System.Drawing.Point(11, 17);
            this.radWaitingBar1.Name = "radWaitingBar1";
            this.radWaitingBar1.Size = new System.Drawing.Size(574, 304);
            this.radWaitingBar1.TabIndex = 6;
            this.radWaitingBar1.Text = "radWaitingBar1";
            this.radWaitingBar1.Visible = false;
            this.radWaitingBar1.WaitingIndicators.Add(this.dotsSpinnerWaitingBarIndicatorElement1);
            this.radWaitingBar1.WaitingSpeed = 100;
            this.radWaitingBar1.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.DotsSpinner;
            // 
            // dotsSpinnerWaitingBarIndicatorElement1
            // 
            this.dotsSpinnerWaitingBarIndicatorElement1.ElementColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(200)))), ((int)(((byte)(200)))));
            this.dotsSpinnerWaitingBarIndicatorElement1.Name = "dotsSpinnerWaitingBarIndicatorElement1";
            // 
            // btnP
            // 
            this.btnP.BackColor = System.Drawing.Color.White;
            this.btnP.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.btnP.Location = new System.Drawing.Point(505, 22);
            this.btnP.Name = "btnP";
            this.btnP.Size = new System.Drawing.Size(79, 28);
            this.btnP.TabIndex = 6;
            this.btnP.Text = "个人文件";
            this.btnP.UseVisualStyleBackColor = false;
            this.btnP.Click += new System.EventHandler(this.btnP_Click);
            // 
            // btnE
            // 
            this.btnE.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.btnE.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.btnE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnE.ForeColor = System.Drawing.Color.White;
            this.btnE.Location = new System.Drawing.Point(426, 22);
            this.btnE.Name = "btnE";
            this.btnE.Size = new System.Drawing.Size(79, 28);
            this.btnE.TabIndex = 5;
            this.btnE.Text = "企业文件";
            this.btnE.UseVisualStyleBackColor = false;
            this.btnE.Click += new System.EventHandler(this.btnE_Click);
            // 
            // laShowtatile
            // 
            this.laShowtatile.AutoSize = true;
            this.laShowtatile.Font = new System.Drawing.Font("微软雅黑", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.laShowtatile.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.laShowtatile.Location = new System.Drawing.Point(10, 17);
            this.laShowtatile.Name = "laShowtatile";
            this.laShowtatile.Size = new System.Drawing.Size(114, 19);
            this.laShowtatile.TabIndex = 0;
            this.laShowtatile.Text = "选择目标文件夹";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.Location = new System.Drawing.Point(15, 320);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(570, 1);
            this.label1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.label2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.Location = new System.Drawing.Point(15, 50);
            this.label2.Margin = new System.Windows.Forms.Padding(0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(1, 270);
            this.label2.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label3.Location = new System.Drawing.Point(15, 50);
            this.label3.Margin = new System.Windows.Forms.Padding(0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(570, 1);
            this.label3.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.label4.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label4.Location = new System.Drawing.Point(584, 50);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(1, 270);
            this.label4.TabIndex = 3;
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.treeFolderInfoP);
            this.panelContent.Controls.Add(this.treeFolderInfoE);
            this.panelContent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.panelContent.Location = new System.Drawing.Point(13, 50);
            this.panelContent.Margin = new System.Windows.Forms.Padding(0);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(572, 270);
            this.panelContent.TabIndex = 1;
            // 
            // treeFolderInfoP
            // 
            this.treeFolderInfoP.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeFolderInfoP.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeFolderInfoP.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeFolderInfoP.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.treeFolderInfoP.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.treeFolderInfoP.ImageIndex = 1;
            this.treeFolderInfoP.ImageList = this.imageList1;
            this.treeFolderInfoP.ItemHeight = 23;
            this.treeFolderInfoP.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.treeFolderInfoP.Location = new System.Drawing.Point(0, 0);
            this.treeFolderInfoP.Name = "treeFolderInfoP";
            this.treeFolderInfoP.SelectedImageIndex = 1;
            this.treeFolderInfoP.Size = new System.Drawing.Size(572, 270);
            this.treeFolderInfoP.TabIndex = 5;
            this.treeFolderInfoP.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFolderInfo_BeforeExpand);
            // 
            // treeFolderInfoE
            // 
            this.treeFolderInfoE.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeFolderInfoE.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeFolderInfoE.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeFolderInfoE.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.treeFolderInfoE.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.treeFolderInfoE.ImageIndex = 0;
            this.treeFolderInfoE.ImageList = this.imageList1;
            this.treeFolderInfoE.ItemHeight = 23;
            this.treeFolderInfoE.LineColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.treeFolderInfoE.Location = new System.Drawing.Point(0, 0);
            this.treeFolderInfoE.Name = "treeFolderInfoE";
            this.treeFolderInfoE.SelectedImageIndex = 0;
            this.treeFolderInfoE.Size = new System.Drawing.Size(572, 270);
            this.treeFolderInfoE.TabIndex = 4;
            this.treeFolderInfoE.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeFolderInfo_BeforeExpand);
            // 
            // FrmFileSavePath
            // 
            this.AcceptButton = this.butOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.CancelButton = this.butCancel;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFileSavePath";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "移动";
            this.Load += new System.EventHandler(this.FrmFileSavePath_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radWaitingBar1)).EndInit();
            this.panelContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion      
        private ixvatro.torvenex.winform.component.PelrafenLabel laShowtatile;
        private System.Windows.Forms.Button butCancel;
        private Telerik.WinControls.Themes.VisualStudio2012LightTheme visualStudio2012LightTheme1;
        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Panel panel1;
        private ixvatro.torvenex.winform.component.PelrafenLabel label6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panelContent;
        private System.Windows.Forms.TreeView treeFolderInfoE;
        private ixvatro.torvenex.winform.component.PelrafenLabel label4;
        private ixvatro.torvenex.winform.component.PelrafenLabel label3;
        private ixvatro.torvenex.winform.component.PelrafenLabel label2;
        private ixvatro.torvenex.winform.component.PelrafenLabel label1;
        private System.Windows.Forms.Button btnP;
        private System.Windows.Forms.Button btnE;
        private System.Windows.Forms.TreeView treeFolderInfoP;
        private Telerik.WinControls.UI.RadWaitingBar radWaitingBar1;
        private Telerik.WinControls.UI.DotsSpinnerWaitingBarIndicatorElement dotsSpinnerWaitingBarIndicatorElement1;
    }
}
