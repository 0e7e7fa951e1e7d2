namespace ixvatro.torvenex.winform.Frm
{
    partial class FrmFileImage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picFileImg;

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
            this.picFileImg = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picFileImg)).BeginInit();
            this.SuspendLayout();
            // 
            // picFileImg
            // 
            this.picFileImg.BackColor = System.Drawing.Color.Transparent;
            this.picFileImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picFileImg.Location = new System.Drawing.Point(0, 0);
            this.picFileImg.Name = "picFileImg";
            this.picFileImg.Size = new System.Drawing.Size(589, 368);
            this.picFileImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picFileImg.TabIndex = 0;
            this.picFileImg.TabStop = false;
            // 
            // FrmFileImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(5F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(589, 368);
            this.Controls.Add(this.picFileImg);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = "FrmFileImage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "FrmFileImage";
            this.TransparencyKey = System.Drawing.Color.White;
            this.Load += new System.EventHandler(this.FrmFileImage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picFileImg)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
