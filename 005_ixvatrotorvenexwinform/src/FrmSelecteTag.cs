/*
 * Shows a dialog where the user edits the tags of one file and manages the shared tag library. The
 * constructor stores the file and applies theme colours and localized texts. When the form loads,
 * LoadData shows the file icon and name, lays out the file's tags with LoadFileTag, and fetches
 * and lays out the library with QueryTagLibraryByEId. Clicking a tag's rightmost 20 pixels removes
 * it; clicking elsewhere on a library tag attaches it to the file, up to three tags. The add
 * button saves a typed tag at once, while OK saves the file's tags and deletes the queued library
 * tags in one background call.
 */
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.domain.model.param;
using ixvatro.torvenex.domain.model.status;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform.core;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace ixvatro.torvenex.winform
{
    public partial class FrmSelecteTag : RadSkinMain
    {
        /// <summary>
        /// A single backend operator shared by all instances; it loads and saves labels and shows
        /// the localized message boxes.
        /// </summary>
        private static BaseOpreator _baseOpreator = BaseOpreator.CIOpreatorFLogic();
        private static FileService _fileService = new FileService();
        /// <summary>
        /// Rebuilt from _file.labels on every LoadFileTag call, so it always matches the file tags
        /// on screen; btnOk_Click saves this list.
        /// </summary>
        private List<LabelDTO> _fileLabels = new List<LabelDTO>();
        /// <summary>
        /// Library tags the user chose to delete. They are only taken off the panel here and are
        /// sent to RemoveLabels when OK is pressed.
        /// </summary>
        private List<LabelDTO> _removeLibLabels = new List<LabelDTO>();

        /// <summary>
        /// The file whose labels list the click handlers and the add button change in place,
        /// creating the list when it is null.
        /// </summary>
        private FileEntity _file { get; set; }
        private LabelsDTO _libLabels;
        /// <summary>
        /// Assigning null only stores the value. A non-null value is laid out only when the setter
        /// runs off the UI thread; the layout is then posted to the UI thread with BeginInvoke,
        /// using the same wrapping rule as QueryTagLibraryByEId. Existing panel children are not
        /// cleared first.
        /// </summary>
        public LabelsDTO LibLabels
        {
            get
            {
                return _libLabels;
            }
            set
            {
                _libLabels = value;
                if (_libLabels == null)
                {
                    return;
                }
                if (this.InvokeRequired)
                {
                    this.BeginInvoke(new MethodInvoker(() =>
                    {
                        int x = 5;
                        int y = 5;
                        int tt = 0;
                        int ww = 0;
                        PelrafenTagsLabel lblTag = null;
                        foreach (LabelDTO lblDto in _libLabels.labels)
                        {
                            lblTag = new PelrafenTagsLabel();
                            lblTag.Text = lblDto.name;
                            lblTag.Tag = lblDto;
                            lblTag.Click += new EventHandler(LblRemoveLibTag_Click);
                            SizeF strSize = lblTag.CreateGraphics().MeasureString(lblDto.name, MyCache.font13);
                            lblTag.Width = Convert.ToInt32(strSize.Width) + 32;
                            ww = ww + lblTag.Width + 8;
                            if (ww >= panelLibTags.Width)
                            {
                                tt = tt + 1;
                                x = 5;
                                ww = lblTag.Width;
                                y = (tt * 30) + 5;
                            }
                            lblTag.Location = new Point(x, y);
                            x = x + lblTag.Width + 8;
                            panelLibTags.Controls.Add(lblTag);
                        }
                    }));
                }

            }
        }
        /// <summary>
        /// InitializeComponent must run before LoadFromEvent and LoadControlsText because both use
        /// the controls. _file is set here, before Load can fire, so LoadData can read it.
        /// </summary>
        public FrmSelecteTag(FileEntity file)
        {
            InitializeComponent();

            LoadFromEvent();
            LoadControlsText();
            _file = file;
            this.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            lblTitle.BackColor = MyCache.SystemThemeColor;
            this.Icon = new Icon(MyCache.sysIconPath);

        }

        /// <summary>
        /// Replaces the designer's fixed Chinese texts with values looked up by key through
        /// CultureHelper.
        /// </summary>
        private void LoadControlsText()
        {
            btnOk.Text = CultureHelper.GetValue("Confirm");
            lblTitle.Text = CultureHelper.GetValue("FileTag");
            lblFileName.Text = CultureHelper.GetValue("SelectTag");
            label1.Text = CultureHelper.GetValue("SelectTag");
            btnAddTag.Text = CultureHelper.GetValue("AddTag");
            label2.Text = CultureHelper.GetValue("PlsAddTag");
            this.Text = CultureHelper.GetValue("Tag");
        }

        /// <summary>
        /// Picks the icon index from folder, extension, lock, shared and in/out mode. A locked file
        /// that is not a folder uses the next index. If that png is missing, 98.png in the same
        /// folder is shown instead.
        /// </summary>
        private void LoadData()
        {
            string resourcesDicPath = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "filetype", "48x48") + Path.DirectorySeparatorChar;
            int fileIconIndex = FormHelper.GetImage(_file.IsFolder, System.IO.Path.GetExtension(_file.FileName), _file.FileLock, _file.FileType != FileEntityType.personal, _file.mode == FileModeType.@in, _file.mode == FileModeType.@out);
            if (_file.FileLock && !_file.IsFolder)
            {
                fileIconIndex += 1;
            }
            if (File.Exists(resourcesDicPath + fileIconIndex + ".png"))
            {
                picFileIcon.Image = Image.FromFile(resourcesDicPath + fileIconIndex + ".png");
            }
            else
            {
                picFileIcon.Image = Image.FromFile(resourcesDicPath + "98.png");
            }

            lblFileName.Text = _file.FileName;
            LoadFileTag();
            QueryTagLibraryByEId(true);
        }
        /// <summary>
        /// Redraws the file-tag strip from _file.labels and resynchronizes _fileLabels. It is
        /// called again after every add or remove.
        /// </summary>
        private void LoadFileTag()
        {
            panelFileTags.Controls.Clear();

            // The first row starts at x=5, but wrapped rows start at x=0 with y=tt*30. The panel
            // is 23 pixels high, so later rows are reached only by its AutoScroll.
            int x = 5;
            int y = 0;
            int tt = 0;
            int ww = 0;
            PelrafenTagsLabel lblTag = null;
            _fileLabels.Clear();
            if (_file.labels != null)
            {
                foreach (LabelDTO lblDto in _file.labels)
                {
                    _fileLabels.Add(lblDto);
                    lblTag = new PelrafenTagsLabel();
                    lblTag.Text = lblDto.name;
                    lblTag.Tag = lblDto;
                    lblTag.Click += new EventHandler(LblRemoveFileTag_Click);
                    // The width is the text width measured in MyCache.font13 plus 32 pixels, which
                    // leaves room for the 20-pixel remove area at the right.
                    SizeF strSize = lblTag.CreateGraphics().MeasureString(lblDto.name, MyCache.font13);
                    lblTag.Width = Convert.ToInt32(strSize.Width) + 32;
                    // ww adds width+8 for each tag. For example, three tags 132 wide give ww of
                    // 140, 280 and then 420; 420 reaches the 388-pixel panel width, so the third
                    // tag wraps to the next row and ww restarts at 132.
                    ww = ww + lblTag.Width + 8;
                    if (ww >= panelFileTags.Width)
                    {
                        tt = tt + 1;
                        x = 0;
                        ww = lblTag.Width;
                        y = tt * 30;
                    }
                    lblTag.Location = new Point(x, y);
                    x = x + lblTag.Width + 8;
                    panelFileTags.Controls.Add(lblTag);
                }
                // The hint label shows only when a labels list exists but is empty; it stays
                // hidden when the list is null or has entries.
                if (_file.labels.Count == 0)
                {
                    this.label2.Visible = true;
                }
                else
                {
                    this.label2.Visible = false;
                }

            }
            else
            {
                this.label2.Visible = false;
            }
        }
        /// <summary>
        /// The isLoad argument is not read. The panel is cleared before the fetch, so if the fetch
        /// leaves _libLabels null, the library area stays empty.
        /// </summary>
        private void QueryTagLibraryByEId(bool isLoad)
        {
            panelLibTags.Controls.Clear();
            int x = 5;
            int y = 5;
            int tt = 0;
            int ww = 0;
            PelrafenTagsLabel lblTag = null;
            // The waiting-bar helper runs GetLabels, and the lines below read the _libLabels field
            // it assigns.
            AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () => _libLabels = _baseOpreator.GetLabels(), true);
            if (_libLabels == null)
            {
                return;
            }
            foreach (LabelDTO lblDto in _libLabels.labels)
            {
                lblTag = new PelrafenTagsLabel();
                lblTag.Text = lblDto.name;
                lblTag.Tag = lblDto;
                lblTag.Click += new EventHandler(LblRemoveLibTag_Click);
                SizeF strSize = lblTag.CreateGraphics().MeasureString(lblDto.name, MyCache.font13);
                lblTag.Width = Convert.ToInt32(strSize.Width) + 32;
                ww = ww + lblTag.Width + 8;
                // Library rows wrap like the file strip, but each row keeps a 5-pixel left and top
                // margin: row 1 is at y=35, row 2 at y=65.
                if (ww >= panelLibTags.Width)
                {
                    tt = tt + 1;
                    x = 5;
                    ww = lblTag.Width;
                    y = (tt * 30) + 5;
                }
                lblTag.Location = new Point(x, y);
                x = x + lblTag.Width + 8;
                panelLibTags.Controls.Add(lblTag);
            }
        }
        /// <summary>
        /// The cast to MouseEventArgs relies on the click coming from the mouse. With a tag 100
        /// wide, only clicks at x greater than 80 remove it. List.Remove matches the DTO through
        /// its Equals, and the strip is then rebuilt.
        /// </summary>
        private void LblRemoveFileTag_Click(object sender, EventArgs e)
        {
            PelrafenTagsLabel lblTag = sender as PelrafenTagsLabel;
            if (lblTag.Width - 20 < ((MouseEventArgs)e).Location.X)
            {
                _file.labels.Remove(lblTag.Tag as LabelDTO);
                LoadFileTag();
            }
        }

        /// <summary>
        /// A click in the right 20 pixels asks to delete the tag from the library; any other click
        /// attaches the tag to the file.
        /// </summary>
        private void LblRemoveLibTag_Click(object sender, EventArgs e)
        {
            PelrafenTagsLabel lblTag = sender as PelrafenTagsLabel;
            if (lblTag.Width - 20 < ((MouseEventArgs)e).Location.X)
            {
                LabelDTO removeLabel = lblTag.Tag as LabelDTO;
                // Only tags whose createrId equals the logged-in user's id may be queued for
                // deletion; others produce a message and nothing changes.
                if (removeLabel.createrId != DomainCache.UserInfo.userId)
                {
                    _baseOpreator.ShowMsgInfo("CantRemoveNotMySelfTag", "Information", true);
                    return;
                }

                _removeLibLabels.Add(removeLabel);
                this.panelLibTags.Controls.Remove(lblTag);


            }
            else
            {
                #region
                // A file can hold at most three tags; a null list counts as zero and is created
                // before adding.
                if (_file.labels == null || _file.labels.Count < 3)
                {
                    if (_file.labels == null)
                    {
                        _file.labels = new List<LabelDTO>();
                    }
                    LabelDTO lblDto = lblTag.Tag as LabelDTO;
                    // Duplicates are found by name, not by id, so a library tag whose name the
                    // file already has is refused with a message.
                    if (_file.labels.Find(o => o.name == lblDto.name) == null)
                    {
                        _file.labels.Add(lblDto);
                        LoadFileTag();
                    }
                    else
                    {
                        _baseOpreator.ShowMsgInfo("FileHasThisTag", "Information", true);
                    }
                }
                else
                {
                    _baseOpreator.ShowMsgInfo("OnlyThreeTag", "Information", true);
                } 
                #endregion
            }
        }
        #region 事件处理


        private void LoadFromEvent()
        {
            this.Load += FrmRename_Load;
            txtNewTagName.KeyDown += txtFolderName_KeyDown;
        }

        #region 加载事件

        /// <summary>
        /// Escape in the new-tag box closes the dialog without setting DialogResult.OK, so
        /// btnOk_Click's save does not run.
        /// </summary>
        private void txtFolderName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                this.Close();
        }

        private void FrmRename_Load(object sender, EventArgs e)
        {
            var file = this._file;



        }
        #endregion

        #endregion

        /// <summary>
        /// Checks run in order: the text is not empty, it is at most 14 bytes, the file has fewer
        /// than three tags, and it has no tag with that name. Each failure shows its own message
        /// key.
        /// </summary>
        private void btnAddTag_Click(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(txtNewTagName.Text))
                {
                    if (TextLength(txtNewTagName.Text, 14))
                    {
                        if (_file.labels == null || _file.labels.Count < 3)
                        {
                            if (_file.labels == null)
                            {
                                _file.labels = new List<LabelDTO>();
                            }
                            if (_file.labels.Find(o => o.name == txtNewTagName.Text) == null)
                            {
                                // The new DTO carries only a name. The file's full list is saved
                                // right away, then the library is fetched again and the file strip
                                // is redrawn.
                                _file.labels.Add(new LabelDTO() { name = this.txtNewTagName.Text });
                                AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () => { _baseOpreator.SetFileLabels(_file.FileId, FileEntityType.personal.ToFileType(), _file.labels); }, true);
                                QueryTagLibraryByEId(false);
                                LoadFileTag();
                            }
                            else
                            {
                                _baseOpreator.ShowMsgInfo("FileHasThisTag", "Information", true);
                            }
                        }
                        else
                        {
                            _baseOpreator.ShowMsgInfo("OnlyThreeTag", "Information", true);
                        }
                    }
                    else
                    {
                        _baseOpreator.ShowMsgInfo("TagCantBeMoreThan", "Information", true);
                    }
                }
                else
                {
                    _baseOpreator.ShowMsgInfo("TagCantEmpty", "Information", true);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its stack trace and shown to the user through
                // ErrInfo's mapped text; the dialog stays open.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FrmSelecteTag_btnAddTag_Click", ex.Message + ex.StackTrace);
                var errtip = ErrInfo.GetErrInfo(ex.Message);
                _baseOpreator.ShowMsgInfo(errtip, "Information", false);
                return;
            }
        }

        /// <summary>
        /// Compares the byte count under Encoding.Default, not the character count, so the limit
        /// depends on that encoding; for example, "abc" is 3 bytes under any ASCII-compatible
        /// encoding and passes a limit of 14.
        /// </summary>
        public bool TextLength(string str, int i)
        {
            if (Encoding.Default.GetBytes(str).Length <= i)
                return true;
            else
                return false;
        }




        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                //保存文件的标签
                AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
                {
                    // Saves _fileLabels, the copy made by the last LoadFileTag, and then deletes
                    // the queued library tags, both inside the same waiting-bar call.
                    _baseOpreator.SetFileLabels(_file.FileId, FileEntityType.personal.ToFileType(), _fileLabels);
                    _baseOpreator.RemoveLabels(_removeLibLabels);
                }, true);


                // DialogResult and Close are reached only if the save did not throw; on failure
                // the catch leaves the dialog open.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FrmSelecteTag_btnOk_Click", ex.Message + ex.StackTrace);
                var errtip = ErrInfo.GetErrInfo(ex.Message);
                _baseOpreator.ShowMsgInfo(errtip, "Information", false);
                return;
            }
        }




        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x84://相应windows的WM_NCHITTEST
                    // The default handler decides the hit area first. A result of 1 (client area)
                    // is turned into 2 (caption), so dragging anywhere in the client area moves
                    // the window.
                    base.DefWndProc(ref m);
                    if (m.Result.ToInt32() == 1)
                    {
                        m.Result = new IntPtr(2);
                    }
                    return;
                case 0x00A3://左键双击不可最大化 
                    return;
                // These listed messages fall through to base.WndProc like any other message.
                case 0x4E:
                case 0x14:
                case 0x0D:
                case 0x0E:
                    break;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// The picture box at the top right of the form acts as its close button.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {

            pictureBox2.BackColor = MyCache.SystemThemeColor;

        }

        /// <summary>
        /// Hovering turns the close button red; MouseLeave restores the theme colour.
        /// </summary>
        private void pictureBox2_MouseHover(object sender, EventArgs e)
        {

            pictureBox2.BackColor = Color.Red;

        }

        /// <summary>
        /// Draws a 1-pixel solid border in RGB(204,204,204) on all four sides of the library panel.
        /// </summary>
        private void panelLibTags_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            
            System.Windows.Forms.ControlPaint.DrawBorder(g, panelLibTags.ClientRectangle, Color.FromArgb(204, 204, 204), 1, ButtonBorderStyle.Solid, Color.FromArgb(204, 204, 204), 1, ButtonBorderStyle.Solid, Color.FromArgb(204, 204, 204), 1, ButtonBorderStyle.Solid, Color.FromArgb(204, 204, 204), 1, ButtonBorderStyle.Solid);

        }

        private void panelFileTags_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// All data loading starts here, after the form exists, so _file is already set.
        /// </summary>
        private void FrmSelecteTag_Load(object sender, EventArgs e)
        {
            LoadData();
        }

    }
}
