/*
 * Shows and edits the outward share link of one file or folder in a borderless WinForms dialog
 * whose controls are built in code. On load, the form builds the access-type list from the entry's
 * permissions. It then either asks FileService to create a new link with a random six-character
 * password, or refetches the existing link by id, and LoadData copies that link into the controls.
 * While isInit is true, control changes made during loading still raise their handlers, but
 * UpdateLink sends nothing. After that, each edit to the enable switch, password, expiry or access
 * type goes through UpdateLink, which first pulls the control values into the entry's LinkDTO
 * through SetUpValue. Cancelling the share deletes the link, clears LinkDTO, writes the entry back
 * into the personal or enterprise repository cache and sets isCancelShare for the caller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.winform;
using ixvatro.component;
using ixvatro.component.crypto;
using ixvatro.torvenex.domain.model.dto;
using Telerik.WinControls.UI;


namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 外链分享控制页面 FrmFileLinks
    /// 提供文件链接的详细设置
    /// 当link 为null时，FrmFileLinks负责创建 link
    /// </summary>
    public class FrmFileLinks : RadSkinMain
    {
       
        /// <summary>
        /// The file entry being shared. Its LinkDTO holds the link the form edits, and every
        /// service call takes its FileId, FileType and LinkDTO.linkId from here.
        /// </summary>
        FileEntity _fileEntity;

        /// <summary>
        /// Each form instance has its own service, used for the create, fetch, update and delete
        /// calls.
        /// </summary>
        FileService _fileService = new FileService();
        /// <summary>
        /// Set to true only after DeleteLink reports success, just before the form closes, so the
        /// code that opened the form can tell the share was removed.
        /// </summary>
        public bool isCancelShare = false;
        /// <summary>
        /// 分享的操作类型
        /// </summary>
        string shareType = "Download";

        /// <summary>
        /// 是否执行Updata操作
        /// </summary>
        private bool isInit = true;
        /// <summary>
        /// 密钥处理
        /// </summary>
        private DES des;

        /// <summary>
        /// Holds every settings control. SetControlStyle changes its height to 221 or 360 to fit
        /// the link state.
        /// </summary>
        private Panel panelContent;
        private PelrafenLabel lblTitle;
        private PelrafenLabel lblLineTop;
        private PelrafenLabel lblLineLeft;
        private PelrafenLabel lblLineBottom;
        private PelrafenLabel lblLineRight;
        private PelrafenLabel lblSetStartUsing;
        private PelrafenLabel lblSetUrl;
        private PelrafenLabel lblSetAcl;
        private PelrafenLabel lblSetEffectiveTime;
        private PelrafenLabel lblWaringInfo;
        private PelrafenLabel lblSetPassword;
        /// <summary>
        /// Enable switch. Checked maps to link status 0 and unchecked to status 2 in
        /// StartUsing_UserControlBtnChecked.
        /// </summary>
        private OnOffButton.OnOffButton StartUsing;
        private PelrafenOpreationButton btnShowLinksWeb;
        private PelrafenOpreationButton btnCancelLinks;
        private LinkLabel linkSharelink;
        /// <summary>
        /// Hidden in InitControl, so only code sets its Checked state. That state still drives
        /// txtPassword.Enabled through CkBoxSet_ToggleStateChanged.
        /// </summary>
        private RadCheckBox ckBoxSetPwd;
        private TextBox txtPassword;
        private RadCheckBox ckBoxSetEffectiveTime;
        private Panel panelEffectiveTime;
        private PelrafenDateTimePicker dtEffectiveTime;
        private TextBox txtEffectiveTime;
        private ComboBox cmbLinksType;
        private Button btnCopyLinks;
        private Telerik.WinControls.Themes.Windows8Theme windows8Theme1;
        private PictureBox picWinClose;
        private PictureBox picWinMin;
        /// <summary>
        /// Never assigned in this class, so Dispose only disposes it if something else fills it.
        /// </summary>
        private IContainer components;
        private Telerik.WinControls.Themes.VisualStudio2012LightTheme visualStudio2012LightTheme1;

        /// <summary>
        /// Static, so one message/dialog helper from BaseOpreator.CIOpreatorFLogic is shared by
        /// every FrmFileLinks instance.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();

        /// <summary>
        /// 构造方法,创建文件分享信息表单
        /// </summary>
        /// <param name="fileEntity">文件实体</param>
        public FrmFileLinks(FileEntity fileEntity)
        {
            // InitializeComponent runs first and sets a 480x550 size and a placeholder title.
            // InitControl then overrides both and builds all the real controls, so this order must
            // be kept.
            InitializeComponent();
            InitControl();
            // The entry is stored only after the controls exist. Nothing in InitControl reads it,
            // and loading waits for the Load event.
            _fileEntity = fileEntity;
            // These theme colours replace the fixed blue values set in InitControl, so the form
            // follows the application theme.
            this.BackColor = MyCache.SystemThemeColor;
            this.btnCopyLinks.BackColor = MyCache.SystemThemeColor;
            
            btnCancelLinks.ForeColor = MyCache.SystemThemeColor;
            btnShowLinksWeb.ForeColor = MyCache.SystemThemeColor;
            this.Icon = new System.Drawing.Icon(MyCache.sysIconPath);

            // Attached here rather than in InitControl. Leaving the password box saves a complete
            // six-character password through ComfirmPassword.
            txtPassword.LostFocus += TxtPassword_LostFocus; 
        }

        /// <summary>
        /// Raised when the password box loses focus. ComfirmPassword decides whether anything is
        /// sent.
        /// </summary>
        void TxtPassword_LostFocus(object sender, EventArgs e)
        {
            ComfirmPassword();
        }
        
        /// <summary>
        /// 加载文件夹信息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmFileLinks_Load(object sender, EventArgs e)
        {
            try
            {
                // Stops the user from picking a past expiry day. LoadData must cope with a stored
                // expiry that is already earlier than this.
                this.dtEffectiveTime.MinDate = DateTime.Now;

                // The item order decides which SelectedIndex means which operation.
                // cmbShareType_SelectedValueChanged and the switch in LoadData both depend on it.
                List<string> comItems = new List<string>();
                comItems.Add(CultureHelper.GetValue("OnlyPreview"));

                // Enterprise entries only offer what the user may do. For example, a folder with
                // download false and upload true gets [OnlyPreview, OnlyUpload], so index 1 means
                // upload there.
                if (_fileEntity.FileType == FileEntityType.enterpriseFile)
                {
                    if (_fileEntity.download)
                    {
                        comItems.Add(CultureHelper.GetValue("PreviewDownload")); 
                    }

                    if (_fileEntity.IsFolder && _fileEntity.upload)
                    {
                        comItems.Add(CultureHelper.GetValue("OnlyUpload"));
                    }
                }
                else
                {
                    comItems.Add(CultureHelper.GetValue("PreviewDownload"));

                    if (_fileEntity.IsFolder)
                    {
                        comItems.Add(CultureHelper.GetValue("OnlyUpload")); 
                    }
                }

                // Binding the list can raise SelectedValueChanged, which already rewrites
                // shareType. Because isInit is still true here, any UpdateLink it reaches is
                // skipped.
                this.cmbLinksType.DataSource = comItems;

                // With no link yet, the form creates one. Through the LinkDTO setter this already
                // runs LoadData once, and LoadData runs again below.
                if (_fileEntity.LinkDTO == null)
                {
                    this.CreatLink();
                    isInit = false;

                }
                else
                {
                    // An existing link is refetched by id, so the form shows the server's current
                    // state rather than the cached copy.
                    AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
                    {
                        _fileEntity.LinkDTO = _fileService.GetLinkById(_fileEntity.LinkDTO.linkId, DtoConverter.ToFileType(_fileEntity.FileType)).ToLinkEntry();
                    });
                }
                // LoadData clears isInit at its end. From then on, control changes are sent to the
                // server.
                LoadData();
            }
            catch (Exception ex)
            {
                // Clearing isInit after a failure keeps later user edits able to reach UpdateLink.
                this.isInit = false;
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FrmFileLinks_FrmFileLinks_Load", ex.Message+ex.StackTrace);
                // The exception message is mapped through ErrInfo.GetErrInfo before it is shown.
                // The raw message and stack go only to the log.
                string msg = domain.model.status.ErrInfo.GetErrInfo(ex.Message);
                _opreatorDoc.ShowMsgInfo(msg, "Information", false);
            }
        }


        /// <summary>
        /// 首次加载时加载的数据
        /// </summary>
        private void LoadData()
        {
            // With no link, no control is filled in, but isInit is still cleared at the end.
            if (_fileEntity.LinkDTO != null)
            {
                // A DES object is rebuilt from the current linkCode each time the link is loaded.
                des = new DES(_fileEntity.LinkDTO.linkCode);
                // Status 0 means enabled. Setting the switch raises
                // StartUsing_UserControlBtnChecked, which writes the status back and resizes the
                // form.
                this.StartUsing.Checked = (_fileEntity.LinkDTO.status == 0); //设置启用开关
                SetControlStyle(); //设置控件样式

                // Personal and enterprise links differ only in the query key, pc or lc. Both carry
                // the link code and the web language.
                if (_fileEntity.FileType == FileEntityType.personalFile)
                {
                    string searchStr = string.Format("share.html?pc={0}&lang={1}", _fileEntity.LinkDTO.linkCode,CultureHelper.langWeb);
                    // LinkLabel treats a single & as a mnemonic marker. Doubling it keeps the URL
                    // visible as typed, and the copy and open handlers turn && back into &.
                    this.linkSharelink.Text = DomainCache.WebBaseUrl + searchStr.Replace("&", "&&"); ;
                }
                else
                {
                    string searchStr = string.Format("share.html?lc={0}&lang={1}", _fileEntity.LinkDTO.linkCode,CultureHelper.langWeb);
                    this.linkSharelink.Text = DomainCache.WebBaseUrl + searchStr.Replace("&", "&&"); ;
                }

                //初始化访问密码
                if (!string.IsNullOrEmpty(_fileEntity.LinkDTO.password))
                {
                    this.txtPassword.Text = _fileEntity.LinkDTO.password;
                    ckBoxSetPwd.Checked = true; //设置访问密码开关
                    // Shows the red warning only when the stored password is not exactly six
                    // characters.
                    if (txtPassword.Text.Length == 6)//如果密码不是6位或者没有密码不显示请输入6位错误信息
                    {
                        this.lblWaringInfo.Visible = false;
                    }
                    else
                    {
                        lblWaringInfo.Visible = true;
                    }
                }
                else
                {
                    ckBoxSetPwd.Checked = false;
                    this.lblWaringInfo.Visible = false;
                    // With no password, the box is disabled and the warning hidden.
                    this.txtPassword.Enabled = false; //默认设置访问密码关闭
                }

                //初始化访问权限
                switch (_fileEntity.LinkDTO.operation)
                {
                    case "Preview":
                        this.cmbLinksType.SelectedIndex = 0;
                        break;
                    case "Download":
                        this.cmbLinksType.SelectedIndex = 1;
                        break;
                    case "Upload":
                        // Personal folders always have three items, so upload is index 2.
                        if (_fileEntity.FileType == FileEntityType.personalFile)
                        {
                            this.cmbLinksType.SelectedIndex = 2;
                        }
                        else if (!_fileEntity.download)//判断当前目录是否可读
                        {
                            this.cmbLinksType.SelectedIndex = 1;
                        }
                        else
                        {
                            this.cmbLinksType.SelectedIndex = 2;
                        }
                        break;
                }

                //初始化有效期
                if (_fileEntity.LinkDTO.expirationTime > 0)
                {
                    DateTime time = DateHelper.JavaDateToLocaTime(_fileEntity.LinkDTO.expirationTime);
                    // Moving back one minute before display means an expiry stored exactly at
                    // midnight shows the previous day. For example, 00:00 on day D+1 becomes 23:59
                    // on day D, and the text box shows D.
                    time = time.AddMinutes(-1);
                    ckBoxSetEffectiveTime.Checked = true; //设置有效期设限开关
                    this.txtEffectiveTime.Text = time.ToString("yyyy-MM-dd");
                    // The picker may reject a stored expiry, for example one earlier than the
                    // MinDate set in Load. Any exception is swallowed, and the text box still
                    // shows the stored day.
                    try
                    {
                        this.dtEffectiveTime.Value = time;
                    }
                    catch (Exception) { }
                }
                else
                {
                    // Unchecking with no expiry disables the text box, the picker and their panel
                    // together.
                    ckBoxSetEffectiveTime.Checked = false;//默认关掉有效期设限开关
                    this.txtEffectiveTime.Enabled = false;
                    this.dtEffectiveTime.Enabled = false;
                    this.panelEffectiveTime.Enabled = false;//默认隐藏有效期选择器
                }
            }

            // From here on, control changes made by code or by the user go through UpdateLink.
            this.isInit = false;
        }

        /// <summary>
        /// 根据链接状态调整窗体大小和控件样式
        /// </summary>
        private void SetControlStyle()
        {
            // A link with any status other than 0 is shown collapsed. The form shrinks to 250, the
            // settings are hidden, and the copy button moves up to y=150 and turns grey.
            if (_fileEntity.LinkDTO.status != 0)
            {
                this.Height = 250;
                panelContent.Height = 221;

                btnCopyLinks.Location = new Point(155,150);
                btnCopyLinks.ForeColor = Color.Gray;
                SetVisble(false);
            }
            else
            {
                // Status 0 shows the full form at height 390, with the copy button below the
                // settings at y=290.
                this.Height = 390;
                panelContent.Height = 360;
                btnCopyLinks.Location = new Point(155, 290);
                btnCopyLinks.ForeColor = Color.White;
                SetVisble(true);
            }
        }

        /// <summary>
        /// 设置控件是否可见
        /// </summary>
        /// <param name="isDisable"></param>
        private void SetVisble(bool isDisable)
        {
            // The handler is always removed first, so switching states more than once never
            // attaches it twice. With two handlers attached, a single click would copy twice.
            btnCopyLinks.Click -= this.btnCopyLink_Click;
            if (isDisable)
            {
                // Only an enabled link gets the copy handler and theme colours. A disabled link
                // keeps a button with no click action.
                btnCopyLinks.Click += this.btnCopyLink_Click;
                btnCopyLinks.FlatAppearance.MouseOverBackColor = MyCache.SystemButtonHoverColor;
                btnCopyLinks.FlatAppearance.MouseDownBackColor = MyCache.SystemButtonHoverColor;
                btnCopyLinks.BackColor = MyCache.SystemThemeColor;
                linkSharelink.Enabled = true;
            }
            else
            {
                btnCopyLinks.Click -= this.btnCopyLink_Click;
                btnCopyLinks.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
                btnCopyLinks.FlatAppearance.MouseDownBackColor = MyCache.SystemMenuHoverColor;
                btnCopyLinks.BackColor = MyCache.SystemMenuHoverColor;
                linkSharelink.Enabled = false;
            }

            // Opening the link in a browser is allowed only while the controls are shown.
            this.btnShowLinksWeb.Enabled = isDisable;
            this.lblSetPassword.Visible = isDisable;
            this.lblSetEffectiveTime.Visible = isDisable;//隐藏有效期选择器
            this.txtPassword.Visible = isDisable;
            this.ckBoxSetEffectiveTime.Visible = isDisable;
            this.txtEffectiveTime.Visible = isDisable;
            this.dtEffectiveTime.Visible = isDisable;
            this.panelEffectiveTime.Visible = isDisable;//隐藏有效期选择器
        }


        /// <summary>
        /// 创建链接
        /// 1、创建链接信息
        /// 2、加载链接数据
        /// </summary>
        public void CreatLink()
        {
            // Each of the six characters comes from a 4-byte random value reduced modulo 36. For
            // example, a value of 100 gives 100 % 36 = 28, which picks '2', the third digit after
            // the 26 letters.
            string codeSeed = "abcdefghijklmnopqrstuvwxyz0123456789";
            string result = "";
            using (System.Security.Cryptography.RNGCryptoServiceProvider random = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < 6; i++)
                {
                    random.GetBytes(buffer);
                    result += codeSeed[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)codeSeed.Length)];
                }
            }

            LinkNewDTO linkDTO = null;
            AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
            {
                // The random code is passed to the service and then kept as the link's password.
                linkDTO = _fileService.CreateLink(_fileEntity.FileId, DtoConverter.ToFileType(_fileEntity.FileType), shareType,result);
            });
            // linkDTO is read as soon as the helper returns, so the helper must have run the
            // lambda by then. Otherwise linkDTO would still be null here.
            des = new DES(linkDTO.linkCode);
            // The service DTO is copied field by field into the entry's own LinkNewDTO type. The
            // password comes from the local code, not from the service result.
            FileEntity.LinkNewDTO newDto = new FileEntity.LinkNewDTO();
            newDto.createrName = linkDTO.createrName;
            newDto.createTime = linkDTO.createTime;
            newDto.downCount = linkDTO.downCount;
            newDto.expirationTime = linkDTO.expirationTime;
            newDto.fileId = linkDTO.fileId;
            newDto.https = linkDTO.https;
            newDto.linkCode = linkDTO.linkCode;
            newDto.linkId = linkDTO.linkId;
            newDto.password = result;
            newDto.operation = linkDTO.operation;
            newDto.viewCount = linkDTO.viewCount;
            // Going through the setter stores the DTO on the entry and runs LoadData, so the
            // controls show the new link at once.
            this.LinkDTO =newDto;

            // The cache entry is replaced in the repository that matches the entry type.
            if (_fileEntity.FileType == FileEntityType.personalFile)
            {
                MyCache.GetPersonalRepo().Replace(_fileEntity);
            }
            else
            {
                MyCache.GetEnterpriseRepo().Replace(_fileEntity);
            }
            // Marks the entry as having a link. The close handlers report DialogResult.OK only
            // when this is true.
            _fileEntity.links = true;
        }

        /// <summary>
        /// 链接分享LinkDTO
        /// </summary>
        public FileEntity.LinkNewDTO LinkDTO
        {
            set
            {
                _fileEntity.LinkDTO = value;
                // When called off the UI thread, LoadData is queued to the UI thread with
                // BeginInvoke and runs later. On the UI thread it runs before the setter returns.
                if (InvokeRequired)
                {
                    BeginInvoke(new MethodInvoker(LoadData));
                }
                else
                {
                    LoadData();
                }
            }
        }


        /// <summary>
        /// 关闭页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnColse_Click(object sender, EventArgs e)
        {
            if (_fileEntity.links)
            {
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        #region 界面色调转变
        private void btnCopyLink_Click(object sender, EventArgs e)
        {
            Object str = linkSharelink.Text;
            try
            {
                // The displayed text has && for each &, so it is turned back before copying.
                Clipboard.SetText(str.ToString().Replace("&&", "&"));
                _opreatorDoc.ShowMsgInfo("CopyLinksSucceed", "Information");
            }
            catch (Exception ex)
            {
                // The log keeps the displayed address and the serialized exception.
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FrmFileLinks_btnCopyLink_Click", "复制外链地址异常：地址:" + linkSharelink.Text + "异常信息:" + JsonHelper.JsonSerialize(ex));
                _opreatorDoc.ShowMsgInfo("CopyLinksSucceed", "Information");
            }
        }

       
        /// <summary>
        /// Turns the selected index back into an operation name. The mapping depends on the item
        /// order built in Load.
        /// </summary>
        private void cmbShareType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs during loading too, so shareType always tracks the selection even while
                // isInit blocks the update.
                switch (cmbLinksType.SelectedIndex)
                {
                    case 0:
                        shareType = "Preview";
                        break;
                    case 1:
                        // Index 1 is PreviewDownload except for an enterprise entry without
                        // download. There the list is [OnlyPreview, OnlyUpload], so index 1 means
                        // Upload.
                        if (_fileEntity.FileType != FileEntityType.enterpriseFile || _fileEntity.download)
                        {
                            shareType = "Download";
                        }
                        else
                        {
                            shareType = "Upload";
                        }
                        break;
                    case 2:
                        shareType = "Upload";
                        break;
                }

                // Before a link exists only shareType changes. After that, the operation is
                // written to the DTO and sent with the link's current status.
                if (_fileEntity.LinkDTO != null)
                {
                    _fileEntity.LinkDTO.operation = shareType;
                    UpdateLink(_fileEntity.LinkDTO.status);
                }
            }
            catch (Exception)
            {
                _opreatorDoc.ShowMsgInfo("SettingLinksTypeFailed", "Information");
            }
        }

        /// <summary>
        /// 取消分享
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmBtnNoFocus2_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing is deleted unless the user confirms the dialog.
                if (_opreatorDoc.ShowMsgBtn("CancelLinksMsg", "Information"))
                {
                    bool isSuccess = false;
                    AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
                    {
                        isSuccess = _fileService.DeleteLink(_fileEntity.LinkDTO.linkId, DtoConverter.ToFileType(_fileEntity.FileType),DomainCache.ActivationBossModel);
                    });

                    // If the service returns false, no message is shown and the form stays open
                    // with the link unchanged.
                    if (isSuccess)
                    {
                        // The entry is cleared and written back to its repository cache before the
                        // form closes, so the cached entry no longer holds the link.
                        _fileEntity.LinkDTO = null;
                        //更新cache数据
                        if (_fileEntity.FileType == FileEntityType.personalFile)
                        {
                            MyCache.GetPersonalRepo().Replace(_fileEntity);
                        }
                        else
                        {
                            MyCache.GetEnterpriseRepo().Replace(_fileEntity);
                        }
                        _opreatorDoc.ShowMsgInfo("CancelLinksSucceed", "Information");
                        // Set before Close so the caller sees it when the dialog returns.
                        this.isCancelShare = true;
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FrmFileLinks_frmBtnNoFocus2_Click", ex.Message + ex.StackTrace);
                string msg = domain.model.status.ErrInfo.GetErrInfo(ex.Message);
                _opreatorDoc.ShowMsgInfo(msg, "Information", false);
            }
        }


        /// <summary>
        /// 访问分享链接
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmBtnNoFocus1_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty link text does nothing. Any failure starting the URL is swallowed.
                if (!string.IsNullOrEmpty(linkSharelink.Text))
                {
                    // The && pairs are turned back into & before the URL goes to Process.Start.
                    System.Diagnostics.Process.Start(linkSharelink.Text.Replace("&&", "&"));
                }
            }
            catch (Exception)
            { }
        }

        private void linkSharelink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Unlike the open button, clicking the label also checks the enable switch.
                if (StartUsing.Checked && !string.IsNullOrEmpty(linkSharelink.Text))
                {
                    System.Diagnostics.Process.Start(linkSharelink.Text.Replace("&&", "&"));
                }
            }
            catch (Exception)
            { }
        }
      
        /// <summary>
        /// 确认密码
        /// </summary>
        private void ComfirmPassword()
        {

            // Only a password of exactly six characters is saved. Shorter input stays in the box
            // and is not sent.
            if (this.txtPassword.Text.Length == 6)
            {
                string plainText = this.txtPassword.Text.Trim();
                if (!string.IsNullOrEmpty(plainText))
                {
                    _fileEntity.LinkDTO.password = plainText;
                }
                // Always sends status 0 with the new password.
                UpdateLink(0);
            }
        }


        /// <summary>
        /// 更新链接
        /// </summary>
        /// <param name="status">链接状态</param>
        private void UpdateLink(int status)
        {
            try
            {
                // While isInit is true this does nothing, so filling controls from a loaded link
                // never writes back to the server.
                if (!isInit)
                {
                    // Copies the password and expiry from the controls into LinkDTO first, because
                    // the service call reads them from there.
                    this.SetUpValue();
                    bool isSuccess = false;
                    AsyncExcuteHelper.AsyncExcuteWithWaitingBar(this, () =>
                    {
                        // The operation sent is the shareType field, not LinkDTO.operation, so the
                        // combo handler must have run for the right value to go out.
                        isSuccess = _fileService.UpdateLink(_fileEntity.LinkDTO.expirationTime, _fileEntity.FileId, 
                            DtoConverter.ToFileType(_fileEntity.FileType), _fileEntity.LinkDTO.linkId, _fileEntity.LinkDTO.password, shareType, status);
                    });
                   
                }
            }
            catch (Exception e)
            {
                LogHelper.WriterLog(LogHelper.LogType.ERROR, "FrmFileLinks_UpdateLink", e.Message + e.StackTrace);
                string str = e.Message;
                // A permission error gets its own message. Every other failure shows the generic
                // modification-failed message.
                if (str == "errorNoPermission")
                {
                    _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("InfoNoAccess"), ""),
                                            "Information", false);
                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("ModifiedFailed", "Information");
                }
            }
            

        }

        /// <summary>
        /// 重写form窗体wm_nclbuttondblclk事件，避免窗口双击最大化
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // Intercepts Win32 mouse hit-testing so the borderless form can be moved and cannot be
            // maximized.
            switch (m.Msg)
            {
                case 0x84://WM_NCHITTEST  
                    base.WndProc(ref m);
                    // A hit on the client area (HTCLIENT, 1) is reported as the caption
                    // (HTCAPTION, 2), so dragging anywhere on the form moves it.
                    if ((int)m.Result == 0x1)
                        m.Result = (IntPtr)0x2;
                    return;
                // 捕获鼠标事件然后返回ht_caption，达到移动窗口目的  
                case 0xA3://WM_NCLBUTTONDBCLK  
                    // A non-client double-click is dropped. Since the whole form counts as
                    // caption, this stops double-click maximizing.
                    return;
            }
            base.WndProc(ref m);
        }

        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            // Leaving the close icon restores the theme colour. Hovering turns it red.
            picWinClose.BackColor = MyCache.SystemThemeColor;
        }

        private void pictureBox2_MouseHover(object sender, EventArgs e)
        {
            picWinClose.BackColor = Color.Red;
        }

        /// <summary>
        /// Close icon. It returns OK when the entry has a link, created here or already present, so
        /// the caller can refresh it.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            if (_fileEntity.links)
            {
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        private void pictureBox3_MouseLeave(object sender, EventArgs e)
        {
            // Hover feedback for the minimize icon, which InitControl creates hidden.
            picWinMin.BackColor = MyCache.SystemThemeColor;
        }

        private void pictureBox3_MouseHover(object sender, EventArgs e)
        {
            picWinMin.BackColor = Color.LightGray;
        }

        /// <summary>
        /// Hides the form rather than minimizing it.
        /// </summary>
        private void pictureBox3_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        #endregion
        /// <summary>
         /// 设置有效期
         /// </summary>
         /// <param name="sender"></param>
         /// <param name="e"></param>
        private void dtEffectiveTime_CloseUp(object sender, EventArgs e)
        {
            try
            {
                // The text box gets the picked day first, then the picker's value is moved to
                // 23:59:59 of that day, so the expiry covers the whole chosen day.
                this.txtEffectiveTime.Text = dtEffectiveTime.Value.ToString("yyyy-MM-dd");
                this.dtEffectiveTime.Value = new DateTime(this.dtEffectiveTime.Value.Year,
                    this.dtEffectiveTime.Value.Month, this.dtEffectiveTime.Value.Day, 23, 59, 59);
                // Sends status 0 together with the new expiry, which SetUpValue copies from the
                // picker.
                this.UpdateLink(0);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// 设置更新安全相关属性
        /// </summary>
        private void SetUpValue()
        {
            // The password is copied only when it has exactly six characters. Otherwise the DTO
            // keeps its previous password.
            if (!string.IsNullOrEmpty(this.txtPassword.Text) && this.txtPassword.Text.Length == 6)
            {

                _fileEntity.LinkDTO.password = this.txtPassword.Text;
            }

            // An unchecked expiry box or empty text leaves expirationTime as it is. Unchecking
            // already sets it to 0 in the toggle handler.
            if (this.ckBoxSetEffectiveTime.Checked && !string.IsNullOrEmpty(this.txtEffectiveTime.Text))
            {
                // The text's day at midnight is compared with the picker's day at midnight. For
                // example, if both show day D the test passes and the expiry becomes the picker's
                // full value, 23:59:59 on D after a CloseUp.
                if (Convert.ToDateTime(this.txtEffectiveTime.Text) >= dtEffectiveTime.Value.Date)
                {
                    _fileEntity.LinkDTO.expirationTime = DateHelper.LocaTimeTojavaDate(this.dtEffectiveTime.Value);

                }
            }

        }







        #region 设置链接控件事件
        /// <summary>
        /// 启动外链分享
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StartUsing_UserControlBtnChecked(object sender, EventArgs e)
        {
            // The switch maps to status 0 (enabled) or 2. The DTO is updated before
            // SetControlStyle, which reads the status to choose the layout.
            _fileEntity.LinkDTO.status = this.StartUsing.Checked ? 0 : 2;
            SetControlStyle();

            // This isInit check repeats the one inside UpdateLink, so toggling during LoadData
            // only changes the layout.
            if (!this.isInit)
            {
                this.UpdateLink(this.StartUsing.Checked ? 0 : 2);
            }
        }

        /// <summary>
        /// One handler serves both check boxes and tells them apart by the Name set in InitControl.
        /// Renaming either control would stop it from matching.
        /// </summary>
        private void CkBoxSet_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            this.SuspendLayout();
            RadCheckBox ckBox = sender as RadCheckBox;
            switch (ckBox.Name)
            {
                case "ckBoxSetPwd":
                    // The password box is usable only while its hidden check box is checked.
                    this.txtPassword.Enabled = ckBox.Checked;
                    if (ckBox.Checked)
                    {
                        if (txtPassword.Text.Length == 6) this.lblWaringInfo.Visible = false;
                        else this.lblWaringInfo.Visible = true;
                    }
                    else
                    {
                        // Unchecking clears both the box and the DTO password and sends the
                        // change. The text is then empty, so the warning is shown.
                        this.txtPassword.Text = "";
                        _fileEntity.LinkDTO.password = "";
                        this.UpdateLink(0);
                        if (txtPassword.Text.Length == 6) this.lblWaringInfo.Visible = false;
                        else this.lblWaringInfo.Visible = true;
                    }

                    break;
                case "ckBoxSetEffectiveTime":
                    // The text box, picker and panel are enabled together with the expiry check
                    // box.
                    this.txtEffectiveTime.Enabled = ckBox.Checked;
                    this.dtEffectiveTime.Enabled = ckBox.Checked;
                    this.panelEffectiveTime.Enabled = ckBox.Checked;
                    if (ckBox.Checked)
                    {
                        // Checking copies the picker's day into the text so SetUpValue's
                        // comparison passes and sends the picker value as the expiry.
                        this.txtEffectiveTime.Text = dtEffectiveTime.Value.ToString("yyyy-MM-dd");
                    }
                    else
                    {
                        this.txtEffectiveTime.Text = "";
                        // An expirationTime of 0 means no expiry, which LoadData shows as an
                        // unchecked box.
                        _fileEntity.LinkDTO.expirationTime = 0;
                    }
                    // Both expiry states are sent with status 0.
                    this.UpdateLink(0);
                    break;
            }
            this.ResumeLayout();
            return;
        }
        #endregion


        #region 基础控件事件
        /// <summary>
        /// 日期选择控件屏蔽
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtEffectiveTime_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key press is discarded, so the expiry text changes only through code from the
            // picker.
            e.Handled = true;
        }

        /// <summary>
        /// 文本密码修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtPassword_KeyUp(object sender, KeyEventArgs e)
        {
            // The warning tracks the length after each key. It hides only at exactly six
            // characters, the same rule ComfirmPassword and SetUpValue use.
            if (this.txtPassword.Text.Length == 6)
            {
                this.lblWaringInfo.Visible = false;
            }
            else
            {
                this.lblWaringInfo.Visible = true;
            }
        }

        private void TxtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through digits, letters, backspace (8), Ctrl+C (3) and Ctrl+A (1). Every other
            // typed character is dropped, and MaxLength caps the input at six.
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 3 && e.KeyChar != 1 && !Char.IsLetter(e.KeyChar))
            {
                e.Handled = true;
            }
        }
        #endregion
        /// <summary>
        /// 初始化设置链接界面
        /// </summary>
        private void InitControl()
        {
            // Creates every control in code. The constructor calls this right after
            // InitializeComponent.
            this.StartUsing = new OnOffButton.OnOffButton();
            this.lblLineTop = new PelrafenLabel();
            this.lblLineLeft = new PelrafenLabel();
            this.lblLineRight = new PelrafenLabel();
            this.lblLineBottom = new PelrafenLabel();
            this.lblSetStartUsing = new PelrafenLabel();
            this.lblSetUrl = new PelrafenLabel();
            this.lblSetAcl = new PelrafenLabel();
            this.lblSetEffectiveTime = new PelrafenLabel();
            this.lblSetPassword = new PelrafenLabel();
            this.linkSharelink = new LinkLabel();
            this.cmbLinksType = new ComboBox();
            this.btnCopyLinks = new Button();
            this.panelContent = new Panel();
            this.ckBoxSetPwd = new RadCheckBox();
            this.txtPassword = new TextBox();
            this.ckBoxSetEffectiveTime = new RadCheckBox();
            this.txtEffectiveTime = new TextBox();
            this.lblWaringInfo = new PelrafenLabel();
            this.panelEffectiveTime = new Panel();
            this.dtEffectiveTime = new PelrafenDateTimePicker();
            this.btnCancelLinks = new PelrafenOpreationButton();
            this.btnShowLinksWeb = new PelrafenOpreationButton();
            this.picWinClose           =   new System.Windows.Forms.PictureBox();
            this.picWinMin = new System.Windows.Forms.PictureBox();
            this.lblTitle = new PelrafenLabel();
            this.windows8Theme1 = new Telerik.WinControls.Themes.Windows8Theme();
            // Layout is suspended while the controls are configured and resumed near the end with
            // ResumeLayout(false).
            this.SuspendLayout(); 
            // 
            //lblSetStartUsing
            // 
            lblSetStartUsing.AutoSize = false;
            lblSetStartUsing.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblSetStartUsing.ForeColor = Color.FromArgb(102, 102, 102);
            lblSetStartUsing.Location = new System.Drawing.Point(0, 40);
            lblSetStartUsing.Name = "label10";
            this.lblSetStartUsing.TextAlign =System.Drawing.ContentAlignment.MiddleRight;
            lblSetStartUsing.Size = new System.Drawing.Size(150, 17);
            lblSetStartUsing.TabIndex = 17;
            lblSetStartUsing.Text = CultureHelper.GetValue("EnableLinks");
            // 
            // StartUsing
            // 
            this.StartUsing.Checked = false;
            this.StartUsing.CheckStyleX = OnOffButton.CheckStyle.style1;
            this.StartUsing.Cursor = System.Windows.Forms.Cursors.Hand;
            this.StartUsing.Location = new System.Drawing.Point(155, 40);
            this.StartUsing.Name = "StartUsing";
            this.StartUsing.Size = new System.Drawing.Size(36, 24);
            this.StartUsing.TabIndex = 29;
            this.StartUsing.UserControlBtnChecked += new OnOffButton.OnOffButton.BtnCheckedHandle(this.StartUsing_UserControlBtnChecked);
            // 
            // btnCancelLinks
            // 
            this.btnCancelLinks.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancelLinks.FlatAppearance.BorderSize = 0;
            this.btnCancelLinks.FlatAppearance.BorderColor = Color.White;
            this.btnCancelLinks.FlatAppearance.MouseOverBackColor = Color.Silver;
            this.btnCancelLinks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancelLinks.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnCancelLinks.ForeColor = Color.FromArgb(0, 150, 253);
            this.btnCancelLinks.Location = new System.Drawing.Point(465, 40);
            this.btnCancelLinks.Name = "BtnCancelShare";
            this.btnCancelLinks.Size = new System.Drawing.Size(100, 25);
            this.btnCancelLinks.TabIndex = 20;
            this.btnCancelLinks.Text = CultureHelper.GetValue("CancelLinks");
            this.btnCancelLinks.UseVisualStyleBackColor = true;
            this.btnCancelLinks.Click += new System.EventHandler(this.frmBtnNoFocus2_Click);
            // 
            // btnShowLinksWeb
            // 
            this.btnShowLinksWeb.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnShowLinksWeb.FlatAppearance.BorderSize = 0;
            this.btnShowLinksWeb.FlatAppearance.BorderColor = Color.White;
            this.btnShowLinksWeb.FlatAppearance.MouseOverBackColor = Color.Silver;
            this.btnShowLinksWeb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShowLinksWeb.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnShowLinksWeb.ForeColor = Color.FromArgb(0, 150, 253);
            this.btnShowLinksWeb.Location = new System.Drawing.Point(370, 40);
            this.btnShowLinksWeb.Margin = new System.Windows.Forms.Padding(0);
            this.btnShowLinksWeb.Name = "BtnGetShare";
            this.btnShowLinksWeb.Size = new System.Drawing.Size(100, 25);
            this.btnShowLinksWeb.TabIndex = 19;
            this.btnShowLinksWeb.Text = CultureHelper.GetValue("GoLinksPage");
            this.btnShowLinksWeb.UseVisualStyleBackColor = true;
            this.btnShowLinksWeb.Click += new System.EventHandler(this.frmBtnNoFocus1_Click);
            // 
            //lblSetUrl
            // 
            lblSetUrl.AutoSize = false;
            lblSetUrl.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblSetUrl.ForeColor = Color.FromArgb(102, 102, 102);
            lblSetUrl.Location = new System.Drawing.Point(0, 89);
            lblSetUrl.Name = "label10";
            lblSetUrl.Size = new System.Drawing.Size(150, 17);
            lblSetUrl.TabIndex = 17;
            lblSetUrl.Text = CultureHelper.GetValue("LinksAddress");
            // 
            //lblLineTop
            // 
            lblLineTop.BackColor = Color.FromArgb(204, 204, 204);
            lblLineTop.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            // These four one-pixel labels draw a grey box from (155,87) to (535,112) around the
            // link address.
            lblLineTop.Location = new System.Drawing.Point(155, 87);
            lblLineTop.Margin = new System.Windows.Forms.Padding(0);
            lblLineTop.Name = "lblLineTop";
            lblLineTop.Size = new System.Drawing.Size(380, 1);
            lblLineTop.TabIndex = 6;
            // 
            //lblLineLeft
            // 
            lblLineLeft.BackColor = Color.FromArgb(204, 204, 204);
            lblLineLeft.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblLineLeft.Location = new System.Drawing.Point(155, 87);
            lblLineLeft.Margin = new System.Windows.Forms.Padding(0);
            lblLineLeft.Name = "lblLineLeft";
            lblLineLeft.Size = new System.Drawing.Size(1, 25);
            lblLineLeft.TabIndex = 1;
            // 
            //lblLineRight
            // 
            lblLineRight.BackColor = Color.FromArgb(204, 204, 204);
            lblLineRight.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblLineRight.Location = new System.Drawing.Point(535, 87);
            lblLineRight.Margin = new System.Windows.Forms.Padding(0);
            lblLineRight.Name = "lblLineRight";
            lblLineRight.Size = new System.Drawing.Size(1, 25);
            lblLineRight.TabIndex = 55;
            // 
            //lblLineBottom
            // 
            lblLineBottom.BackColor = Color.FromArgb(204, 204, 204);
            lblLineBottom.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblLineBottom.Location = new System.Drawing.Point(155, 112);
            lblLineBottom.Margin = new System.Windows.Forms.Padding(0);
            lblLineBottom.Name = "lblLineBottom";
            lblLineBottom.Size = new System.Drawing.Size(380, 1);
            lblLineBottom.TabIndex = 8;
            // 
            // linkSharelink
            // 
            this.linkSharelink.AutoSize = true;
            this.linkSharelink.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.linkSharelink.DisabledLinkColor = MyCache.SystemMenuHoverColor;
            this.linkSharelink.LinkBehavior = LinkBehavior.HoverUnderline;
            linkSharelink.LinkColor = Color.FromArgb(117, 128, 156);
            this.linkSharelink.Location = new System.Drawing.Point(160, 92);
            this.linkSharelink.Name = "linkSharelink";
            this.linkSharelink.Size = new System.Drawing.Size(268, 17);
            this.linkSharelink.TabIndex = 10;
            this.linkSharelink.TabStop = true;
            this.linkSharelink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkSharelink_LinkClicked);
            // 
            //lblSetPassword
            // 
            lblSetPassword.AutoSize = false;
            lblSetPassword.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblSetPassword.ForeColor = Color.FromArgb(102, 102, 102);
            lblSetPassword.Name = "pelrafenLabel1";
            lblSetPassword.TabIndex = 53;
            lblSetPassword.Text = CultureHelper.GetValue("SettingLinksPwd");
            lblSetPassword.Size = new System.Drawing.Size(150, 26);
            lblSetPassword.Location = new System.Drawing.Point(0, 138);
            // 
            // ckBoxSetPwd
            // 
            ckBoxSetPwd.Name = "ckBoxSetPwd";
            // Placed at x = -20 and hidden, so this check box is never seen or clicked and only
            // holds state.
            ckBoxSetPwd.Location = new Point(lblSetPassword.Location.X - 20, 146);
            ckBoxSetPwd.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            ckBoxSetPwd.ToggleStateChanged += new StateChangedEventHandler(CkBoxSet_ToggleStateChanged);
            ckBoxSetPwd.Visible = false;
            // 
            // txtPassword
            // 
            this.txtPassword.ForeColor = Color.FromArgb(153, 153, 153);
            this.txtPassword.Location = new System.Drawing.Point(155, 140);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(381, 25);
            this.txtPassword.TabIndex = 56;
            // Caps input at six characters, matching the length the save code requires.
            this.txtPassword.MaxLength = 6;
            this.txtPassword.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            // With the IME disabled, text goes through KeyPress directly.
            this.txtPassword.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtPassword_KeyUp);
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtPassword_KeyPress);
            // 
            // ckBoxSetEffectiveTime
            // 
            ckBoxSetEffectiveTime.AutoSize = false;
            ckBoxSetEffectiveTime.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            ckBoxSetEffectiveTime.ForeColor = Color.FromArgb(102, 102, 102);
            ckBoxSetEffectiveTime.Text = CultureHelper.GetValue("SettingLinksExpiry");
            ckBoxSetEffectiveTime.Size = new System.Drawing.Size(146, 26);
            ckBoxSetEffectiveTime.Location = new System.Drawing.Point(0, 188);
            ckBoxSetEffectiveTime.Name = "ckBoxSetEffectiveTime";
            ckBoxSetEffectiveTime.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            ckBoxSetEffectiveTime.ToggleStateChanged += new StateChangedEventHandler(CkBoxSet_ToggleStateChanged);
            // 
            // lblWaringInfo
            // 
            this.lblWaringInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblWaringInfo.Location = new System.Drawing.Point(155, 165);
            this.lblWaringInfo.Name = "lblWaringInfo";
            this.lblWaringInfo.Size = new System.Drawing.Size(381, 23);
            this.lblWaringInfo.TabIndex = 54;
            lblWaringInfo.Text =CultureHelper.GetValue("PlsSixPwd"); 
            this.lblWaringInfo.ForeColor = Color.Red;
            this.lblWaringInfo.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panelEffectiveTime.Controls.Add(this.txtEffectiveTime);
            this.panelEffectiveTime.Controls.Add(this.dtEffectiveTime);
            // The text box and picker overlap inside this panel at the same origin, and the text
            // box is 29 pixels narrower than the picker.
            this.panelEffectiveTime.Location = new System.Drawing.Point(154, 190);
            this.panelEffectiveTime.Name = "panel1";
            this.panelEffectiveTime.Size = new System.Drawing.Size(381, 25);
            this.panelEffectiveTime.TabIndex = 52;
            this.panelEffectiveTime.Visible = true;
            // 
            // dtEffectiveTime
            // 
            this.dtEffectiveTime.BorderColor = System.Drawing.Color.Gray;
            this.dtEffectiveTime.CalendarForeColor = Color.FromArgb(153, 153, 153);
            this.dtEffectiveTime.CalendarTitleForeColor = System.Drawing.SystemColors.ControlDark;
            this.dtEffectiveTime.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.dtEffectiveTime.Location = new System.Drawing.Point(2, 0);
            this.dtEffectiveTime.Name = "dtEffectiveTime";
            this.dtEffectiveTime.Size = new System.Drawing.Size(379, 25);
            this.dtEffectiveTime.TabIndex = 50;
            dtEffectiveTime.BorderColor = Color.FromArgb(153, 153, 153);
            this.dtEffectiveTime.CloseUp += new System.EventHandler(this.dtEffectiveTime_CloseUp);
            // 
            //txtEffectiveTime
            // 
            this.txtEffectiveTime.ForeColor = Color.FromArgb(153, 153, 153);
            this.txtEffectiveTime.Location = new System.Drawing.Point(2, 0);
            this.txtEffectiveTime.Name = "txtEffectiveTime";
            this.txtEffectiveTime.Size = new System.Drawing.Size(350, 25);
            this.txtEffectiveTime.TabIndex = 56;
            this.txtEffectiveTime.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.txtEffectiveTime.KeyPress += new KeyPressEventHandler(TxtEffectiveTime_KeyPress);
            // 
            // lblSetAcl
            // 
            lblSetAcl.AutoSize = false;
            lblSetAcl.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            lblSetAcl.ForeColor = Color.FromArgb(102, 102, 102);
            lblSetAcl.Location = new System.Drawing.Point(0, 243);
            lblSetAcl.Name = "label10";
            lblSetAcl.Size = new System.Drawing.Size(150, 17);
            lblSetAcl.TextAlign = ContentAlignment.MiddleRight;
            lblSetAcl.TabIndex = 17;
            lblSetAcl.Text =   CultureHelper.GetValue("SettingLinksAccess");
            lblSetAcl.TextAlign = ContentAlignment.MiddleRight;
            ckBoxSetEffectiveTime.TextAlignment = ContentAlignment.MiddleRight;
            ckBoxSetEffectiveTime.CheckAlignment = ContentAlignment.MiddleRight; 
            lblSetPassword.TextAlign = ContentAlignment.MiddleRight;
            lblSetStartUsing.TextAlign = ContentAlignment.MiddleRight;
            lblSetUrl.TextAlign = ContentAlignment.MiddleRight;
            // 
            //cmbLinksType
            // 
            this.cmbLinksType.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbLinksType.ForeColor = Color.FromArgb(153, 153, 153);
            this.cmbLinksType.FormattingEnabled = true;
            this.cmbLinksType.Location = new System.Drawing.Point(155, 240);
            this.cmbLinksType.Name = "cmbShareType";
            this.cmbLinksType.Size = new System.Drawing.Size(381, 26);
            this.cmbLinksType.TabIndex = 18;
            this.cmbLinksType.SelectedValueChanged += new System.EventHandler(this.cmbShareType_SelectedValueChanged);
            // 
            // btnCopyLinks
            // 
            this.btnCopyLinks.BackColor = Color.FromArgb(0, 150, 253);
            this.btnCopyLinks.FlatAppearance.BorderSize = 0;
            this.btnCopyLinks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCopyLinks.ForeColor = System.Drawing.Color.White;
            this.btnCopyLinks.Location = new System.Drawing.Point(150, 310);
            this.btnCopyLinks.Name = "btnCopyLink";
            this.btnCopyLinks.Size = new System.Drawing.Size(335, 30);
            this.btnCopyLinks.TabIndex = 22;
            this.btnCopyLinks.Text = CultureHelper.GetValue("CopyLinks");
            this.btnCopyLinks.UseVisualStyleBackColor = false;
            this.btnCopyLinks.Click += new System.EventHandler(this.btnCopyLink_Click);
            // 
            //picWinClose
           
            this.picWinClose.Image = global::ixvatro.torvenex.winform.Res.button.normal.wclosed;
            this.picWinClose.Location = new System.Drawing.Point(570, 0);
            this.picWinClose.Name = "pictureBox2";
            this.picWinClose.Size = new System.Drawing.Size(32, 28);
            this.picWinClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picWinClose.TabIndex = 33;
            this.picWinClose.TabStop = false;
            this.picWinClose.Click += new System.EventHandler(this.pictureBox2_Click);
            this.picWinClose.MouseLeave += new System.EventHandler(this.pictureBox2_MouseLeave);
            this.picWinClose.MouseHover += new System.EventHandler(this.pictureBox2_MouseHover);
   
            //picWinMin
 
            this.picWinMin.Image = global::ixvatro.torvenex.winform.Res.button.normal.wmin;
            this.picWinMin.Location = new System.Drawing.Point(487, 0);
            this.picWinMin.Name = "pictureBox3";
            this.picWinMin.Size = new System.Drawing.Size(32, 28);
            this.picWinMin.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picWinMin.TabIndex = 32;
            this.picWinMin.TabStop = false;
            this.picWinMin.Visible = false;
            this.picWinMin.Click += new System.EventHandler(this.pictureBox3_Click);
            this.picWinMin.MouseLeave += new System.EventHandler(this.pictureBox3_MouseLeave);
            this.picWinMin.MouseHover += new System.EventHandler(this.pictureBox3_MouseHover);
   
            //label6
   
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.Image = global::ixvatro.torvenex.winform.Res.button.normal.share_w;
            this.lblTitle.ImageAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.Location = new System.Drawing.Point(3, 5);
            this.lblTitle.Name = "label6";
            this.lblTitle.Size = new System.Drawing.Size(55, 19);
            this.lblTitle.TabIndex = 31;
            // The leading spaces leave room for the share icon, which is drawn at the label's left
            // edge.
            this.lblTitle.Text = "     " + CultureHelper.GetValue("Links");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0, 150, 252);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            // Overrides the 480x550 size from InitializeComponent. SetControlStyle later sets the
            // height to 250 or 390 once a link is loaded.
            this.ClientSize = new System.Drawing.Size(600, 390);
            this.Controls.Add(panelContent);
            this.Controls.Add(this.picWinClose);
            this.Controls.Add(this.picWinMin);
            this.Controls.Add(this.lblTitle);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmFileLinks";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = CultureHelper.GetValue("Links");
            // Load builds the access list and creates or refetches the link, so no data reaches
            // the controls before the form is shown.
            this.Load += new System.EventHandler(this.FrmFileLinks_Load);
            panelContent.ResumeLayout(false);
            panelContent.PerformLayout();
            this.panelEffectiveTime.ResumeLayout(false);
            this.panelEffectiveTime.PerformLayout();
            // 
            // panelContent
            // 
            panelContent.BackColor = Color.White;
            // The panel is filled last, after all its child controls are configured.
            panelContent.Controls.Add(this.lblLineRight);
            panelContent.Controls.Add(this.lblLineLeft);
            panelContent.Controls.Add(this.lblLineTop);
            panelContent.Controls.Add(this.lblLineBottom);
            panelContent.Controls.Add(this.lblSetStartUsing);
            panelContent.Controls.Add(this.lblSetUrl);
            panelContent.Controls.Add(this.lblSetAcl);
            panelContent.Controls.Add(this.lblSetEffectiveTime);
            panelContent.Controls.Add(this.lblWaringInfo);
            panelContent.Controls.Add(this.lblSetPassword);
            panelContent.Controls.Add(this.btnCancelLinks);
            panelContent.Controls.Add(this.btnShowLinksWeb);
            panelContent.Controls.Add(this.StartUsing);
            panelContent.Controls.Add(this.linkSharelink);
            panelContent.Controls.Add(ckBoxSetPwd);
            panelContent.Controls.Add(this.txtPassword);        
            panelContent.Controls.Add(ckBoxSetEffectiveTime);
            panelContent.Controls.Add(this.panelEffectiveTime);
            panelContent.Controls.Add(this.cmbLinksType);
            panelContent.Controls.Add(this.btnCopyLinks);
            this.panelContent.Location = new System.Drawing.Point(1, 29);
            this.panelContent.Name = "panelContent";
            this.panelContent.Size = new System.Drawing.Size(598, 350);
            panelContent.TabIndex = 0;
            panelContent.BackColor = Color.White;
            this.ResumeLayout(false);
            // Sending the address label and the link behind the other controls keeps the one-pixel
            // border labels drawn over the link text. The link goes back last, so it ends up at
            // the bottom.
            lblSetUrl.SendToBack();
            linkSharelink.SendToBack();
        }

        /// <summary>
        /// Disposes the components container when it was filled, then lets the base form release
        /// its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the Telerik base form's initial size, shape and a placeholder title. InitControl
        /// overrides the size and title right after this runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.visualStudio2012LightTheme1 = new Telerik.WinControls.Themes.VisualStudio2012LightTheme();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // FrmFileLinks
            // 
            this.ClientSize = new System.Drawing.Size(480, 550);
            this.Name = "FrmFileLinks";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "QZ";
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
