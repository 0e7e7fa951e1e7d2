namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    partial class CountryControl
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
            this.panContnent = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panCountryList = new System.Windows.Forms.Panel();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panContnent
            // 
            this.panContnent.Dock = System.Windows.Forms.DockStyle.Top;
            this.panContnent.Location = new System.Drawing.Point(0, 0);
            this.panContnent.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panContnent.Name = "panContnent";
            this.panContnent.Size = new System.Drawing.Size(346, 40);
            this.panContnent.TabIndex = 0;
            this.panContnent.MouseHover += new System.EventHandler(this.CountryControl_MouseHover);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.label2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 40);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(346, 11);
            this.panel2.TabIndex = 1;
            this.panel2.MouseHover += new System.EventHandler(this.CountryControl_MouseHover);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(221, 221, 221);
            this.label2.Location = new System.Drawing.Point(20, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(300, 1);
            this.label2.TabIndex = 0;
            this.label2.Tag = "100";
            this.label2.MouseHover += new System.EventHandler(this.CountryControl_MouseHover);
            // 
            // panCountryList
            // 
            this.panCountryList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panCountryList.Location = new System.Drawing.Point(0, 51);
            this.panCountryList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panCountryList.Name = "panCountryList";
            this.panCountryList.Size = new System.Drawing.Size(346, 119);
            this.panCountryList.TabIndex = 2;
            this.panCountryList.MouseHover += new System.EventHandler(this.CountryControl_MouseHover);
            // 
            // CountryControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panCountryList);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panContnent);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "CountryControl";
            this.Size = new System.Drawing.Size(346, 170);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panContnent;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panCountryList;
    }
}
