/*
 * A search box control made of a borderless text box showing a localized placeholder, plus start
 * and end picture buttons that share one spot so that only one shows at a time. Pressing Enter or
 * clicking the start button begins a search. Clearing the text or clicking the end button stops
 * it. Both transitions notify the host by raising this control's DoubleClick event, after which
 * the host reads SearchKey and the two flags. _isSearchStart and _isSearchEnd are set to opposite
 * values by each transition, and reading either flag property also resets which button is visible.
 */
using ixvatro.component;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl.PelrafenHome.PelrafenMainArea
{
    public class PelrafenSearchBox : UserControl
    {
        /// <summary>
        /// Reading this property is not side-effect free: the getter re-applies button visibility
        /// from _isSearchStart.
        /// </summary>
        public bool IsSearchStart
        {
            get
            {
                this.picSearchStartBtn.Visible = !this._isSearchStart;
                this.picSearchEndBtn.Visible = this._isSearchStart;
                return this._isSearchStart;
            }
            set
            {
                this._isSearchStart = value;
                this.picSearchStartBtn.Visible = !this._isSearchStart;
                this.picSearchEndBtn.Visible = this._isSearchStart;
                // Clearing the flag on an empty box restores the placeholder in dark gray, not the
                // system search text color used elsewhere.
                if (!this._isSearchStart)
                {
                    if (this.txtSearchBox.Text == "")
                    {
                        this.txtSearchBox.Text = CultureHelper.GetValue("InputSearchContent");
                        this.txtSearchBox.ForeColor = Color.FromArgb(53, 53, 53);
                        return;
                    }
                }
                else
                {
                    if (this.txtSearchBox.Text == CultureHelper.GetValue("InputSearchContent"))
                    {
                        this.txtSearchBox.Text = "";
                        this.txtSearchBox.ForeColor = MyCache.SystemSearchTextColor;
                        return;
                    }
                    this.txtSearchBox.ForeColor = Color.FromArgb(53, 53, 53);
                }
            }
        }

        /// <summary>
        /// Mirrors IsSearchStart: when _isSearchEnd is true, the end button is hidden and the start
        /// button is shown.
        /// </summary>
        public bool IsSearchEnd
        {
            get
            {
                this.picSearchEndBtn.Visible = !this._isSearchEnd;
                this.picSearchStartBtn.Visible = this._isSearchEnd;
                return this._isSearchEnd;
            }
            set
            {
                this._isSearchEnd = value;
                this.picSearchEndBtn.Visible = !this._isSearchEnd;
                this.picSearchStartBtn.Visible = this._isSearchEnd;
                // Ending always resets the text to the placeholder, which fires TextChanged and
                // re-enters SearchStop. _isSearchEnd is already true by then, so that nested call
                // raises nothing.
                if (this._isSearchEnd)
                {
                    this.txtSearchBox.Text = CultureHelper.GetValue("InputSearchContent");
                    this.txtSearchBox.ForeColor = MyCache.SystemSearchTextColor;
                    return;
                }
                if (this.txtSearchBox.Text == CultureHelper.GetValue("InputSearchContent"))
                {
                    this.txtSearchBox.Text = "";
                    this.txtSearchBox.ForeColor = MyCache.SystemSearchTextColor;
                    return;
                }
                this.txtSearchBox.ForeColor = Color.FromArgb(53, 53, 53);
            }
        }

        /// <summary>
        /// The raw box text, which may be the placeholder when no search is active.
        /// </summary>
        public string SearchKey
        {
            get
            {
                return this.txtSearchBox.Text;
            }
            set
            {
                this.txtSearchBox.Text = value;
            }
        }

        public PelrafenSearchResult SearchResult
        {
            get
            {
                // The result is renamed after this control on every read. A control named "Top"
                // yields "PelrafenSearchResultTop".
                this._searchResult.Name = "PelrafenSearchResult" + Name;
                return this._searchResult;
            }
        }

        /// <summary>
        /// _searchResult exists before the child controls are built, so SearchResult can be read as
        /// soon as construction returns.
        /// </summary>
        public PelrafenSearchBox()
        {
            this._searchResult = new PelrafenSearchResult();
            this.InitializeComponent();
            this.InitSearchControls();
        }

        /// <summary>
        /// Lays out a 200x26 background image at (0,12) that hosts every child. The text box sits
        /// at x 10 and is 160 wide, and both buttons sit at x 170, so toggling Visible swaps them
        /// in place.
        /// </summary>
        private void InitSearchControls()
        {
            this.txtSearchBox = new TextBox();
            this.txtSearchBoxHide = new TextBox();
            this.picSearchStartBtn = new PictureBox();
            this.picSearchEndBtn = new PictureBox();
            this.picSearchBoxBg = new PictureBox();
            this.txtSearchBox.BackColor = MyCache.SystemSearchColor;
            this.txtSearchBox.Text = CultureHelper.GetValue("InputSearchContent");
            this.txtSearchBox.ForeColor = MyCache.SystemSearchTextColor;
            this.txtSearchBox.GotFocus += new EventHandler(this.TxtSearchBox_GotFocus);
            this.txtSearchBox.LostFocus += new EventHandler(this.TxtSearchBox_LostFocus);
            this.txtSearchBox.ImeMode = ImeMode.NoControl;
            this.txtSearchBox.Name = "SearchBox";
            // The English culture uses font11, and every other language uses font12.
            if (CultureHelper.lang == CultureHelper.langenus)
            {
                this.txtSearchBox.Font = MyCache.font11;
            }
            else
            {
                this.txtSearchBox.Font = MyCache.font12;
            }
            this.txtSearchBox.Size = new Size(160, 30);
            this.txtSearchBox.Location = new Point(10, 5);
            this.txtSearchBox.BorderStyle = BorderStyle.None;
            this.txtSearchBox.MaxLength = 60;
            this.txtSearchBox.KeyPress += new KeyPressEventHandler(this.TxtSearchBox_KeyPress);
            this.txtSearchBox.TextChanged += new EventHandler(this.TxtSearchBox_TextChanged);
            this.picSearchStartBtn.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picSearchStartBtn.Image = Res.button.normal.search;
            this.picSearchStartBtn.Name = "SearchStartBtn";
            this.picSearchStartBtn.Location = new Point(170, 5);
            this.picSearchStartBtn.Cursor = Cursors.Hand;
            this.picSearchStartBtn.Click += new EventHandler(this.PicSearchStartBtn_Click);
            this.picSearchEndBtn.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picSearchEndBtn.Image = Res.button.normal.searchEnd_R;
            this.picSearchEndBtn.Location = new Point(170, 5);
            this.picSearchEndBtn.Cursor = Cursors.Hand;
            this.picSearchEndBtn.Name = "SearchEndBtn";
            this.picSearchEndBtn.Click += new EventHandler(this.PicSearchEndBtn_Click);
            this.picSearchEndBtn.MouseMove += new MouseEventHandler(this.PicSearchEndBtn_MouseMove);
            this.picSearchEndBtn.MouseLeave += new EventHandler(this.PicSearchEndBtn_MouseLeave);
            // The initial state is no search active: the start button is visible and both flags
            // are false.
            this.picSearchEndBtn.Visible = false;
            this.picSearchBoxBg.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picSearchBoxBg.Size = new Size(200, 26);
            this.picSearchBoxBg.Location = new Point(0, 12);
            this.picSearchBoxBg.Image = Res.button.topmenu.searchbox;
            this.picSearchBoxBg.BackColor = Color.Transparent;
            Dock = DockStyle.Fill;
            // This hidden text box lies off the visible area at x -200 and only serves as a focus
            // target when a search is ended.
            this.txtSearchBoxHide.Location = new Point(-200, 5);
            this.picSearchBoxBg.Controls.Add(this.txtSearchBoxHide);
            this.picSearchBoxBg.Controls.Add(this.txtSearchBox);
            this.picSearchBoxBg.Controls.Add(this.picSearchStartBtn);
            this.picSearchBoxBg.Controls.Add(this.picSearchEndBtn);
            Controls.Add(this.picSearchBoxBg);
        }

        /// <summary>
        /// Every edit, including ones made in code, runs the stop check.
        /// </summary>
        private void TxtSearchBox_TextChanged(object sender, EventArgs e)
        {
            this.SearchStop(e);
        }

        /// <summary>
        /// Restores the placeholder once the box is left empty, for example after the end button
        /// clears it and moves focus away.
        /// </summary>
        private void TxtSearchBox_LostFocus(object sender, EventArgs e)
        {
            if (this.txtSearchBox.Text == "")
            {
                this.txtSearchBox.Text = CultureHelper.GetValue("InputSearchContent");
                this.txtSearchBox.ForeColor = MyCache.SystemSearchTextColor;
            }
        }

        /// <summary>
        /// Clears the placeholder on entry so the user types into an empty box.
        /// </summary>
        private void TxtSearchBox_GotFocus(object sender, EventArgs e)
        {
            if (this.txtSearchBox.Text == CultureHelper.GetValue("InputSearchContent"))
            {
                this.txtSearchBox.Text = "";
                this.txtSearchBox.ForeColor = Color.FromArgb(53, 53, 53);
            }
        }

        private void TxtSearchBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // '\r' is the Enter key, so pressing Enter runs the same path as the start button.
            if (e.KeyChar == '\r')
            {
                this.SearchStart(e);
            }
        }

        private void SearchStart(EventArgs e)
        {
            // An empty box or the placeholder text never starts a search, so no event is raised
            // for them.
            if (!string.IsNullOrEmpty(this.txtSearchBox.Text) && this.txtSearchBox.Text != CultureHelper.GetValue("InputSearchContent"))
            {

                // Start must be set before End. The text is real input here, so neither setter
                // changes it and only the color is set.
                this.IsSearchStart = true;
                this.IsSearchEnd = false;
                // The DoubleClick event is the start/stop notification to the host, which then
                // reads SearchKey and the flags.
                base.OnDoubleClick(e);
            }
        }

        private void SearchStop(EventArgs e)
        {
            // Runs only when the box is empty or shows the placeholder. Example: the user searches
            // for "abc" and deletes it. The text becomes "", and a search was active, so End is
            // set (placeholder restored), Start is cleared and one DoubleClick is raised.
            if (string.IsNullOrEmpty(this.txtSearchBox.Text) || this.txtSearchBox.Text == CultureHelper.GetValue("InputSearchContent"))
            {
                // This guard stops a repeat notification. It also does nothing when no search has
                // ever started, because both flags are then false.
                if (!this.IsSearchEnd && this.IsSearchStart)
                {
                    this.IsSearchEnd = true;
                    this.IsSearchStart = false;
                    base.OnDoubleClick(e);
                }
            }
        }

        /// <summary>
        /// Leaving and moving over the end button both assign the same searchEnd_R image.
        /// </summary>
        private void PicSearchEndBtn_MouseLeave(object sender, EventArgs e)
        {
            this.picSearchEndBtn.Image = Res.button.normal.searchEnd_R;
        }

        private void PicSearchEndBtn_MouseMove(object sender, MouseEventArgs e)
        {
            this.picSearchEndBtn.Image = Res.button.normal.searchEnd_R;
        }

        private void PicSearchStartBtn_Click(object sender, EventArgs e)
        {
            this.SearchStart(e);
        }

        /// <summary>
        /// Setting End first puts the placeholder in, and the nested SearchStop returns early.
        /// Setting the text to "" fires TextChanged again, which is ignored for the same reason.
        /// Moving focus to the hidden box fires LostFocus on the visible box if it had focus, and
        /// that handler restores the placeholder. Exactly one DoubleClick is raised.
        /// </summary>
        private void PicSearchEndBtn_Click(object sender, EventArgs e)
        {
            this.IsSearchStart = false;
            this.IsSearchEnd = true;
            this.txtSearchBox.Text = "";
            this.txtSearchBoxHide.Focus();
            base.OnDoubleClick(e);
        }

        /// <summary>
        /// Disposes the components container only when disposing and only if one was assigned, then
        /// lets the base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// True while a search is active, and kept opposite to _isSearchEnd after each start or
        /// stop.
        /// </summary>
        private bool _isSearchStart;

        private bool _isSearchEnd;

        /// <summary>
        /// Created once per control and handed out by SearchResult, which renames it on every read.
        /// </summary>
        private PelrafenSearchResult _searchResult;

        private TextBox txtSearchBox;

        private TextBox txtSearchBoxHide;

        private PictureBox picSearchStartBtn;

        private PictureBox picSearchEndBtn;

        private PictureBox picSearchBoxBg;

        private System.ComponentModel.IContainer components;
    }
}
