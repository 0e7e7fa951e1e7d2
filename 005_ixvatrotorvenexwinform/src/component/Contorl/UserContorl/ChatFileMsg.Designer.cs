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
