/*
 * Shows one platform message card with a title, send time, body text and a details link, and grows
 * the card when the body needs more height than its flow panel had. The constructor stores the
 * four strings, builds the designer controls and sets default texts. It then overwrites the title
 * and fills in the time and body before measuring. Clicking the details label opens the stored URL
 * with the default handler when it is an absolute http or https address, and logs any exception.
 */
using ixvatro.component;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Telerik.WinControls.UI;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    public partial class PelrafenSystemMsg : UserControl
    {
        /// <summary>
        /// Holds the new card height only when the card grew; otherwise it stays 0.
        /// </summary>
        public Int32 height;

        private System.ComponentModel.IContainer components;
        private RadPanel radPanSystemPan;
        private Telerik.WinControls.Themes.Office2013LightTheme office2013LightTheme1;
        private Telerik.WinControls.OldShapeEditor.CustomShape customShape1;
        private Telerik.WinControls.RoundRectShape roundRectShape1;
        private Label laSendTime;
        private Label laSystemTitle;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label laPelrafenSystemInfo;
        private Label laGetSystemInfo;
        private Panel panel1;

        public PelrafenSystemMsg(string systemMsgTitel, string systemMsgInfo, string systemMsgUrl, string systemMsgSendTime)
        {
            _systemMsgTitel = systemMsgTitel;

            _systemMsgInfo = systemMsgInfo;

            _systemMsgUrl = systemMsgUrl;

            _systemMsgSendTime = systemMsgSendTime;


            InitializeComponent();

            // LoadControlsText sets a default title, which the title assignment below replaces.
            LoadControlsText();

            laSendTime.Text = _systemMsgSendTime;

            laSystemTitle.Text = _systemMsgTitel;

            laPelrafenSystemInfo.Text = _systemMsgInfo;

            //取得高度
            int tempheight = flowLayoutPanel1.Height;

            // The flow panel takes the body label's height, and if that is taller than before, the
            // card grows by the difference. With a URL the card grows 10 pixels more and the
            // details label moves to 60 pixels above the new bottom; without one the details label
            // is hidden. For example, a panel growing from 40 to 70 with a URL adds 40 to the card
            // height.
            flowLayoutPanel1.Height = laPelrafenSystemInfo.Height;

            if (flowLayoutPanel1.Height > tempheight)
            {
                if (!string.IsNullOrEmpty(_systemMsgUrl))
                {
                    tempheight = (flowLayoutPanel1.Height - tempheight) + 10;

                    height = this.Height + tempheight;

                    laGetSystemInfo.Location = new Point(laGetSystemInfo.Location.X, (height - 60));
                }
                else
                {
                    tempheight = (flowLayoutPanel1.Height - tempheight);

                    height = this.Height + tempheight;

                    laGetSystemInfo.Visible = false;
                }

                this.Height = height;
            }
        }

        private void LoadControlsText()
        {
            laGetSystemInfo.Text = CultureHelper.GetValue("ViewDetails");

            laSystemTitle.Text = CultureHelper.GetValue("QyPlatformNews");
        }

        string _systemMsgTitel = string.Empty;
        string _systemMsgInfo = string.Empty;
        string _systemMsgUrl = string.Empty;
        string _systemMsgSendTime = string.Empty;
        private void PelrafenSystemMsg_Load(object sender, EventArgs e)
        {
        }

        private void laGetSystemInfo_Click(object sender, EventArgs e)
        {
            try
            {
                Uri detailsUri;
                // The URL is trimmed first, and only a non-empty value that parses as an absolute
                // http or https address is opened; anything else does nothing.
                if (!string.IsNullOrEmpty(_systemMsgUrl)
                    && Uri.TryCreate(_systemMsgUrl.Trim(), UriKind.Absolute, out detailsUri)
                    && (detailsUri.Scheme == Uri.UriSchemeHttp || detailsUri.Scheme == Uri.UriSchemeHttps))
                {
                    System.Diagnostics.Process.Start(detailsUri.AbsoluteUri);
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriterLog(LogHelper.LogType.Fail, "OaotsSystemMsg_laGetSystemInfo_Click", "查看消息详情事件异常:" + ex.Message + "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
