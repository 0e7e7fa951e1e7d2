namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    partial class GroupPersonnelList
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
            this.SuspendLayout();
            // 
            // GroupPersonnelList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "GroupPersonnelList";
            this.Size = new System.Drawing.Size(337, 390);
            this.ResumeLayout(false);
        }
    }
}
