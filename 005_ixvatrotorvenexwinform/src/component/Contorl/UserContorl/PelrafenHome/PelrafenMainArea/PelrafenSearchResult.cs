/*
 * A user control that fills its parent and shows one gray, auto-sized label reporting a search's
 * folder, keyword and result count. The label is created after the designer container, and
 * LoadSearchResult fills it from a localized format string, switching to the UI thread when called
 * from another thread.
 */
using System.Windows.Forms;

using ixvatro.component;
using System.Drawing;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea
{
    public class PelrafenSearchResult :System.Windows.Forms.UserControl
    {
        private Label lblSearchResult;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Holds the last formatted message; it is overwritten on each LoadSearchResult call.
        /// </summary>
        public string resultText = string.Empty;
        public PelrafenSearchResult()
        {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            InitializeComponent();
            InitSearchResult();
        }
        private PelrafenSearchResult InitSearchResult()
        {
            lblSearchResult = new Label();
            lblSearchResult.Font = MyCache.font12;
            lblSearchResult.TextAlign = ContentAlignment.TopLeft;
            lblSearchResult.Location = new Point(0, 20);
            lblSearchResult.ForeColor = Color.FromArgb(102, 102, 102);
            lblSearchResult.AutoSize = true;
            this.Controls.Add(lblSearchResult);
            return this;
        }
        public void LoadSearchResult(string searchDir, string searchKeyWord, long searchResultCount)
        {
            resultText = CultureHelper.GetValue("ResultText");
            // Arguments are {0} folder, {1} a double-quote character, {2} keyword and {3} count.
            resultText =string.Format(resultText, searchDir, "\"", searchKeyWord, searchResultCount);
            // Invoke blocks the calling worker until the UI thread has set the text.
            if (lblSearchResult.InvokeRequired)
            {
                lblSearchResult.Invoke(new MethodInvoker(() => { lblSearchResult.Text = resultText; }));
            }
            else
            {
                lblSearchResult.Text = resultText;
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
