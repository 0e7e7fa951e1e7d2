/*
 * Shows one user's profile and, for the signed-in user, lets it be edited and saved, with phone
 * binding through a picture captcha plus an SMS code and email binding through an activation mail.
 * A single instance comes from CIFrmSettingP and is only hidden on close. Callers pass a
 * UserNewDTO to SetUserInfo, which fills the fields, picks the read-only layout through
 * InitControlStatus and loads the avatar on a worker thread. Edit mode, the phone-change panel and
 * the email-change row are switched by clicks and by label Tag values "0"/"1". Hover popups are
 * hidden after a 300 ms BackgroundWorker delay. Saving goes through UserService and pushes the
 * result into DomainCache.UserInfo and UpdatedUserInfoEvent.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using ixvatro.torvenex.winform.core;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.domain.model.dto;
using ixvatro.torvenex.repository.model;
using Telerik.WinControls.Themes;
using System.Threading;
using ixvatro.torvenex.domain.model.param;
using NLog;
using ixvatro.component;
using System.ComponentModel;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.component.Contorl.CustomControl;
using ixvatro.torvenex.winform.component.Contorl.UserContorl;
using ixvatro.torvenex.winform.component.skin;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 设置
    /// </summary>
    public partial class FrmSettingP : RadSkinMain
    {
        private ChatContent frmChatContent;
        #region Flag Feild

        /// <summary>
        /// Singleton created lazily by CIFrmSettingP. It survives closing because
        /// FrmSettingP_FormClosing only hides the form, so its field values stay in place between
        /// uses.
        /// </summary>
        private static FrmSettingP _instance = null;
        /// <summary>
        /// Lock object guarding the creation of _instance.
        /// </summary>
        private static readonly object lockHelper = new object();

        /// <summary>
        /// Receives load and avatar errors that the catch blocks swallow instead of showing.
        /// </summary>
        private readonly Logger Log = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Raised by ChangeUserIcon with the new icon file path, and only after the signed-in user
        /// uploads a new avatar.
        /// </summary>
        public event PelrafenDelegate.UpdatedUserIconHandler UpdatedUserIconEvent;
        /// <summary>
        /// Raised by butsavePwd_Click with the DTO returned by the service after a successful save.
        /// </summary>
        public event PelrafenDelegate.UpdatedUserInfoHandler UpdatedUserInfoEvent;
        #endregion

        #region Service Feild
        /// <summary>
        /// Service objects live as long as the singleton form, so one set serves every showing.
        /// </summary>
        private UserService _userService = new UserService();
        private FileService _fileService = new FileService();
        private FileServiceLogic _fileServiceLogic = FileServiceLogic.CIFileServiceLogic();
        private BaseOpreator _opreator = BaseOpreator.CIOpreatorFLogic();
        private VersionService version = new VersionService();
        #endregion

        #region Property
        /// <summary>
        /// The profile being shown. It is static, so every instance shares it. Handlers compare its
        /// userId with DomainCache.UserInfo.userId to decide between editing the own profile and
        /// only displaying another user.
        /// </summary>
        private static UserNewDTO _userInfo = null;
        /// <summary>
        /// Delay worker. It sleeps 300 ms, then its completion handler hides the popup named by
        /// moveType unless the mouse reached that popup in the meantime.
        /// </summary>
        private BackgroundWorker _hidePan;

        /// <summary>
        /// One-second timer that drives the SMS resend countdown shown on laGetCheck.
        /// </summary>
        private System.Windows.Forms.Timer Countdown = new System.Windows.Forms.Timer();
        /// <summary>
        /// Countdown counter. From 123 the first tick gives 122, so two ticks show the "code sent"
        /// text, then the numbers 120 down to 0 appear. After the reset in Countdown_Tick, later
        /// rounds start at 120 and show 119 down to 0.
        /// </summary>
        private int countNum = 123;
        /// <summary>
        /// Latest captcha. Its image is shown in picCheck and its cookie goes with the SMS request
        /// in laGetCheck_Click, so both must come from the same GetCaptcha call.
        /// </summary>
        private CaptchaDTO cpat;
        /// <summary>
        /// Selects the popup that the delayed hide targets: 1 is panSendMail, 2 is panCountry.
        /// </summary>
        private int moveType;
        /// <summary>
        /// True while the form is read-only. TxtSign_KeyPress then swallows every key typed in the
        /// signature box.
        /// </summary>
        private bool input;
        /// <summary>
        /// Set when the mouse hovers a popup during the 300 ms delay, which cancels that pending
        /// hide. It is cleared after each completion.
        /// </summary>
        private bool isMove;
        #endregion

        #region Private Method

        /// <summary>
        /// Win32 SendMessage declared with a RECT passed by reference. It is used by SetPadding
        /// with EM_SETRECT.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "SendMessage", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern int SendMessageRefRect(IntPtr hWnd, uint msg, int wParam, ref RECT rect);

        /// <summary>
        /// Edit-control message that sets the formatting rectangle. It applies to multiline edit
        /// controls, so the target box must be multiline before SetPadding runs.
        /// </summary>
        private const int EM_SETRECT = 0xB3;

        /// <summary>
        /// Matches the Win32 RECT layout: four ints in Left, Top, Right, Bottom order, so it can be
        /// marshalled by reference.
        /// </summary>
        private struct RECT
        {
            public readonly int Left;
            public readonly int Top;
            public readonly int Right;
            public readonly int Bottom;

            private RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            /// <summary>
            /// Converts to edges, not width and height. Rectangle(5, 5, 100, 20) becomes Left 5,
            /// Top 5, Right 105, Bottom 25.
            /// </summary>
            public RECT(Rectangle r) : this(r.Left, r.Top, r.Right, r.Bottom) { }
        }

        /// <summary>
        /// Private, so instances come only from CIFrmSettingP. The designer controls must exist
        /// before texts, styles and handlers are applied, so InitializeComponent runs first.
        /// SetControlStyle also fetches the first captcha, so building the form calls UserService.
        /// </summary>
        private FrmSettingP()
        {
            InitializeComponent();
            this.Padding=new Padding(1);
            LoadControlsText();
            this.FormClosing += FrmSettingP_FormClosing;
            // A 1000 ms interval makes countNum count seconds.
            this.Countdown.Interval = 1000;
            this.Countdown.Tick +=Countdown_Tick;
            SetControlStyle();
            // Picking a country copies its code into the "+code" label.
            countryControl1.Click += CountryControl1_Click;
            // Hovering the country list sets isMove, which keeps the country popup open.
            countryControl1.MouseHover += panCountry_MouseHover;
        }
        /// <summary>
        /// 加载控件文本
        /// </summary>
        private void LoadControlsText()
        {
            //保存
            this.butSave.Text = CultureHelper.GetValue("Save");

            // The edit and save buttons get localized captions here; SetUserInfo later replaces
            // the save caption.
            btnEdit.Text = CultureHelper.GetValue("Edit");
            //获取验证码
            this.laGetCheck.Text = CultureHelper.GetValue("GetValidateCode");
            //激活
            this.btnActivation.Text = CultureHelper.GetValue("Activation");
            //重新发送
            this.label1.Text = CultureHelper.GetValue("Resend");
            // The leading spaces leave room for the warning icon, which the designer aligns to the
            // left of this label.
            this.laNoGetMail.Text = "       " + CultureHelper.GetValue("NoGetActive");
            //更换
            this.labUpdatePhone.Text = CultureHelper.GetValue("Replace");
            this.labWarning.Text = CultureHelper.GetValue("NotActive");
            //保存
            this.btnSaveEmail.Text = CultureHelper.GetValue("Save");
            this.labUpdateEmail.Text = CultureHelper.GetValue("Replace");
            //性别--默认
            this.txtAge.Text = CultureHelper.GetValue("Male");
            // Items are added as Male then Female. butsavePwd_Click maps the text equal to Male to
            // "m" and anything else to "f".
            this.cmbAge.Items.AddRange(new object[] { CultureHelper.GetValue("Male"), CultureHelper.GetValue("Female") });
            lblPhone.Text = CultureHelper.GetValue("Phone") + ":";
            lblEmail.Text = CultureHelper.GetValue("Email") + ":";
            lblSpace.Text = CultureHelper.GetValue("Space") + ":";
            lblNo.Text = CultureHelper.GetValue("EntPreID") + ":";
            lblUseName.Text = CultureHelper.GetValue("UserName") + ":";
            lblPosition.Text = CultureHelper.GetValue("JobTitle") + ":";
            lblDept.Text = CultureHelper.GetValue("DeptName") + ":";
            lblAccount.Text = CultureHelper.GetValue("UserAccountEx") + ":";
            lblAge.Text = CultureHelper.GetValue("Age") + ":";

            // Placeholder only; LoadPSettingInfo overwrites it with the real name.
            lblUserNameEx.Text = CultureHelper.GetValue("UserName") + ":"; ;
            txtSign.Text = CultureHelper.GetValue("Sign") + ":";
            this.Text = CultureHelper.GetValue("PersonalSettings") + ":";
        }

        void CountryControl1_Click(object sender, EventArgs e)
        {
            // For example, CountryCode "44" shows "+44".
            laPhoneCode.Text = "+" + countryControl1.CountryCode;
        }

        /// <summary>
        /// 定时器
        /// </summary>
        void Countdown_Tick(object sender, EventArgs e)
        {
            try
            {

                
                // Zero ends the round. The counter goes back to 120 for the next round, the timer
                // stops, and the link gets back its text, size, colour and clickability.
                // butsavePwd_Click and picClosed_MouseClick set countNum to 0 so that the next
                // tick ends a running round this way.
                if (countNum == 0)
                {
                    countNum = 120;
                    Countdown.Stop();

                    this.laGetCheck.Text = CultureHelper.GetValue("GetValidateCode");
                    this.laGetCheck.Enabled = true;
                    this.laGetCheck.Size = new Size(68, 17);
                    laGetCheck.BackColor = Color.White;
                    laGetCheck.Location = new Point(150, 45);
                }
                else
                {
                    countNum--;
                    // A grey background marks the link as waiting while the count runs.
                    laGetCheck.BackColor = Color.FromArgb(200, 200, 200);
                    // Values of 120 and below show the remaining seconds. The higher values, 122
                    // and 121 in the first round, show the sent message in a wider label shifted
                    // left.
                    if (countNum <= 120)
                    {
                        laGetCheck.Text = countNum.ToString();
                        laGetCheck.Size = new Size(68, 21);
                        laGetCheck.Location = new Point(154, 43);
                    }
                    else
                    {
                        laGetCheck.Size = new Size(83, 21);
                        laGetCheck.Location = new Point(139, 43);
                        laGetCheck.Text = CultureHelper.GetValue("VerificationCodeSent");
                    }
                }


            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 设置文本内边距
        /// </summary>
        /// <param name="textBox"></param>
        /// <param name="padding"></param>
        public void SetPadding(TextBox textBox, Padding padding)
        {
            // The formatting rectangle is the client area shrunk by the padding. A 232x38 client
            // with Padding(0,5,0,0) gives a rectangle at (0,5) sized 232x33.
            var r = new Rectangle(padding.Left, padding.Top, textBox.ClientSize.Width - padding.Left - padding.Right,
                textBox.ClientSize.Height - padding.Top - padding.Bottom);
            var rc = new RECT(r);
            // Reading Handle creates the window handle if it does not exist yet, so this works
            // from the constructor.
            SendMessageRefRect(textBox.Handle, EM_SETRECT, 0, ref rc);
        }
        /// <summary>
        /// 设置界面的主题样式
        /// </summary>
        private void SetControlStyle()
        {
            //移动窗体
            pelrafenPanel1.MouseDown += new MouseEventHandler(HeaderPanel_Move);
            // Theme colours from MyCache replace the fixed blue set by the designer.
            this.BackColor = MyCache.SystemThemeColor;

            txtSign.ForeColor = Color.White;
            txtSign.BackColor = MyCache.SystemThemeColor;

            // Multiline is set again right before SetPadding because EM_SETRECT acts on multiline
            // edit controls. The height is restored to 38 for the padded text.
            txtSign.Multiline = true;
            txtSign.Height = 38;
            SetPadding(txtSign, new Padding(0,5, 0, 0));

            this.butSave.BackColor = MyCache.SystemThemeColor;
            this.butSave.FlatAppearance.MouseOverBackColor = MyCache.SystemButtonHoverColor;
            // Save starts hidden. butSave and btnEdit sit at the same spot, and the handlers
            // switch which of the two is visible.
            this.butSave.Visible = false;

            this.btnEdit.BackColor = MyCache.SystemThemeColor;
            this.btnEdit.FlatAppearance.MouseOverBackColor = MyCache.SystemButtonHoverColor;

            this.labUpdateEmail.ForeColor = MyCache.SystemThemeColor;
            this.labUpdatePhone.ForeColor = MyCache.SystemThemeColor;
            this.btnSaveEmail.BackColor = MyCache.SystemThemeColor;
            this.panelPic.BackColor = MyCache.SystemThemeColor;
            //设置图标
            this.Icon = new System.Drawing.Icon(MyCache.sysIconPath);

            // The worker is created once here and reused by both MouseLeave handlers.
            _hidePan = new BackgroundWorker();
            _hidePan.DoWork += _hidePan_DoWork;
            _hidePan.RunWorkerCompleted += _hidePan_RunWorkerCompleted;

            // The first captcha is loaded during construction, so picCheck already holds an image
            // when the phone panel first opens.
            cpat = _userService.GetCaptcha();
            picCheck.Image = cpat.captCha;
        }

        /// <summary>
        /// Completion runs on the thread that started the worker, the UI thread here, so it can
        /// hide the panel directly.
        /// </summary>
        void _hidePan_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // isMove true means the user moved onto the popup during the delay, so the popup
                // stays open.
                if (!isMove)
                {
                    switch (moveType)
                    {
                        case 1:
                            panSendMail.Visible = false;
                            break;
                        case 2:
                            panCountry.Visible = false;
                            break;
                        default:
                            break;
                    }
                }

            }
            catch (Exception)
            {
                ;
            }
            // Reset after every delay so that a later leave can hide the popup again.
            isMove = false;
        }
        void _hidePan_DoWork(object sender, DoWorkEventArgs e)
        {
            // Gives the mouse 300 ms to travel from the label onto the popup before the hide check
            // runs.
            Thread.Sleep(300);
        }


        /// <summary>
        /// 窗体关闭事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSettingP_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing becomes hiding, which keeps the singleton and its state. Close calls
            // elsewhere in the class therefore only hide the form.
            this.Hide();
            e.Cancel = true;
        }
        #endregion
        /// <summary>
        /// Double-checked creation under lockHelper. In quick mode no instance is made for a user
        /// whose userType is 2, and null is returned while _instance is still null.
        /// </summary>
        public static FrmSettingP CIFrmSettingP()
        {
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (MySetting.GetQuick())
                    {
                        if (_instance == null && DomainCache.UserInfo.userType != 2)
                        {
                            _instance = new FrmSettingP();
                        }
                    }
                    else
                    {
                        if (_instance == null)
                        {
                            _instance = new FrmSettingP();
                        }
                    }

                }
            }
            return _instance;
        }
        private void PhoneNo_KeyPress(object sender, KeyPressEventArgs e)
        {
        }

        #region 在其他页面显示的方法
        /// <summary>
        /// 
        /// </summary>
        /// <param name="userInfo"></param>
        public void SetUserInfo(UserNewDTO userInfo)
        {
            // The DTO is stored by reference, so later edits in the form write into the caller's
            // object.
            _userInfo = userInfo;

            if (DomainCache.UserInfo.userId == _userInfo.userId)
            {
                this.butSave.Text = CultureHelper.GetValue("Confirm");
            }
            else
            {
                this.butSave.Text = CultureHelper.GetValue("Confirm");
            }
            // Fills the fields and puts the form into its read-only layout.
            LoadPSettingInfo();
        }
        #endregion

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // WM_NCHITTEST. A default result of HTCLIENT (1) is reported as HTCAPTION (2), so
                // dragging anywhere in the client area moves the form.
                case 0x0084: //鼠标在窗体内移动
                    DefWndProc(ref m);
                    if (m.Result.ToInt32() == 0x01)
                    {
                        m.Result = new IntPtr(0x02);
                    }
                    break;
                // WM_NCLBUTTONDBLCLK is swallowed, so double-clicking the caption neither
                // maximizes nor restores the form.
                case 0x00A3: //标题栏双击
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        /// <summary>
        /// Copies every field from _userInfo, chooses the layout for own or other profile, then
        /// starts loading the avatar. Errors are logged, not shown.
        /// </summary>
        private void LoadPSettingInfo()
        {
            var isFriendIcon = false;
            // The avatar source defaults to the signed-in user and switches to _userInfo when
            // another user's profile is shown.
            var user = DomainCache.UserInfo;
            try
            {
                picMore.Image = Res.button.normal.more_d;
                picMore.Click += PicMore_Click;
                txtSign.KeyPress += TxtSign_KeyPress;
                lblUserNameEx.Text = _userInfo.realName;
                txtSign.Text = _userInfo.signature;
                this.txtAccount.Text = _userInfo.userName;
                this.txtUserName.Text = _userInfo.realName;
                this.lblUserName2.Text = _userInfo.realName;
                // "m" shows Male and any other value shows Female. A null gender throws here; the
                // catch below logs it and the remaining fields keep their old text.
                cmbAge.Text = _userInfo.gender.Equals("m") ? CultureHelper.GetValue("Male") : CultureHelper.GetValue("Female");
                txtAge.Text = cmbAge.Text;

                // Only the first department is shown. A non-null empty list throws here and is
                // logged.
                if (_userInfo.depts != null)
                {
                    txtDept.Text = _userInfo.depts[0].name;
                }

                // Without an area code the label keeps its current text, which is "+86" from the
                // designer on first use.
                if (!string.IsNullOrEmpty(_userInfo.areaCode))
                {
                    laPhoneCode.Text = "+" + _userInfo.areaCode;
                    countryControl1.CountryCode= _userInfo.areaCode;
                }

                txtPosition.Text = _userInfo.jobTitle;

                txtNo.Text = _userInfo.empNum;

                // A value of zero or less means there is no quota, and the box shows "Unlimited".
                if (_userInfo.diskSize > 0L)
                {
                    txtSpace.Text = FileSize.Format(_userInfo.diskSize);
                }
                else
                {
                    txtSpace.Text = CultureHelper.GetValue("Unlimited");
                }

                // Own profile shows the Edit button. For another user the form shows the Confirm
                // button, which only closes, and loads that user's avatar.
                if (DomainCache.UserInfo.userId == _userInfo.userId)
                {
                    this.butSave.Visible = false;

                    btnEdit.Visible = true;
                    // Both branches start read-only. Only btnEdit_Click switches the form to
                    // editable.
                    InitControlStatus(true);

                }
                else
                {
                    InitControlStatus(true);
                    this.butSave.Visible = true;
                    this.btnEdit.Visible = false;
                    user = _userInfo;
                    isFriendIcon = true;
                }
              

                // Outside quick mode this first writes "Unbound" into both boxes, so the stored
                // values below replace it only when present.
                showPhoneAndMail();
                if (!string.IsNullOrEmpty(_userInfo.mail))
                {
                    txtEmail.Text = _userInfo.mail;
                }

                if (!string.IsNullOrEmpty(_userInfo.mobile))
                {
                    textPhone.Text = _userInfo.mobile;
                }

            }
            catch (Exception ex)
            {
                Log.Error("加载设置信息出错：" + ex.Message);
            }

            // The avatar is fetched on a separate thread, and ChangeUserIcon moves the image
            // update back to the UI thread.
            System.Threading.Thread thread = new System.Threading.Thread(() =>
            {

                ChangeUserIcon(true, isFriendIcon, user);
            });

            thread.Start();
        }

        private void showPhoneAndMail()
        {
            if (!MySetting.GetQuick())
            {
                this.txtEmail.Text = CultureHelper.GetValue("Unbound");
                this.textPhone.Text = CultureHelper.GetValue("Unbound");
            }
        }
        /// <summary>
        /// 附属按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PicMore_Click(object sender, EventArgs e)
        {
            // The small arrow opens the gender list.
            cmbAge.DroppedDown=true;
        }
        /// <summary>
        /// 初始化控件状态
        /// </summary>
        /// <param name="isReadOnly"></param>
        private void InitControlStatus(bool isReadOnly)
        {
            // true gives the read-only view and false the editable one. In quick mode phone and
            // email are edited inline; otherwise the Replace/Binding links lead to separate
            // verification flows.
            if (isReadOnly)
            {
                // Makes TxtSign_KeyPress block typing in the signature box.
                input = true;
                txtSign.ForeColor = Color.White;
                txtSign.BackColor = MyCache.SystemThemeColor;

                labUpdatePhone.Visible = false;
                labUpdateEmail.Visible = false;
                labWarning.Visible = false;
                btnSaveEmail.Visible = false;
                picMore.Visible = false;
                // The editable name box is replaced by the plain label lblUserName2 at the same
                // spot.
                this.txtUserName.Visible = false;
                this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.lblUserName2.Visible = true;
                //性别只读
                this.txtAge.Enabled = false;
                this.txtAge.BorderStyle = System.Windows.Forms.BorderStyle.None;
                //固话只读
                this.txtPhone.Enabled = false;
                this.txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;

                // Removing the arrow icon and the hover handler turns the country code into plain
                // text with no popup.
                laPhoneCode.Image = null;
                this.laPhoneCode.MouseHover -= laPhoneCode_MouseHover;
                
                laPhoneCode.Image = null;
                this.laPhoneCode.MouseHover -= laPhoneCode_MouseHover;

                this.textPhone.Enabled = false;
                //邮箱
                this.txtEmail.Enabled = false;
                this.txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
                this.txtEmail.Text = _userInfo.mail;
            }
            else
            {
                input = false;
                txtSign.ForeColor = Color.FromArgb(51, 51, 51);
                txtSign.BackColor = Color.White;

                // Quick mode edits phone and email directly, with no captcha or activation step.
                if (MySetting.GetQuick())
                {
                    labUpdatePhone.Visible = false;
                    labUpdateEmail.Visible = false;
                    this.txtPhone.Enabled = true;
                    this.textPhone.Enabled = true;
                    //+86
                    this.laPhoneCode.Image = Res.button.normal.more_d;
                    // Hovering the code label opens the country popup again.
                    this.laPhoneCode.MouseHover += laPhoneCode_MouseHover;

                    this.txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                    //邮箱
                    this.txtEmail.Enabled = true;
                    this.txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                    // The email box takes the phone box's width, 276 instead of 203.
                    this.txtEmail.Size = txtPhone.Size;
                }
                else
                {
                    // Outside quick mode, changes go through the Replace links instead of direct
                    // editing.
                    labUpdatePhone.Visible = true;
                    labUpdateEmail.Visible = true;
                }
               
                picMore.Visible = true;
                this.txtUserName.Visible = true;
                this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                this.lblUserName2.Visible = false;
                btnEdit.Focus();
                //性别选择
                this.txtAge.Enabled = true;
                this.txtAge.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            }
            if (!MySetting.GetQuick())
            {
                // Outside quick mode, the "not activated" warning appears only when a mail is
                // stored and is not yet authenticated.
                if (!string.IsNullOrEmpty(_userInfo.mail) && _userInfo.mailAuthed == false)
                {
                    labWarning.Visible = true;
                }
            }
            else { labWarning.Visible = false;
                // Quick mode hides the country code label, and the next line moves the phone box
                // left into its place.
                laPhoneCode.Visible = false;
                textPhone.Location=new Point(107, 273);
            }
            
        }

        void TxtSign_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Swallows keystrokes while read-only, so the signature can change only in edit mode.
            e.Handled = input;
        }

        /// <summary>
        /// 用户头像改变--（好友和自己属性都会改变）
        /// </summary>
        /// <param name="isLoad">是否加载控件</param>
        /// <param name="isFriendIcon">是否好友头像改变</param>
        /// <param name="user">用户信息</param>
        private void ChangeUserIcon(bool isLoad, bool isFriendIcon, UserNewDTO user)
        {
            try
            {
                // This runs on a worker thread when started from LoadPSettingInfo or
                // picTran_Click, hence the InvokeRequired check below.
                string userIconFile = _fileServiceLogic.GetCurrentUserIcon(user, false);
                //更改设置页面头像
                if (!panelPic.InvokeRequired)
                {
                    ChangeImage(userIconFile);
                }
                else
                {
                    // BeginInvoke queues the image update on the UI thread without waiting for it.
                    panelPic.BeginInvoke(new MethodInvoker(delegate
                      {
                          ChangeImage(userIconFile);
                      }));
                }

                // Only a new upload by the signed-in user notifies listeners. Initial loads and
                // other users' avatars do not.
                if (!isLoad && !isFriendIcon)
                {
                   
                    UpdatedUserIconEvent(userIconFile);
                }
            }
            catch (Exception ex)
            {
                Log.Error("图片切换出错:" + ex.Message);
            }
        }

        public void ChangeImage(string userIconFile)
        {
           
            // Draws the avatar as a round image with a light blue outer ring.
            Color outerCircleColor = Color.FromArgb(218, 237, 253);
              // The image is 1 px smaller than the box, for example 79x79 inside the 80x80
              // picTran.
              Bitmap resultMap =  ImgHelper.CreateImg(true, userIconFile, outerCircleColor, picTran.Width - 1, picTran.Height - 1);
              // A null result keeps the previous image.
              if (resultMap != null)
              {
                  picTran.Image = resultMap;

              }
        }
        /// <summary>
        /// 验证 Textbox开头是1且长度为11 的手机号码(除去：+86 || 86)
        /// </summary>
        /// <param name="str_handset"></param>
        /// <returns></returns>
        public bool IsHandset(string str_handset)
        {
            // The pattern is not anchored, so a match anywhere in the string counts. It needs
            // three digits starting with 1, an optional dash, five digits, then three digits or
            // three asterisks.
            return System.Text.RegularExpressions.Regex.IsMatch(str_handset, @"(?:1\d\d|15[89])-?\d{5}(\d{3}|\*{3})");
        }

        /// <summary>
        /// 保存用户个人资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butsavePwd_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the own profile is saved. For another user the button just closes the form.
                if (DomainCache.UserInfo.userId ==_userInfo.userId)//editor userinfo
                {
                        //设置DTO
                        _userInfo.gender = cmbAge.Text == CultureHelper.GetValue("Male") ? "m" : "f";
                        // Name and signature are written into _userInfo right away. A later
                        // validation failure returns with these edits already in the DTO.
                        _userInfo.realName = txtUserName.Text;
                        if (MySetting.GetQuick()) { _userInfo.mail = txtEmail.Text; }
                        _userInfo.signature = this.txtSign.Text;

                        // Quick mode checks email and phone before anything is sent. An invalid
                        // value shows a message and returns.
                        if (MySetting.GetQuick())
                        {
                            if (!string.IsNullOrEmpty(txtEmail.Text))
                            {
                                if (IsEmail(txtEmail.Text))
                                {
                                    _userInfo.mail = txtEmail.Text;
                                }
                                else
                                {
                                    _opreator.ShowMsgInfo("EmailFormatError", "Information", true);
                                    return;
                                }

                            }
                            else
                            {
                                // An empty box clears the stored mail.
                                _userInfo.mail = String.Empty;
                            }
                        
                        if (!string.IsNullOrEmpty(textPhone.Text))
                        {
                            // In quick mode IsTelephone accepts any text, so only an empty box is
                            // treated differently.
                            if (IsTelephone(textPhone.Text))
                            {
                                _userInfo.mobile = textPhone.Text;
                            }
                            else
                            {
                                _opreator.ShowMsgInfo("PhoneFormatError", "Information", true);
                                return;
                            }
                        }
                        else
                        {
                            _userInfo.mobile =String.Empty;
                        }
                        }

                        //更新到本地
                        DomainCache.UserInfo = _userInfo;
                      
                        // The cache first holds the edited DTO and is then replaced by what
                        // UpDateUserInfo returns. _userInfo is pointed at that result below.
                        DomainCache.UserInfo = _userService.UpDateUserInfo(MySetting.GetQuick());

                        _opreator.ShowMsgInfo("SavedSuccess", "Information", true);

                        _userInfo = DomainCache.UserInfo;

                        // Listeners receive the DTO returned by the service, not the edited one.
                        UpdatedUserInfoEvent(_userInfo);

                        DialogResult = DialogResult.OK;
                        butSave.Visible = false;

                        btnEdit.Visible = true;
                        // After saving, the form goes back to read-only with Edit shown.
                        InitControlStatus(true);
                        // Closes an open phone-change panel. panel1.Visible tells
                        // RecoveryInterface whether the 80 px growth must be undone.
                        RecoveryInterface( _userInfo.mobile,this.panel1.Visible);
                        // Outside quick mode the email row is reset: "Unbound" with a Binding
                        // link, or the mail with its activation warning and a Replace link.
                        if (!MySetting.GetQuick())
                        {
                            //显示邮箱
                            if (string.IsNullOrEmpty(_userInfo.mail))
                            {
                                this.txtEmail.Text = CultureHelper.GetValue("Unbound");
                                labWarning.Visible = false;
                                this.labUpdateEmail.Text = CultureHelper.GetValue("Binding");
                            }
                            else
                            {
                                this.txtEmail.Text = _userInfo.mail;
                                labWarning.Visible = !_userInfo.mailAuthed;
                                this.labUpdateEmail.Text = CultureHelper.GetValue("Replace");
                            }
                        }
                        // Tag "0" puts the email link back into its "start change" state.
                        this.labUpdateEmail.Tag = "0";
                        // Zero makes the next countdown tick end any running SMS countdown.
                        countNum = 0;
                        this.lblUserNameEx.Text = _userInfo.realName;
                        this.lblUserName2.Text=_userInfo.realName;
                  

                }
                else
                {
                    // For another user, Confirm only closes the form, which hides it.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a service error, shows one generic message and is logged.
                _opreator.ShowMsgInfo("ModifyPInfoFailed","Information",true);
                Log.Error(ex.Message);
            }
        }


        private void btnPwdCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void picClosed_MouseLeave(object sender, EventArgs e)
        {
            picClosed.BackColor = MyCache.SystemThemeColor;
        }

        private void picClosed_MouseHover(object sender, EventArgs e)
        {
            picClosed.BackColor = Color.Red;
        }

        private void picClosed_MouseClick(object sender, MouseEventArgs e)
        {
            // Before hiding, the form is put back into its resting state: phone panel closed,
            // email row reset, countdown ended. Edit mode itself is not reset here.
            RecoveryInterface(_userInfo.mobile, this.panel1.Visible);
            if (!MySetting.GetQuick())
            {
                //显示邮箱
                if (string.IsNullOrEmpty(_userInfo.mail))
                {
                    this.txtEmail.Text = CultureHelper.GetValue("Unbound");
                    labWarning.Visible = false;
                    this.labUpdateEmail.Text = CultureHelper.GetValue("Binding");
                }
                else
                {
                    this.txtEmail.Text = _userInfo.mail;
                    labWarning.Visible = !_userInfo.mailAuthed;
                    this.labUpdateEmail.Text = CultureHelper.GetValue("Replace");
                }
            }
            this.labUpdateEmail.Tag = "0";
            countNum = 0;
            Close();
        }

        private void pictureBox3_MouseLeave(object sender, EventArgs e)
        {
            picMin.BackColor = MyCache.SystemThemeColor;
        }

        private void pictureBox3_MouseHover(object sender, EventArgs e)
        {
            picMin.BackColor = Color.LightGray;
        }

        private void pictureBox3_MouseClick(object sender, MouseEventArgs e)
        {
            Hide();
        }

        private void picTran_Click(object sender, EventArgs e)
        {
            // Only the signed-in user can change the avatar by clicking it.
            if (DomainCache.UserInfo.userId == _userInfo.userId)//editor userinfo
            {

                //打开文件对话框
                try
                {
                    var openFile = new OpenFileDialog();
                    openFile.Multiselect = false;
                    openFile.Title = CultureHelper.GetValue("PlsPreImge");
                    openFile.Filter = CultureHelper.GetValue("AllFileType") + "(*.*)|*.*";
                    openFile.Filter = "All Image Files (*.jpg;*.jpeg*.png)|*.jpg;*.jpeg;*.png";

                    if (openFile.ShowDialog() == DialogResult.OK)
                    {
                        //上传
                        FileInfo fi = new FileInfo(openFile.FileName);
                        String fileMd5 = FileHelper.GetMD5(fi.FullName);//获取入库文件的md5
                        // Files of 8 KiB or less are reported as 8193 bytes. A 5000-byte file
                        // sends 8193 and a 20000-byte file sends 20000.
                        long size = fi.Length > 8 * 1024 ? fi.Length : 8 * 1024 + 1;
                        // UploadCheck looks for an existing file by MD5. A null result, or a size
                        // different from the real file length, triggers the full upload below.
                        var fileDTO = _fileService.UploadCheck(size, 0, DtoConverter.ToFileType(FileEntityType.User), fileMd5, false, 0L, fi.Name, 0, 0, "", 0, "", 0, 0, FileHelper.GetUploadType(fi.Length), false);
                        if (fileDTO == null || fileDTO.size != fi.Length)
                        {
                            fileDTO = _fileService.UploadFile(fi, 0L, DtoConverter.ToFileType(FileEntityType.User), true, fi.Name, fileMd5, 0L, 0L, 0L, false);

                        }

                        // The local copy is made from the picked file, not the uploaded one. It is
                        // scaled to fit 80x80 keeping its aspect ratio and saved under the user's
                        // id in the userimg folder.
                        var img = new Bitmap(Image.FromFile(fi.FullName));
                        string path = Path.Combine(FormHelper.GetIxvatroRoot(), "resource", "images", "userimg", DomainCache.UserInfo.userId + ".png");

                        img = ImgHelper.GetThumbnail(img, 80, 80);//等比缩放
                        img.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);

                        //通知切图--更改头像
                        System.Threading.Thread thread = new System.Threading.Thread(() =>
                        {
                            // With isLoad and isFriendIcon both false, UpdatedUserIconEvent fires
                            // with the new file.
                            ChangeUserIcon(false, false, DomainCache.UserInfo);
                        });
                        thread.Start();
                    }
                }
                catch (Exception)
                {
                }
            }

        }
        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Edit mode shows Save in place of Edit at the same spot.
            butSave.Visible = true;
            btnEdit.Visible = false;
            InitControlStatus(false);
        }

        private void cmbAge_SelectedValueChanged(object sender, EventArgs e)
        {
            // Copies the chosen gender into txtAge, which is the box the read-only view shows.
            txtAge.Text = cmbAge.SelectedItem.ToString();
        }

        private void txtAge_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Blocks typing, so gender changes only through the combo list.
            e.Handled = true;
        }
        private void labUpdatePhone_Click(object sender, EventArgs e)
        {
            txtPicCheck.Text = string.Empty;
            txtCode.Text = string.Empty;
            // Tag "0" opens the phone-change panel and "1" cancels it. The captcha and SMS boxes
            // are cleared first in both cases.
            if (labUpdatePhone.Tag.Equals("0"))
            {
                textPhone.Text = string.Empty;
                textPhone.Enabled = true;
                txtPhone.Enabled = true;
                txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                //+86
                this.laPhoneCode.Image = Res.button.normal.more_d;
                this.laPhoneCode.MouseHover += laPhoneCode_MouseHover;

                // Shows the panel with the captcha, the SMS code and the Activate button below the
                // phone row.
                this.panel1.Location = new Point(82, 301);
                this.panel1.Visible = true;

                this.textPhone.Focus();
                // The form grows by 80 px, from 578 to 658 tall, and panelContent grows by the
                // same amount, for example 437 to 517. The email row and the buttons then move
                // down 80 (312 to 392, 371 to 451).
                this.Size = new Size(468, 578+80);
                this.panelContent.Size = new System.Drawing.Size(panelContent.Size.Width, panelContent.Size.Height + 80);

                //位置
                this.lblEmail.Location = new Point(17, 392);
                this.txtEmail.Location = new Point(103, 392);
                this.labWarning.Location = new Point(234, 392);
                this.btnSaveEmail.Location = new Point(307, 389);
                this.labUpdateEmail.Location = new Point(388, 392);
                this.  btnEdit.Location=new Point(104, 451);
                this.butSave.Location = new Point(104, 451);
                // Tag "1" makes the next click cancel, and the link text becomes Cancel.
                this.labUpdatePhone.Tag = "1";
                this.labUpdatePhone.Text = CultureHelper.GetValue("Cancel");
            }
            else
            {
                // Cancel restores the bound mobile, or "Unbound" when none is stored.
                var mobile = _userInfo.mobile;
                if (string.IsNullOrEmpty(mobile))
                {
                    mobile = CultureHelper.GetValue("Unbound");
                }
                // true because the panel was open and its 80 px must be removed.
                RecoveryInterface(mobile,true);
            }
        }
      //隐藏验证码框资料
        private void RecoveryInterface(string mobile,bool sizeChange)
        {
            // Closes the phone-change panel, shows the given mobile, locks the phone boxes and
            // restores the row positions. sizeChange must be true only when panelContent was grown
            // by labUpdatePhone_Click, since each true call takes 80 px off its height.
            textPhone.Text = mobile;
            // With no area code the label falls back to "+86".
            if (!string.IsNullOrEmpty(_userInfo.areaCode))
            {
                this.laPhoneCode.Text = "+" + _userInfo.areaCode;
            }
            else
            {
                this.laPhoneCode.Text = "+86";
            }
            this.textPhone.Enabled = false;
            this.txtPhone.Enabled = false;
            this.txtPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            //+86
            this.laPhoneCode.Image =null;
            this.laPhoneCode.MouseHover -= laPhoneCode_MouseHover;
            this.panel1.Visible = false;
            // The form height is reset to 578 whatever sizeChange says.
            this.Size = new Size(468, 578);
            if (sizeChange)
            {
                // For example, 517 goes back to 437.
                this.panelContent.Size = new System.Drawing.Size(panelContent.Size.Width, panelContent.Size.Height - 80);
            }
            else
            {
                this.panelContent.Size = new System.Drawing.Size(panelContent.Size.Width, panelContent.Size.Height);
            }
         
            //位置
            this.lblEmail.Location = new Point(17, 312);
            this.txtEmail.Location = new Point(103, 312);
            this.labWarning.Location = new Point(257,312);
            this.btnSaveEmail.Location = new Point(307, 309);
            this.labUpdateEmail.Location = new Point(388, 312);
            this.btnEdit.Location = new Point(104, 371);
            this.butSave.Location = new Point(104, 371);
            // The link returns to its "start change" state, labelled Binding when no mobile is
            // stored and Replace otherwise.
            this.labUpdatePhone.Tag = "0";
            if (string.IsNullOrEmpty(_userInfo.mobile))
            {
                labUpdatePhone.Text = CultureHelper.GetValue("Binding");
            }
            else
            {
                labUpdatePhone.Text = CultureHelper.GetValue("Replace");
            }
        }

        private void labUpdateEmail_Click(object sender, EventArgs e)
        {
            // Tag "0" opens the email for editing with a Save button; "1" cancels and restores the
            // stored value.
            if (labUpdateEmail.Tag.Equals("0"))
            {
                labWarning.Visible = false;
                txtEmail.Enabled = true;
                txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
                btnSaveEmail.Visible = true;
                panSendMail.Visible = false;
                // The "Unbound" placeholder is cleared so the user types into an empty box. A real
                // mail stays in the box for editing.
                if (!string.IsNullOrEmpty(txtEmail.Text) && txtEmail.Text.Equals(CultureHelper.GetValue("Unbound")))
                {
                    txtEmail.Text = string.Empty;
                }
                this.labUpdateEmail.Tag = "1";
                this.labUpdateEmail.Text = CultureHelper.GetValue("Cancel");
            }
            else
            {
                txtEmail.Enabled = false;
                txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
                btnSaveEmail.Visible = false;
                panSendMail.Visible = false;
                // On cancel, an empty stored mail brings back the placeholder and a Binding link;
                // otherwise the mail, its activation warning and a Replace link return.
                if (string.IsNullOrEmpty(_userInfo.mail))
                {
                    this.txtEmail.Text = CultureHelper.GetValue("Unbound");
                    this.labWarning.Visible = false;
                    this.labUpdateEmail.Text = CultureHelper.GetValue("Binding");
                }
                else
                {
                    this.txtEmail.Text = _userInfo.mail;
                    this.labWarning.Visible = !_userInfo.mailAuthed;
                    this.labUpdateEmail.Text = CultureHelper.GetValue("Replace");
                }
                this.labUpdateEmail.Tag = "0";
            }

            // Row positions follow the phone panel: the row sits 80 px lower, at 392, while the
            // panel is open.
            if (panel1.Visible)
            {
                //位置
                txtEmail.Location = new Point(103, 392);
                btnSaveEmail.Location = new Point(307, 392);
                labUpdateEmail.Location = new Point(388, 394);
            }
            else
            {

                txtEmail.Location = new Point(103, 312);
                btnSaveEmail.Location = new Point(307, 312);
                labUpdateEmail.Location = new Point(388, 314);
            }
        }
        /// <summary>
        /// 绑定邮箱并发送激活邮件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveEmail_Click(object sender, EventArgs e)
        {
            try
            {
                // Nothing happens for an empty box, or when the trimmed input equals the stored
                // mail.
                if (!string.IsNullOrEmpty(txtEmail.Text))
                {
                    if (!txtEmail.Text.Trim().Equals(_userInfo.mail))
                    {
                        if ( IsEmail(txtEmail.Text))
                        {
                            //发送邮箱
                           string ocid= version.GetOCID();
                           // Asks the service to send an activation mail to the new address with
                           // the client OCID. On success the mail is stored in _userInfo and
                           // DomainCache and the row is locked.
                           if (_userService.ValidationCode(txtEmail.Text, ValidationType.Register.ToString(),null,ocid,null))
                            {
                                _userInfo.mail = txtEmail.Text;
                                DomainCache.UserInfo = _userInfo;
                                _opreator.ShowMsgInfo("BindMailActivation","Information",true);
                                this.txtEmail.Enabled = false;
                                this.txtEmail.BorderStyle = System.Windows.Forms.BorderStyle.None;
                                    btnSaveEmail.Visible = false;
                                    labUpdateEmail.Visible = true;
                                    labUpdateEmail.Text = CultureHelper.GetValue("Replace");
                                    labUpdateEmail.Tag = "0";
                            }
                            else
                            {
                                _opreator.ShowMsgInfo("BindSendMailErro", "Information", true);
                            }
                        }
                        else
                        {
                            _opreator.ShowMsgInfo("EmailFormatError","Information",true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Service errors arrive as exception messages. Two known codes get their own
                // messages; all errors are logged.
                switch (ex.Message)
                {
                    case "errorWaiting":
                        _opreator.ShowMsgInfo("RequestTooFrequently","Information",true);
                        break;
                    case "errorAccountUsed":
                        _opreator.ShowMsgInfo("MailUsed","Information",true);
                        break;
                    default:
                        break;
                }
                LogHelper.WriterLog(LogHelper.LogType.Error,"FrmSettingP_btnSaveEmail_Click",ex.Message,3);
            }
        }

        private void labWarning_MouseHover(object sender, EventArgs e)
        {
            panSendMail.Visible = true;
            // The popup sits above and to the right of the email box. A box at (103,312) puts it
            // at (171,249).
            panSendMail.Location = new Point(txtEmail.Location.X + 68, txtEmail.Location.Y - 63);
            panSendMail.BringToFront();
        }
        private void labWarning_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Schedules the delayed hide of panSendMail. The designer also wires the popup's
                // own MouseLeave to this handler.
                moveType = 1;
                // RunWorkerAsync throws while a previous delay is still running. The catch ignores
                // that, so such a leave schedules no extra hide.
                _hidePan.RunWorkerAsync();
            }
            catch (Exception)
            {
                ;
            }
        }
        private void panSendMail_MouseHover(object sender, EventArgs e)
        {
            // Marks the mouse as on the popup, which cancels the pending hide.
            isMove = true;
            panSendMail.Visible = true;
        }
        /// <summary>
        /// 重新发送邮件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label1_Click(object sender, EventArgs e)
        {
            //发送邮箱
            try
            {
                string ocid = version.GetOCID();
                // Resends the activation mail to the stored address. Results and error codes are
                // handled as in btnSaveEmail_Click.
                if (_userService.ValidationCode(_userInfo.mail, ValidationType.Register.ToString(), null, ocid, null))
                {
                    _opreator.ShowMsgInfo("BindMailActivation", "Information", true);
                }
                else
                {
                    _opreator.ShowMsgInfo("BindSendMailErro", "Information", true);
                }
            }
            catch (Exception ex)
            {
                switch (ex.Message)
                {
                    case "errorWaiting":
                        _opreator.ShowMsgInfo("RequestTooFrequently", "Information", true);
                        break;
                    case "errorAccountUsed":
                        _opreator.ShowMsgInfo("MailUsed", "Information", true);
                        break;
                    default:
                        break;
                }
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmSettingP_btnSaveEmail_Click", ex.Message, 3);
            }
        }
        /// <summary>
        /// 验证手机
        /// </summary>
        /// <param name="str_telephone"></param>
        /// <returns></returns>
        public static bool IsTelephone(string str_telephone)
        {
            // Quick mode accepts any text, including an empty string.
            if (MySetting.GetQuick())
            {
                return true;
            }
            else
            {
                // Otherwise the whole string must be an optional 0, 86 or 17951 prefix followed by
                // an 11-digit number whose first three digits fall in the listed ranges. For
                // example, 86 then 138 then eight digits passes, while a number starting with 12
                // fails.
                return System.Text.RegularExpressions.Regex.IsMatch(str_telephone, "^(0|86|17951)?(13[0-9]|15[012356789]|17[013678]|18[0-9]|14[57])[0-9]{8}$");
            }
        }
        /// <summary>
        /// 验证
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static bool IsEmail(string input)
        {
            // The whole string must match: alphanumeric runs, each optionally followed by one
            // separator, on both sides of a single @, ending in one or more dots and a final part
            // of at least two letters.
            string pattern = @"^([a-zA-Z0-9]+[_|\.|\-]?)*[a-zA-Z0-9]+@([a-zA-Z0-9]+[_|\.|\-]?)*[a-zA-Z0-9]+\.+[a-zA-Z][a-zA-Z]+$";
            return System.Text.RegularExpressions.Regex.IsMatch(input, pattern);
        }

        private void btnActivation_Click(object sender, EventArgs e)
        {
            try
            {
                // An SMS code must be typed before the service is called.
                if (!string.IsNullOrEmpty(txtCode.Text))
                {
                    // On success, the mobile and the selected area code go into _userInfo and the
                    // panel closes. DomainCache is not updated here.
                    if (_userService.ActivationMobile(textPhone.Text, txtCode.Text))
                    {
                        _userInfo.mobile = textPhone.Text;
                        _userInfo.areaCode = countryControl1.CountryCode;
                        RecoveryInterface(_userInfo.mobile, true);
                    }
                    else
                    {
                        _opreator.ShowMsgInfo("ActivatePhone","Information",true);
                    }
                }
                else
                {
                    _opreator.ShowMsgInfo("InputSMSCode","Information",true);
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged with its stack trace and reported as a failed
                // activation.
                LogHelper.WriterLog(LogHelper.LogType.Error, "", ex.Message+ex.StackTrace, 3);
                _opreator.ShowMsgInfo("ActivatePhone", "Information", true);
            }
        }

        private void picCheck_Click(object sender, EventArgs e)
        {
            // Clicking the image fetches a new captcha.
            GetCaptcha();
        }

        private void GetCaptcha()
        {
            // Replaces the image and the cookie together, so the shown captcha and the cookie sent
            // with the next SMS request stay paired.
            cpat = _userService.GetCaptcha();
            picCheck.Image = cpat.captCha;
        }

        private void laGetCheck_Click(object sender, EventArgs e)
        {
            try
            {
                // Needs captcha text and a phone number that IsTelephone accepts. The request
                // sends the captcha text, the cookie of the shown captcha and the selected country
                // code.
                if (!string.IsNullOrEmpty(txtPicCheck.Text))
                {
                    if (IsTelephone(textPhone.Text))
                    {
                        if (_userService.ValidationCode(textPhone.Text, ValidationType.Register.ToString(), txtPicCheck.Text, cpat.cookie, countryControl1.CountryCode))
                        {
                            // The link is disabled while the countdown runs; Countdown_Tick
                            // enables it again at zero.
                            laGetCheck.Enabled = false;
                            Countdown.Start();
                        }
                        else
                        {
                            // A refused request loads a new captcha before the message is shown.
                            GetCaptcha();
                            _opreator.ShowMsgInfo("FailedCode","Information",true);
                        }
                    }
                    else { _opreator.ShowMsgInfo("PhoneFormatError","Information",true); }
                }
                else
                {
                    _opreator.ShowMsgInfo("InputCode","Information",true);
                }
            }
            catch (Exception ex)
            {
                // errorAccountUsed and errorAlreadyActived both report the number as registered.
                // Captcha errors and unknown errors also load a new captcha.
                switch (ex.Message)
                {
                    case "errorAccountUsed":
                        _opreator.ShowMsgInfo("PhoneRegistered", "Information", true);
                        break;
                    case "errorWaiting":
                        _opreator.ShowMsgInfo("RequestTooFrequently", "Information", true);
                        break;
                    case "errorAlreadyActived":
                        _opreator.ShowMsgInfo("PhoneRegistered", "Information", true);
                        break;
                    case "errorCaptchaCode":
                        _opreator.ShowMsgInfo("InputCorrectVerificationCode", "Information", true);
                        GetCaptcha();
                        break;
                    default:
                        _opreator.ShowMsgInfo("FailedCode", "Information", true);
                        GetCaptcha();
                        break;
                }
            }
        }

        private void laPhoneCode_MouseHover(object sender, EventArgs e)
        {
            this.panCountry.Visible = true;
            // Fixed position, placing the country popup below the code label.
            panCountry.Location = new Point(70, 293);
            panCountry.BringToFront();
        }

        private void laPhoneCode_MouseLeave(object sender, EventArgs e)
        {
            try
            {
                // Schedules the delayed hide of panCountry. The designer also wires the popup's
                // own MouseLeave here, and a leave during a running delay is ignored by the catch.
                moveType = 2;
                _hidePan.RunWorkerAsync();
            }
            catch (Exception)
            {
                ;
            }
        }

        private void panCountry_MouseHover(object sender, EventArgs e)
        {
            // Marks the mouse as on the country popup, which cancels the pending hide.
            isMove = true;
            panCountry.Visible = true;
        }

        private void txtPhone_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsDigit(e.KeyChar))//防止输入数字
            {
                e.Handled = true;
            }
        }
        /// <summary>
        /// 电话验证
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textPhone_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows digits and the control codes 8 (Backspace), 3 (Ctrl+C) and 1 (Ctrl+A).
            // Everything else is dropped, including letters and Ctrl+V (22).
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 3 && e.KeyChar != 1)
            {
                e.Handled = true;
            }
        }
    }
}
