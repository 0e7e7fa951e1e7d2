namespace ixvatro.torvenex.winform.Frm
{
    partial class FrmIsinteractTranTask
    {
        private void InitializeComponent()
        {
            Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
            this.panTranTaskList = new System.Windows.Forms.Panel();
            this.radIsinteractList = new Telerik.WinControls.UI.RadGridView();
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.panTranTaskList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.radIsinteractList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radIsinteractList.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panTranTaskList
            // 
            this.panTranTaskList.Controls.Add(this.radIsinteractList);
            this.panTranTaskList.Location = new System.Drawing.Point(0, 82);
            this.panTranTaskList.Name = "panTranTaskList";
            this.panTranTaskList.Size = new System.Drawing.Size(720, 397);
            this.panTranTaskList.TabIndex = 21;
            // 
            // radIsinteractList
            // 
            this.radIsinteractList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radIsinteractList.Location = new System.Drawing.Point(0, 0);
            this.radIsinteractList.Margin = new System.Windows.Forms.Padding(0);
            this.radIsinteractList.MasterTemplate.AllowAddNewRow = false;
            this.radIsinteractList.MasterTemplate.AllowCellContextMenu = false;
            this.radIsinteractList.MasterTemplate.AllowColumnHeaderContextMenu = false;
            this.radIsinteractList.MasterTemplate.AllowDeleteRow = false;
            this.radIsinteractList.MasterTemplate.ShowRowHeaderColumn = false;
            this.radIsinteractList.MasterTemplate.ViewDefinition = tableViewDefinition1;
            this.radIsinteractList.Name = "radIsinteractList";
            this.radIsinteractList.ShowGroupPanel = false;
            this.radIsinteractList.ShowNoDataText = false;
            this.radIsinteractList.Size = new System.Drawing.Size(720, 397);
            this.radIsinteractList.TabIndex = 0;
            this.radIsinteractList.Text = "radGridView1";
            this.radIsinteractList.ThemeName = "Office2013Light";
            // 
            // FrmIsinteractTranTask
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(150)))), ((int)(((byte)(252)))));
            this.ClientSize = new System.Drawing.Size(720, 480);
            this.Controls.Add(this.panTranTaskList);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FrmIsinteractTranTask";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "最近使用文档";
            this.panTranTaskList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.radIsinteractList.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radIsinteractList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panTranTaskList;
        private Telerik.WinControls.UI.RadGridView radIsinteractList;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
    }
}
