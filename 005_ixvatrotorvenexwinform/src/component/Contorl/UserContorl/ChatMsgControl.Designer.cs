namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    partial class ChatMsgControl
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
            this.flpanMsg = new System.Windows.Forms.FlowLayoutPanel();
            this.laMsg = new System.Windows.Forms.Label();
            this.flpanMsg.SuspendLayout();
            this.SuspendLayout();
            // 
            // flpanMsg
            // 
            this.flpanMsg.BackColor = System.Drawing.Color.WhiteSmoke;
            this.flpanMsg.Controls.Add(this.laMsg);
            this.flpanMsg.Dock = System.Windows.Forms.DockStyle.Top;
            this.flpanMsg.Location = new System.Drawing.Point(0, 0);
            this.flpanMsg.Name = "flpanMsg";
            this.flpanMsg.Size = new System.Drawing.Size(315, 18);
            this.flpanMsg.TabIndex = 0;
            this.flpanMsg.MouseClick += new System.Windows.Forms.MouseEventHandler(this.flpanMsg_MouseClick);
            // 
            // laMsg
            // 
            this.laMsg.AutoSize = true;
            this.laMsg.BackColor = System.Drawing.Color.Transparent;
            this.laMsg.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.laMsg.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laMsg.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laMsg.Location = new System.Drawing.Point(5, 0);
            this.laMsg.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.laMsg.Name = "laMsg";
            this.laMsg.Size = new System.Drawing.Size(0, 17);
            this.laMsg.TabIndex = 0;
            this.laMsg.MouseClick += new System.Windows.Forms.MouseEventHandler(this.flpanMsg_MouseClick);
            // 
            // ChatMsgControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.flpanMsg);
            this.Name = "ChatMsgControl";
            this.Size = new System.Drawing.Size(315, 19);
            this.flpanMsg.ResumeLayout(false);
            this.flpanMsg.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.FlowLayoutPanel flpanMsg;
        private System.Windows.Forms.Label laMsg;
    }
}
