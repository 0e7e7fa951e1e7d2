namespace ixvatro.torvenex.winform.Frm
{
    partial class FrmTranTask
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmTranTask));
            this.office2013LightTheme1 = new Telerik.WinControls.Themes.Office2013LightTheme();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.rwbTransmissionEx = new Telerik.WinControls.UI.RadWaitingBar();
            this.lineRingWaitingBarIndicatorElementEx = new Telerik.WinControls.UI.LineRingWaitingBarIndicatorElement();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rwbTransmissionEx)).BeginInit();
            this.SuspendLayout();
            // 
            // rwbTransmissionEx
            // 
            this.rwbTransmissionEx.Location = new System.Drawing.Point(0, 0);
            this.rwbTransmissionEx.Name = "rwbTransmission";
            this.rwbTransmissionEx.Size = new System.Drawing.Size(30, 30);
            this.rwbTransmissionEx.TabIndex = 8;
            this.rwbTransmissionEx.Text = "rwbTransmission";
            this.rwbTransmissionEx.Visible = false;
            this.rwbTransmissionEx.WaitingIndicators.Add(this.lineRingWaitingBarIndicatorElementEx);
            this.rwbTransmissionEx.WaitingSpeed = 67;
            this.rwbTransmissionEx.WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.LineRing;
            ((Telerik.WinControls.UI.RadWaitingBarElement)(this.rwbTransmissionEx.GetChildAt(0))).WaitingSpeed = 67;
            ((Telerik.WinControls.UI.WaitingBarContentElement)(this.rwbTransmissionEx.GetChildAt(0).GetChildAt(0))).WaitingStyle = Telerik.WinControls.Enumerations.WaitingBarStyles.LineRing;
            ((Telerik.WinControls.UI.WaitingBarSeparatorElement)(this.rwbTransmissionEx.GetChildAt(0).GetChildAt(0).GetChildAt(0))).Dash = false;
            // 
            // lineRingWaitingBarIndicatorElement2
            // 
            this.lineRingWaitingBarIndicatorElementEx.ElementColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.lineRingWaitingBarIndicatorElementEx.ElementColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(150)))), ((int)(((byte)(150)))));
            this.lineRingWaitingBarIndicatorElementEx.ElementColor3 = System.Drawing.Color.Transparent;
            this.lineRingWaitingBarIndicatorElementEx.ElementCount = 34;
            this.lineRingWaitingBarIndicatorElementEx.InnerRadius = 6;
            this.lineRingWaitingBarIndicatorElementEx.LineThickness = 2;
            this.lineRingWaitingBarIndicatorElementEx.Name = "lineRingWaitingBarIndicatorElement2";
            this.lineRingWaitingBarIndicatorElementEx.NumberOfColors = 3;
            this.lineRingWaitingBarIndicatorElementEx.Radius = 7;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "1.png");
            this.imageList1.Images.SetKeyName(1, "3.png");
            this.imageList1.Images.SetKeyName(2, "5.png");
            this.imageList1.Images.SetKeyName(3, "7.png");
            this.imageList1.Images.SetKeyName(4, "9.png");
            this.imageList1.Images.SetKeyName(5, "11.png");
            this.imageList1.Images.SetKeyName(6, "13.png");
            this.imageList1.Images.SetKeyName(7, "15.png");
            this.imageList1.Images.SetKeyName(8, "17.png");
            this.imageList1.Images.SetKeyName(9, "19.png");
            this.imageList1.Images.SetKeyName(10, "21.png");
            this.imageList1.Images.SetKeyName(11, "23.png");
            this.imageList1.Images.SetKeyName(12, "25.png");
            this.imageList1.Images.SetKeyName(13, "27.png");
            this.imageList1.Images.SetKeyName(14, "29.png");
            this.imageList1.Images.SetKeyName(15, "31.png");
            this.imageList1.Images.SetKeyName(16, "33.png");
            this.imageList1.Images.SetKeyName(17, "35.png");
            this.imageList1.Images.SetKeyName(18, "37.png");
            this.imageList1.Images.SetKeyName(19, "39.png");
            this.imageList1.Images.SetKeyName(20, "41.png");
            this.imageList1.Images.SetKeyName(21, "43.png");
            this.imageList1.Images.SetKeyName(22, "45.png");
            this.imageList1.Images.SetKeyName(23, "47.png");
            this.imageList1.Images.SetKeyName(24, "49.png");
            this.imageList1.Images.SetKeyName(25, "51.png");
            this.imageList1.Images.SetKeyName(26, "53.png");
            this.imageList1.Images.SetKeyName(27, "55.png");
            this.imageList1.Images.SetKeyName(28, "57.png");
            this.imageList1.Images.SetKeyName(29, "59.png");
            this.imageList1.Images.SetKeyName(30, "61.png");
            this.imageList1.Images.SetKeyName(31, "63.png");
            this.imageList1.Images.SetKeyName(32, "65.png");
            this.imageList1.Images.SetKeyName(33, "67.png");
            this.imageList1.Images.SetKeyName(34, "69.png");
            this.imageList1.Images.SetKeyName(35, "98.png");
            this.imageList1.Images.SetKeyName(36, "99.png");
            this.imageList1.Images.SetKeyName(37, "100.png");
            this.imageList1.Images.SetKeyName(38, "101.png");
            this.imageList1.Images.SetKeyName(39, "102.png");
            this.imageList1.Images.SetKeyName(40, "103.png");
            this.imageList1.Images.SetKeyName(41, "104.png");
            this.imageList1.Images.SetKeyName(42, "105.png");
            this.imageList1.Images.SetKeyName(43, "106.png");
            this.imageList1.Images.SetKeyName(44, "107.png");
            this.imageList1.Images.SetKeyName(45, "998.png");
            this.imageList1.Images.SetKeyName(46, "999.png");
            // 
            // FrmTranTask
            // 
            this.ClientSize = new System.Drawing.Size(300, 301);
            this.Name = "FrmTranTask";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.Text = "传输列表";
            ((System.ComponentModel.ISupportInitialize)(this.rwbTransmissionEx)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList imageList1;
    }
}
