namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    partial class PelrafenSystemMsg
    {
        private void InitializeComponent()
        {
            this.radPanSystemPan = new Telerik.WinControls.UI.RadPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.laSystemTitle = new System.Windows.Forms.Label();
            this.laSendTime = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.laPelrafenSystemInfo = new System.Windows.Forms.Label();
            this.laGetSystemInfo = new System.Windows.Forms.Label();
            this.radPanSystemPan.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // radPanSystemPan
            // 
            this.radPanSystemPan.BackColor = System.Drawing.Color.WhiteSmoke;
            this.radPanSystemPan.Controls.Add(this.panel1);
            this.radPanSystemPan.Controls.Add(this.laSystemTitle);
            this.radPanSystemPan.Controls.Add(this.laSendTime);
            this.radPanSystemPan.Controls.Add(this.flowLayoutPanel1);
            this.radPanSystemPan.Controls.Add(this.laGetSystemInfo);
            this.radPanSystemPan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radPanSystemPan.Location = new System.Drawing.Point(0, 0);
            this.radPanSystemPan.Name = "radPanSystemPan";
            this.radPanSystemPan.Size = new System.Drawing.Size(480, 125);
            this.radPanSystemPan.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(3, 125);
            this.panel1.TabIndex = 0;
            // 
            // laSystemTitle
            // 
            this.laSystemTitle.AutoEllipsis = true;
            this.laSystemTitle.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laSystemTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(51)))), ((int)(((byte)(51)))), ((int)(((byte)(51)))));
            this.laSystemTitle.Location = new System.Drawing.Point(15, 10);
            this.laSystemTitle.Name = "laSystemTitle";
            this.laSystemTitle.Size = new System.Drawing.Size(280, 20);
            this.laSystemTitle.TabIndex = 1;
            // 
            // laSendTime
            // 
            this.laSendTime.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laSendTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(153)))), ((int)(((byte)(153)))), ((int)(((byte)(153)))));
            this.laSendTime.Location = new System.Drawing.Point(300, 10);
            this.laSendTime.Name = "laSendTime";
            this.laSendTime.Size = new System.Drawing.Size(170, 20);
            this.laSendTime.TabIndex = 2;
            this.laSendTime.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.laPelrafenSystemInfo);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(15, 38);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(455, 40);
            this.flowLayoutPanel1.TabIndex = 3;
            // 
            // laPelrafenSystemInfo
            // 
            this.laPelrafenSystemInfo.AutoSize = true;
            this.laPelrafenSystemInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laPelrafenSystemInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.laPelrafenSystemInfo.Margin = new System.Windows.Forms.Padding(0);
            this.laPelrafenSystemInfo.MaximumSize = new System.Drawing.Size(455, 0);
            this.laPelrafenSystemInfo.Name = "laPelrafenSystemInfo";
            this.laPelrafenSystemInfo.TabIndex = 0;
            // 
            // laGetSystemInfo
            // 
            this.laGetSystemInfo.AutoSize = true;
            this.laGetSystemInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.laGetSystemInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.laGetSystemInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.laGetSystemInfo.Location = new System.Drawing.Point(15, 95);
            this.laGetSystemInfo.Name = "laGetSystemInfo";
            this.laGetSystemInfo.TabIndex = 4;
            this.laGetSystemInfo.Click += new System.EventHandler(this.laGetSystemInfo_Click);
            // 
            // PelrafenSystemMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.radPanSystemPan);
            this.Name = "PelrafenSystemMsg";
            this.Size = new System.Drawing.Size(480, 125);
            this.Load += new System.EventHandler(this.PelrafenSystemMsg_Load);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.radPanSystemPan.ResumeLayout(false);
            this.radPanSystemPan.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
