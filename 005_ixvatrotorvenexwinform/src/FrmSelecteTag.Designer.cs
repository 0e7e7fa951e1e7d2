namespace ixvatro.torvenex.winform
{
    partial class FrmSelecteTag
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
            this.btnOk = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.lblTitle = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelLibTags = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenPanel();
            this.lblFileName = new System.Windows.Forms.Label();
            this.picFileIcon = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnAddTag = new System.Windows.Forms.Button();
            this.txtNewTagName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.panelFileTags = new ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenPanel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFileIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(334, 432);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(79, 28);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ixvatro.torvenex.winform.Res.button.normal.wclosed;
            this.pictureBox2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pictureBox2.Location = new System.Drawing.Point(410, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 28);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 23;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new System.EventHandler(this.pictureBox2_Click);
            this.pictureBox2.MouseLeave += new System.EventHandler(this.pictureBox2_MouseLeave);
            this.pictureBox2.MouseHover += new System.EventHandler(this.pictureBox2_MouseHover);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.ForeColor = System.Drawing.Color.White;
            this.lblTitle.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblTitle.Location = new System.Drawing.Point(4, 5);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(61, 19);
            this.lblTitle.TabIndex = 4;
            this.lblTitle.Text = "文件标签";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panelLibTags);
            this.panel1.Controls.Add(this.lblFileName);
            this.panel1.Controls.Add(this.picFileIcon);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Controls.Add(this.btnAddTag);
            this.panel1.Controls.Add(this.txtNewTagName);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panelFileTags);
            this.panel1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panel1.Location = new System.Drawing.Point(1, 30);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(440, 470);
            this.panel1.TabIndex = 8;
            // 
            // panelLibTags
            // 
            this.panelLibTags.AutoScroll = true;
            this.panelLibTags.BackColor = System.Drawing.Color.Transparent;
            this.panelLibTags.BorderBottomWith = 0;
            this.panelLibTags.borderColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.panelLibTags.BorderLeftWith = 0;
            this.panelLibTags.BorderRightWith = 0;
            this.panelLibTags.BorderToptWith = 0;
            this.panelLibTags.Location = new System.Drawing.Point(25, 150);
            this.panelLibTags.Name = "panelLibTags";
            this.panelLibTags.Size = new System.Drawing.Size(388, 272);
            this.panelLibTags.TabIndex = 5;
            this.panelLibTags.Paint += new System.Windows.Forms.PaintEventHandler(this.panelLibTags_Paint);
            // 
            // lblFileName
            // 
            this.lblFileName.AutoEllipsis = true;
            this.lblFileName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblFileName.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.lblFileName.Location = new System.Drawing.Point(75, 28);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(280, 17);
            this.lblFileName.TabIndex = 7;
            this.lblFileName.Text = "从标签库中选择";
            // 
            // picFileIcon
            // 
            this.picFileIcon.Location = new System.Drawing.Point(24, 10);
            this.picFileIcon.Name = "picFileIcon";
            this.picFileIcon.Size = new System.Drawing.Size(48, 48);
            this.picFileIcon.TabIndex = 6;
            this.picFileIcon.TabStop = false;
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label1.Location = new System.Drawing.Point(25, 132);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(371, 15);
            this.label1.TabIndex = 4;
            this.label1.Text = "从标签库中选择";
            // 
            // btnAddTag
            // 
            this.btnAddTag.BackColor = System.Drawing.Color.White;
            this.btnAddTag.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddTag.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddTag.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.btnAddTag.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.btnAddTag.Location = new System.Drawing.Point(334, 95);
            this.btnAddTag.Name = "btnAddTag";
            this.btnAddTag.Size = new System.Drawing.Size(79, 23);
            this.btnAddTag.TabIndex = 3;
            this.btnAddTag.Text = "添加";
            this.btnAddTag.UseVisualStyleBackColor = false;
            this.btnAddTag.Click += new System.EventHandler(this.btnAddTag_Click);
            // 
            // txtNewTagName
            // 
            this.txtNewTagName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtNewTagName.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.txtNewTagName.Location = new System.Drawing.Point(26, 95);
            this.txtNewTagName.MaxLength = 190;
            this.txtNewTagName.Name = "txtNewTagName";
            this.txtNewTagName.Size = new System.Drawing.Size(387, 23);
            this.txtNewTagName.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            this.label2.Location = new System.Drawing.Point(30, 70);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(120, 15);
            this.label2.TabIndex = 9;
            this.label2.Text = "请添加标签";
            // 
            // panelFileTags
            // 
            this.panelFileTags.AutoScroll = true;
            this.panelFileTags.BackColor = System.Drawing.Color.Transparent;
            this.panelFileTags.BorderBottomWith = 0;
            this.panelFileTags.borderColor = System.Drawing.Color.FromArgb(235, 235, 235);
            this.panelFileTags.BorderLeftWith = 0;
            this.panelFileTags.BorderRightWith = 0;
            this.panelFileTags.BorderToptWith = 0;
            this.panelFileTags.Location = new System.Drawing.Point(25, 67);
            this.panelFileTags.Name = "panelFileTags";
            this.panelFileTags.Size = new System.Drawing.Size(388, 23);
            this.panelFileTags.TabIndex = 8;
            this.panelFileTags.Paint += new System.Windows.Forms.PaintEventHandler(this.panelFileTags_Paint);
            // 
            // FrmSelecteTag
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.ClientSize = new System.Drawing.Size(442, 501);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Name = "FrmSelecteTag";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "标签";
            this.Load += new System.EventHandler(this.FrmSelecteTag_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picFileIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox txtNewTagName;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnAddTag;
        private System.Windows.Forms.Panel panel1;
        private ixvatro.torvenex.winform.component.PelrafenLabel lblTitle;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.PictureBox picFileIcon;
        private ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenPanel panelLibTags;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private ixvatro.torvenex.winform.component.Contorl.CustomControl.PelrafenPanel panelFileTags;
        private System.Windows.Forms.Label label2;
    }
}
