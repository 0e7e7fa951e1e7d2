/*
 * A settings window that is created once and kept alive, with four panels picked from a left-hand
 * menu: base settings, password change, local interaction types and a hidden language panel.
 * LoadData resets the layout cursor, re-reads the stored settings into the controls and rebuilds
 * the list of interaction types. Speed limits are typed in KB/s and are kept in MyCache multiplied
 * by 1024. A password change goes through UserService, then logs on again and refreshes the cached
 * logon and user info. Each interaction type is shown as a checkbox followed by a delete label in
 * panShowTypeList, mirrored in InteractionTypeList, and saved from the checkboxes.
 */
using System;
using System.Windows.Forms;
using Telerik.WinControls;
using ixvatro.component;
using System.Drawing;
using ixvatro.torvenex.winform.component;
using ixvatro.torvenex.winform.component.skin;
using ixvatro.torvenex.domain.service;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.domain.model.dto;
using NLog;
using ixvatro.torvenex.repository.model;
using ixvatro.torvenex.winform.core;
using System.Collections.Generic;
using ixvatro.component.crypto;

namespace ixvatro.torvenex.winform
{
    public class FrmSettingS : RadSkinMain
    {
        /// <summary>
        /// Index of the selected left-menu entry: 0 base, 1 safety, 2 language, 3 local
        /// interaction. The hover and leave handlers leave the selected entry's white background
        /// alone.
        /// </summary>
        private int cMenuIndex = 0;
        private static Logger Log = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared message helper used for every prompt in this form. Most calls pass a resource key
        /// plus the "Information" title key, while the speed-range prompts pass text that is
        /// already formatted, with a third argument of false.
        /// </summary>
        private static BaseOpreator _opreatorDoc = BaseOpreator.CIOpreatorFLogic();
        /// <summary>
        /// Set by TextChanged on any of the three password boxes and cleared after Apply or a
        /// reload. Together with isClickApp it lets Confirm close without submitting again.
        /// </summary>
        private bool pwdChange = false;//是否更改密码
        /// <summary>
        /// True once the password Apply button has been clicked since the last reload, whatever the
        /// outcome of that save.
        /// </summary>
        private bool isClickApp = false; //是否点击过应用

        /// <summary>
        /// Lazily created by CIFrmSettingS. Because closing only hides the form, this same object
        /// is handed out on every later request.
        /// </summary>
        private static FrmSettingS _instance = null;
        /// <summary>
        /// Lock object that guards the second null check in CIFrmSettingS.
        /// </summary>
        private static readonly Object lockHelper = new Object();

        /// <summary>
        /// Used for the password update, for the logon that follows it and for fetching the current
        /// user info afterwards.
        /// </summary>
        UserService userService = new UserService();

        /// <summary>
        /// Working copy of the interaction types; index i matches the Tag of the i-th delete label,
        /// which la_Click uses to remove an entry. SaveInteractionInfo does not read this list; it
        /// saves from the checkboxes.
        /// </summary>
        private List<FromInteractionType> InteractionTypeList;//本地交互类型
        /// <summary>
        /// Login record of the current user, looked up in ILoadSettingInfo. It may be null, in
        /// which case the auto-login and stored-password updates are skipped.
        /// </summary>
        private UserEntity user;//当前用户

        /// <summary>
        /// Speed choices in KB/s offered to VIP accounts. They only seed the combo boxes; the
        /// accepted range is checked separately in SaveLocaInfo.
        /// </summary>
        private string[] speedVip = new string[] { "50", "100", "150",  "300","500", "800", "1024","2048"};
        /// <summary>
        /// Speed choices in KB/s for non-VIP accounts, ending at 500, which is also the non-VIP
        /// ceiling in SaveLocaInfo.
        /// </summary>
        private string[] speed = new string[] { "50", "100",  "150","300", "500", };
        //布局分布
        private int loadX = 27;
        /// <summary>
        /// Layout cursor for the next checkbox in panShowTypeList, starting at (27, 7). X advances
        /// by one slot width and Y by 26 per row.
        /// </summary>
        private int loadY = 7;

        /// <summary>
        /// Index of the entry being placed; LoadInteractionList sets it from its loop counter, so
        /// callers need not reset it.
        /// </summary>
        private int loadNum = 0;//加载个数 初始为0
        /// <summary>
        /// Entries per row and the divisor for the slot width; with the designer panel width of 423
        /// a slot is 423 / 4 = 105 pixels.
        /// </summary>
        private int rowMaxNum = 4;//每一行最大数

        /// <summary>
        /// Wires the closing, folder and password-box handlers that InitializeComponent does not
        /// attach. It then paints the theme colour over the designer colours, loads the icon from
        /// MyCache.sysIconPath and applies the localized texts.
        /// </summary>
        public FrmSettingS()
        {
            InitializeComponent();
            // Closing is turned into hiding, so the single instance survives the Close calls made
            // by the buttons and the close picture box.
            this.FormClosing += new FormClosingEventHandler(FrmSettingS_FormClosing);
            this.btnChangeLocalFolder.Click += new EventHandler(btnChangeLocalFolder_Click);
            this.BackColor = MyCache.SystemThemeColor;
            this.btnChangeLocalFolder.BackColor = MyCache.SystemThemeColor;
            this.btnSaveLocaInfo.BackColor = MyCache.SystemThemeColor;
            this.btnLocaComfirm.ForeColor = MyCache.SystemThemeColor;
            this.label7.ForeColor = MyCache.SystemThemeColor;
            this.label9.ForeColor = MyCache.SystemThemeColor;
            this.label10.ForeColor = MyCache.SystemThemeColor;
            this.btnInteractionConform.ForeColor = MyCache.SystemThemeColor;
            this.btnInteractionok.BackColor = MyCache.SystemThemeColor;
            this.btnAddInteractionType.BackColor = MyCache.SystemThemeColor;
            this.butsavePwd.BackColor = MyCache.SystemThemeColor;
            this.btnPwdConfirm.ForeColor = MyCache.SystemThemeColor;
            this.label17.ForeColor = MyCache.SystemThemeColor;
            this.Icon = new Icon(MyCache.sysIconPath);
            this.txtoldPwd.TextChanged += new EventHandler(TxtoldPwd_TextChanged);
            this.txtNewpassword.TextChanged += new EventHandler(TxtoldPwd_TextChanged);
            this.txtTherepassword.TextChanged += new EventHandler(TxtoldPwd_TextChanged);
            // LoadText runs only here, so the speed items are added once per instance and follow
            // the VIP flag as it stood at construction.
            LoadText();
        }

        /// <summary>
        ///  加载语言包
        /// </summary>
        private void LoadText()
        {
            this.btnSaveLocaInfo.Text = CultureHelper.GetValue("Apply");//应用
            this.btnLocaComfirm.Text = CultureHelper.GetValue("Confirm");//确定
            this.label6.Text = "     " + CultureHelper.GetValue("SysSetting");
            this.label3.Text = CultureHelper.GetValue("LimitUploadSpeed") + "：";//限制上传速度
            this.label12.Text = CultureHelper.GetValue("LimitDownloadSpeed") + "：";//限制下载速度
            this.label21.Text = CultureHelper.GetValue("DownloadSavePath") + "：";//下载存储目录
            this.label7.Text = CultureHelper.GetValue("Start");//启动
            this.label10.Text = CultureHelper.GetValue("LoaclSavePath");//本地存储路径
            this.cbxAutoStart.Text = CultureHelper.GetValue("StartPelrafen");//开机启动
            this.btnChangeLocalFolder.Text = CultureHelper.GetValue("ChangeLocalFolder");//更换目录
            this.label9.Text = CultureHelper.GetValue("BlockUpload");
            this.label29.Text = CultureHelper.GetValue("AddLocalInteractType");//添加本地交互类型
            this.btnInteractionConform.Text = CultureHelper.GetValue("Confirm");
            this.btnInteractionok.Text = CultureHelper.GetValue("Apply");
            this.label23.Text = CultureHelper.GetValue("LocalInteractType");//本地交互
            this.butsavePwd.Text = CultureHelper.GetValue("Apply");
            this.btnPwdConfirm.Text = CultureHelper.GetValue("Confirm");
            this.label17.Text = CultureHelper.GetValue("ModifyPwd");
            this.label18.Text = CultureHelper.GetValue("OldPwd") + "：";
            this.label19.Text = CultureHelper.GetValue("NewPwd") + "：";
            this.label20.Text = CultureHelper.GetValue("Confrim") + "：";
            this.lblBaseSetting.Text = CultureHelper.GetValue("BaseSetting");
            this.lblSafetySetting.Text = CultureHelper.GetValue("SafetySetting");
            this.laLocaInteractionSetting.Text = CultureHelper.GetValue("LocaInteractionSetting");
            this.label5.Text = CultureHelper.GetValue("LanguageSetting");

            this.ckLogin.Text = CultureHelper.GetValue("AutomaticLogon");//自动登录
            this.ckStartClearInfo.Text = CultureHelper.GetValue("CLearLocalInfo");//清空本地缓存信息
            
            // The window caption reuses the system-settings text shown in label6.
            this.Text = CultureHelper.GetValue("SysSetting");
            // VIP accounts get the list that runs up to 2048; others stop at 500. Both combo boxes
            // always receive the same items.
            if (DomainCache.LogonDTO.vip)
            {
                this.cmbSynCkeNet.Items.AddRange(speedVip);
                this.cmbUploadSpeedLimit.Items.AddRange(speedVip);
            }
            else
            {
                this.cmbSynCkeNet.Items.AddRange(speed);
                this.cmbUploadSpeedLimit.Items.AddRange(speed);
            }

        }

        /// <summary>
        /// 密码修改测试改变方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtoldPwd_TextChanged(object sender, EventArgs e)
        {
            // Typing in any of the three boxes marks the password as edited, so
            // btnPwdConfirm_Click does not take its close-without-saving shortcut.
            pwdChange = true;
        }

        /// <summary>
        /// 更换下载目录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChangeLocalFolder_Click(object sender, EventArgs e)
        {
            try
            {
                // The chosen path only lands in txtSyncFolder, which the designer disables for
                // typing; it is stored when SaveLocaInfo runs.
                FolderBrowserDialog fl = new FolderBrowserDialog();
                if (fl.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.txtSyncFolder.Text = fl.SelectedPath;
                }
            }
            catch (Exception exc)
            {
                // An exception from the dialog is reported to the user with a message instead of
                // being logged.
                _opreatorDoc.ShowMsgInfo("SelectFolderFailed","Information");//选择文件夹失败
            }
        }

        /// <summary>
        /// 开始初始化界面布局
        /// </summary>
        public void LoadData()
        {
            // The cursor is reset before the panel is cleared so the rebuilt checkboxes start at
            // the top-left slot; without this the layout would continue from where the last one
            // stopped.
            loadX = 27;
            loadY = 7;
            loadNum = 0;
            rowMaxNum = 4;
            this.panShowTypeList.Controls.Clear();//清空布局
            // Settings are loaded first, then the interaction types. Each loader catches and logs
            // its own exceptions, so a failure in one does not stop the other.
            ILoadSettingInfo();
            ILoadSettingInteractionType();
        }

        /// <summary>
        /// 窗体关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmSettingS_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancelling the close keeps the form and its controls alive, which CIFrmSettingS
            // depends on because it returns this same object again.
            this.Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// 获取设置类示例
        /// </summary>
        /// <returns></returns>
        public static FrmSettingS CIFrmSettingS()
        {
            // Double-checked locking: the outer check skips the lock once the instance exists, and
            // the inner check stops two callers that both passed the outer check from building two
            // forms.
            if (_instance == null)
            {
                lock (lockHelper)
                {
                    if (_instance == null)
                        _instance = new FrmSettingS();
                }
            }

            return _instance;
        }

        /// <summary>
        /// 加载设置信息
        /// </summary>
        private void ILoadSettingInfo()
        {
            try
            {
                // GetQuick only picks the auto-start caption here; in SaveLocaInfo it also raises
                // the speed ceiling.
                if (MySetting.GetQuick())
                {
                    cbxAutoStart.Text = CultureHelper.GetValue("StartPelrafenPrivate");//开机启动参展会版
                }
                else
                {
                    cbxAutoStart.Text = CultureHelper.GetValue("StartPelrafen");//开机启动
                }
                // An empty or null stored folder falls back to a fixed default path on drive D.
                if (!string.IsNullOrEmpty(MyCache.tmpLoginUser.LocaDownFileSaveRoot))
                {
                    this.txtSyncFolder.Text = MyCache.tmpLoginUser.LocaDownFileSaveRoot;
                }
                else
                {
                    this.txtSyncFolder.Text = @"D:\pelrafen";
                }

                // Clearing the boxes can raise TextChanged and set pwdChange, so the flags are
                // reset after the clearing, not before.
                txtoldPwd.Text = string.Empty;//初始化
                txtTherepassword.Text = string.Empty;
                txtNewpassword.Text = string.Empty;

                pwdChange = false;
                isClickApp = false;

                // This record is found by the user id in DomainCache.UserInfo, while the
                // interaction types are read by MyCache.tmpLoginUser.UserId.
                user = MyCache.GetUserLoginRecord().GetUserById(DomainCache.UserInfo.userId);
                if (user != null)
                {
                    ckLogin.Checked = user.IsLogin;
                }
                // Calls the base menu's click handler so every reload opens on the base settings
                // panel with cMenuIndex 0.
                label3_MouseClick(label3, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // Limits are kept multiplied by 1024 and shown divided by 1024, so 102400 shows as
                // "100"; integer division drops any remainder below 1024.
                cmbSynCkeNet.Text = Convert.ToString(MyCache.DownloadSpeedLimitB / 1024);
                cmbUploadSpeedLimit.Text = Convert.ToString(MyCache.UploadSpeedLimitB / 1024);
                // Reading the auto-start state has its own try, so an exception here is logged
                // without leaving the method at this point.
                try
                {
                    cbxAutoStart.Checked = FormHelper.GetAutoStart(FormHelper.AutoStartRoot, FormHelper.AutoStartKey);
                }
                catch (Exception e)
                {
                    Log.Error("获取是否开机自启出错：" + e.Message);
                }

                // Shows the clear-cache flag that SaveLocaInfo writes with SetUpLocaDB.
                ckStartClearInfo.Checked = MySetting.GetUpLocaDB();
                cbxAutoStart.Checked = FormHelper.GetAutoStart(FormHelper.AutoStartRoot, FormHelper.AutoStartKey);
            }
            catch (Exception e)
            {
                Log.Error("加载设置信息出错：" + e.Message);
            }

        }

        /// <summary>
        /// 加载交互类型的
        /// </summary>
        private void ILoadSettingInteractionType()
        {
            try
            {
                // A fresh list is built on every load, so entries added or removed since the last
                // save are dropped.
                InteractionTypeList = new List<FromInteractionType>();

                // If no login record exists for this user, the member access throws; the catch
                // logs it and the panel stays empty.
                List<UserEntity.InteractionType> oTypeList = MyCache.GetUserLoginRecord().GetUserById(MyCache.tmpLoginUser.UserId).InteractionTypeList;
                for (int i = 0; i < oTypeList.Count; i++)
                {
                    FromInteractionType fromInteractionType = new FromInteractionType();
                    fromInteractionType.IsSelect = oTypeList[i].IsSelect;
                    fromInteractionType.Typename = oTypeList[i].TypeName;
                    InteractionTypeList.Add(fromInteractionType);
                }

                // The layout is drawn from InteractionTypeList, so the list must be filled first.
                LoadInteractionList();
            }
            catch (Exception e)
            {
                Log.Error("加载本地交互类型失败:" + e.Message);
            }
        }


        /// <summary>
        /// 加载交互类型
        /// </summary>
        private void LoadInteractionList()
        {
            // Each entry adds a checkbox followed by its delete label, so panShowTypeList holds
            // pairs in that order; btnAddInteractionType_Click relies on that order.
            for (int i = 0; i < InteractionTypeList.Count; i++)
            {
                loadNum = i;
                CheckBox cbxShowType = new CheckBox();//下载交互过滤
                // Tag keeps the bare extension that gets saved; Text adds a leading asterisk for
                // display only.
                cbxShowType.Tag = InteractionTypeList[i].Typename;
                cbxShowType.Text = "*" + InteractionTypeList[i].Typename;
                cbxShowType.Checked = InteractionTypeList[i].IsSelect;
                cbxShowType.AutoSize = true;
                //布局算法：每行最多rowMaxNum个，多出要换行
                int w = this.panShowTypeList.Width / rowMaxNum;//每个占的宽度
                //最后一个
                if ((loadNum + 1) % rowMaxNum == 0 && i > 0)
                {
                    // Every fourth entry closes its row. With a slot width of 105, entries 0 to 3
                    // sit at X 27, 132, 237 and 342 on Y 7; then X returns to 27 and Y moves to 33
                    // for entry 4.
                    cbxShowType.Location = new Point(loadX, loadY);
                    loadY += 26;
                    loadX = 27;
                }
                else
                {
                    cbxShowType.Location = new Point(loadX, loadY);
                    loadX = w + loadX;
                }

                Label la = new Label();
                la.Image = Res.button.normal.delete;
                la.Width = 10;
                // Tag is the list index that la_Click removes. Rebuilding everything after each
                // removal keeps these indexes consecutive.
                la.Tag = i;
                la.Click += new EventHandler(la_Click);
                la.Cursor = Cursors.Hand;
                // The delete icon sits 12 pixels to the left of its checkbox and 3 pixels above
                // it.
                la.Location = new Point(cbxShowType.Location.X - 12, cbxShowType.Location.Y - 3);
                this.panShowTypeList.Controls.Add(cbxShowType);
                this.panShowTypeList.Controls.Add(la);
            }
        }
        /// <summary>
        /// 添加交互类型
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAddInteractionType_Click(object sender, EventArgs e)
        {
            try
            {
                // The input is trimmed before use; the designer limits the text box to 7
                // characters.
                string fileNamePix = this.txtInteractionInput.Text.Trim();
                if (!string.IsNullOrEmpty(fileNamePix))
                {

                    // Input without any dot gets one prepended, so "doc" becomes ".doc"; input
                    // that already contains a dot, such as "a.b", is kept as typed.
                    if (!fileNamePix.Contains("."))
                    {
                        fileNamePix = "." + fileNamePix;
                    }

                    // The duplicate check is an exact, case-sensitive string match, so ".DOC" is
                    // accepted alongside ".doc".
                    FromInteractionType fromInteractionType = InteractionTypeList.Find(
                        delegate(FromInteractionType o)
                   {
                       return o.Typename.Equals(fileNamePix);
                   });

                    if (fromInteractionType == null)
                    {
                        int w = this.panShowTypeList.Width / rowMaxNum;//每个占的宽度
                        CheckBox cbxShowType = new CheckBox();
                        cbxShowType.Tag = fileNamePix;
                        cbxShowType.Text = "*" + fileNamePix;
                        cbxShowType.AutoSize = true;
                        //布局
                        if (this.panShowTypeList.Controls.Count > 0)
                        {
                            // Controls alternate between checkbox and label, so the second-to-last
                            // control is the newest checkbox and Count / 2 is the number of
                            // entries.
                            CheckBox lastCheckBox = this.panShowTypeList.Controls[this.panShowTypeList.Controls.Count - 2] as CheckBox;
                            loadY = lastCheckBox.Location.Y;
                            // A new row starts when the entry count is a multiple of four. With 4
                            // entries Count is 8, 8 / 2 + 1 = 5 and 5 % 4 = 1, so Y moves down 26
                            // and X returns to 27. With 3 entries, 3 + 1 = 4 and 4 % 4 = 0, so the
                            // new box stays on the row at the current loadX.
                            if ((this.panShowTypeList.Controls.Count / 2 + 1) % rowMaxNum == 1)
                            {
                                loadY += 26;
                                loadX = 27;
                            }
                        }
                        else
                        {
                            // The panel is only empty after LoadData or la_Click, both of which
                            // have already set loadX to 27, so the new box lands in the first
                            // slot.
                            loadY = 7;
                        }


                        cbxShowType.Location = new Point(loadX, loadY);
                        loadX = loadX + w;

                        // New entries start checked, which matches IsSelect = true on the list
                        // entry added below.
                        cbxShowType.Checked = true;
                        Label la = new Label();
                        la.Image = Res.button.normal.delete;
                        la.Width = 10;
                        la.Cursor = Cursors.Hand;
                        la.Location = new Point(cbxShowType.Location.X - 12, cbxShowType.Location.Y - 3);
                        //取最后一个
                        la.Tag = InteractionTypeList.Count;
                        // The Tag set above equals the index this entry gets when it is appended
                        // to InteractionTypeList, which keeps label tags aligned with the list.
                        la.Click += new EventHandler(la_Click);
                        this.panShowTypeList.Controls.Add(cbxShowType);
                        this.panShowTypeList.Controls.Add(la);
                        fromInteractionType = new FromInteractionType();
                        fromInteractionType.Typename = fileNamePix;
                        fromInteractionType.IsSelect = true;
                        InteractionTypeList.Add(fromInteractionType);
                        // The input is cleared only on a successful add; a duplicate keeps the
                        // text so it can be edited.
                        this.txtInteractionInput.Text = string.Empty;
                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("FileTypeExist","Information");//类型已经存在
                    }
                }
                else
                {
                    // Empty or whitespace-only input shows a prompt and puts focus back on the
                    // text box.
                    _opreatorDoc.ShowMsgInfo("InteractionTypeNotEmpty","Information");//交互类型不可为空
                    txtInteractionInput.Focus();
                }
            }
            catch (Exception e1)
            {
                Log.Error("添加本地交互类型失败：" + e1.Message);
            }

        }
        /// <summary>
        /// 删除选项
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void la_Click(object sender, EventArgs e)
        {
            try
            {
                Label tmpL = sender as Label;
                // Removes the entry at the label's Tag index, then clears and rebuilds every
                // control so the remaining labels get fresh consecutive tags.
                InteractionTypeList.RemoveAt(Convert.ToInt32(tmpL.Tag));
                loadX = 27;
                loadY = 7;
                panShowTypeList.Controls.Clear();
                LoadInteractionList();
            }
            catch (Exception exc)
            {
                Log.Error("移除失败:" + exc.Message);
            }
        }
        /// <summary>
        /// 画边框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 1-pixel gray solid line on all four sides of panel1's client area.
            ControlPaint.DrawBorder(e.Graphics, panel1.ClientRectangle, Color.Gray, 1, ButtonBorderStyle.Solid, Color.Gray, 1, ButtonBorderStyle.Solid, Color.Gray, 1, ButtonBorderStyle.Solid, Color.Gray, 1, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// 重写拖动方法
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0xA3:
                case 0x00A1:
                case 0x000D:
                case 0x000E:
                case 0x0014:
                case 0x004E:

                    base.WndProc(ref m);
                    return;

                //WM_NCHITTEST:
                case 0x84:

                    // DefWndProc computes the standard hit-test result. A hit in the client area
                    // (HTCLIENT, 1) is reported as a hit on the caption (HTCAPTION, 2), so
                    // dragging anywhere on the form's surface moves the window. base.WndProc is
                    // skipped for this message.
                    base.DefWndProc(ref m);

                    if (m.Result.ToInt32() == 1) m.Result = new IntPtr(2);

                    return;
            }
            base.WndProc(ref m);
        }
        #region 菜单选择
        /// <summary>
        /// 安全设置鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label4_MouseHover(object sender, EventArgs e)
        {
            // Wired to lblSafetySetting in InitializeComponent. The hover colour is skipped while
            // this entry is selected, so its white background stays.
            if (cMenuIndex != 1)
            {
                this.lblSafetySetting.BackColor = MyCache.SystemMenuHoverColor;
            }
        }

        /// <summary>
        /// 动态配置语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label5_MouseHover(object sender, EventArgs e)
        {
            // label5 is the language entry; the designer sets its Visible to false, so this
            // handler and its siblings only fire if it is shown.
            if (cMenuIndex != 2)
            {
                this.label5.BackColor = MyCache.SystemMenuHoverColor;
            }

        }

        /// <summary>
        /// 基础设置选项鼠标进入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label3_MouseHover(object sender, EventArgs e)
        {
            // Wired to lblBaseSetting; applies the hover colour unless base settings are selected.
            if (cMenuIndex != 0)
            {
                this.lblBaseSetting.BackColor = MyCache.SystemMenuHoverColor;
            }
        }
        /// <summary>
        /// 基础设置选项鼠标点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label3_MouseClick(object sender, MouseEventArgs e)
        {
            // Each menu click handler repaints all four entries and toggles all four panels, so
            // afterwards exactly one panel is visible and only the chosen entry is white.
            this.lblBaseSetting.BackColor = Color.White;
            this.lblSafetySetting.BackColor = Color.FromArgb(250, 250, 250);
            this.label5.BackColor = Color.FromArgb(250, 250, 250);
            this.laLocaInteractionSetting.BackColor = Color.FromArgb(250, 250, 250);
            this.panelInteractionSetting.Visible = false;
            this.panelBaseSettings.Visible = true;
            this.panelSafetySettings.Visible = false;
            this.panelLanguageSettings.Visible = false;
            cMenuIndex = 0;
        }

        /// <summary>
        /// 安全设置选项鼠标点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label4_MouseClick(object sender, MouseEventArgs e)
        {
            // Same pattern for the safety entry, which records index 1.
            this.lblSafetySetting.BackColor = Color.White;
            this.lblBaseSetting.BackColor = Color.FromArgb(250, 250, 250);
            this.label5.BackColor = Color.FromArgb(250, 250, 250);
            this.laLocaInteractionSetting.BackColor = Color.FromArgb(250, 250, 250);
            this.panelInteractionSetting.Visible = false;
            this.panelBaseSettings.Visible = false;
            this.panelSafetySettings.Visible = true;
            this.panelLanguageSettings.Visible = false;
            cMenuIndex = 1;
        }

        /// <summary>
        /// 动态配置语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label5_MouseClick(object sender, MouseEventArgs e)
        {
            // Same pattern for the language entry, which records index 2.
            this.label5.BackColor = Color.White;
            this.lblBaseSetting.BackColor = Color.FromArgb(250, 250, 250);
            this.lblSafetySetting.BackColor = Color.FromArgb(250, 250, 250);
            this.laLocaInteractionSetting.BackColor = Color.FromArgb(250, 250, 250);
            this.panelInteractionSetting.Visible = false;
            this.panelBaseSettings.Visible = false;
            this.panelSafetySettings.Visible = false;
            this.panelLanguageSettings.Visible = true;
            cMenuIndex = 2;
        }

        /// <summary>
        /// 基础设置选项鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label3_MouseLeave(object sender, EventArgs e)
        {
            // Restores the idle gray (250, 250, 250) unless this entry is selected, so a clicked
            // entry keeps its white background when the mouse leaves.
            if (cMenuIndex != 0)
            {
                this.lblBaseSetting.BackColor = Color.FromArgb(250, 250, 250);
            }

        }

        /// <summary>
        /// 安全设置选项鼠标离开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label4_MouseLeave(object sender, EventArgs e)
        {
            // Same rule for the safety entry.
            if (cMenuIndex != 1)
            {
                this.lblSafetySetting.BackColor = Color.FromArgb(250, 250, 250);
            }
        }

        /// <summary>
        /// 动态配置语言
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void label5_MouseLeave(object sender, EventArgs e)
        {
            // Same rule for the language entry.
            if (cMenuIndex != 2)
            {
                this.label5.BackColor = Color.FromArgb(250, 250, 250);
            }
        }
        #endregion
        /// <summary>
        /// 保存本地设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveLocaInfo_Click(object sender, EventArgs e)
        {
            // The boolean result is ignored; SaveLocaInfo has already shown any error.
            SaveLocaInfo();
        }

        /// <summary>
        /// 保存本地设置
        /// </summary>
        private bool SaveLocaInfo()
        {
            try
            {
                try
                {
                    // Only the download value is checked here: empty text makes Convert.ToInt32
                    // throw, and the method returns false with the format prompt. An unparsable
                    // upload value throws later, at the second conversion, and lands in the outer
                    // catch with the save-failed prompt.
                    int tmp = Convert.ToInt32(cmbSynCkeNet.Text);
                }
                catch (Exception exc)
                {
                    _opreatorDoc.ShowMsgInfo("LimitSpeedFormatError","Information");//限制速度必须为数字且大于0
                    return false;
                }

                UserEntity tmpUser = MyCache.tmpLoginUser;
                // The folder and the clear-cache flag are stored before the speed checks, so they
                // stay saved even when a range check below returns false.
                tmpUser.LocaDownFileSaveRoot = this.txtSyncFolder.Text;

                MyCache.GetUserLoginRecord().UpUserLoca(tmpUser);

                MySetting.SetUpLocaDB(this.ckStartClearInfo.Checked);//保存是否清空本地缓存

                MyCache.tmpLoginUser = tmpUser;

                int tmpD = Convert.ToInt32(cmbSynCkeNet.Text);
                int tmpU = Convert.ToInt32(cmbUploadSpeedLimit.Text);

                // Both limits must be at least 10 KB/s. The ceiling is 500 for non-VIP accounts,
                // 5120 for VIP accounts, and 131072 whenever GetQuick is true, whatever the VIP
                // flag. For example, a non-VIP value of 800 is rejected with a prompt that shows
                // 500.
                long D0 = 10;
                if (!MySetting.GetQuick())
                {
                    if (!DomainCache.LogonDTO.vip)
                    {
                        //判断限制下载限制速度
                        long D1 = 500;
                        if (tmpD < D0 || tmpD > D1)
                        {
                            // The localized text is used as a format string whose placeholder
                            // receives the ceiling, and it is passed already formatted, unlike the
                            // prompts that use a resource key.
                            _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("DownloadSpeed"), D1), "Information", false);
                            return false;
                        }
                        if (tmpU < D0 || tmpU > D1)
                        {
                            _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("UploadSpeed"), D1), "Information", false);
                            return false;
                        }
                    }
                    else
                    {
                        long D1 = 5120;
                        if (tmpD < D0 || tmpD > D1)
                        {
                            _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("DownloadSpeed"), D1), "Information", false);
                            return false;
                        }
                        if (tmpU < D0 || tmpU > D1)
                        {
                            _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("UploadSpeed"), D1), "Information", false);
                            return false;
                        }
                    }
                }
                else
                {
                    long D2 = 131072;
                    if (tmpD < D0 || tmpD > D2)
                    {
                        _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("DownloadSpeed"), D2), "Information", false);
                        return false;
                    }
                    if (tmpU < D0 || tmpU > D2)
                    {
                        _opreatorDoc.ShowMsgInfo(string.Format(CultureHelper.GetValue("UploadSpeed"), D2), "Information", false);
                        return false;
                    }
                }
                // Values only reach this point when they are in range, so the product fits in an
                // int: the largest, 131072 * 1024, is 134217728.
                MyCache.DownloadSpeedLimitB = tmpD * 1024;
                MyCache.UploadSpeedLimitB = tmpU * 1024;
                // Persisted as the typed KB/s text, not as the multiplied value.
                MySetting.SetDownSpeedLimit(cmbSynCkeNet.Text);
                MySetting.SetUploadSeedLimit(cmbUploadSpeedLimit.Text);
                try
                {
                    // Turning auto-login on forces the remember-password flag on; turning it off
                    // leaves that flag as it was.
                    if (user != null)
                    {
                        user.IsLogin = this.ckLogin.Checked;
                        user.IsPassword = user.IsPassword;//原来是否记住
                        if (user.IsLogin)
                        {
                            user.IsPassword = true;
                        }

                        MyCache.GetUserLoginRecord().ReplaceUser(user);
                    }

                    // Checking auto-start sets the MySetting flag and writes the app path under
                    // FormHelper.AutoStartKey; unchecking clears the flag and removes the key.
                    // Failures here are logged and the save continues.
                    if (cbxAutoStart.Checked)
                    {
                        //开机启动
                        MySetting.SetAutoLogin(true);
                        // The path is wrapped in double quotes so a path containing spaces stays a
                        // single value.
                        string AutoStartValue = "\"" + MySetting.GetAppRootPath() + "\"";
                        FormHelper.SetRegister(FormHelper.AutoStartKey, AutoStartValue, FormHelper.AutoStartRoot);
                    }
                    else
                    {
                        MySetting.SetAutoLogin(false);
                        FormHelper.RemoveKeyCurrent(FormHelper.AutoStartKey, FormHelper.AutoStartRoot);
                    }
                }
                catch (Exception exc)
                {
                    Log.Error("开机启动设置错误：" + exc.Message);
                }
                // Writes MySetting and reloads the local settings so readers of the INI data see
                // the new values, then marks the form's result as OK.
                MySetting.Save();
                IniHelper.LoadIniData();//重新加载本地设置
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                return true;
            }
            catch (Exception exc)
            {
                // Any other exception, including an unparsable upload value, shows save-failed and
                // writes to the error log.
                _opreatorDoc.ShowMsgInfo("SaveFaild","Information");//保存失败
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmSettingS_SaveLocaInfo", exc.Message);
                return false;
            }
        }
        /// <summary>
        /// 保存本地设置确认事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLocaConfirm_Click(object sender, EventArgs e)
        {
            // Closes the form, which only hides it, when the save succeeded; a failed check keeps
            // the form open with its prompt.
            if (SaveLocaInfo())
            {
                this.Close();
            }
        }
        /// <summary>
        /// 保存Pwd设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butsavePwd_Click(object sender, EventArgs e)
        {
            // The save outcome is ignored and the flags are updated either way, so Confirm right
            // after Apply closes without another attempt unless a box is edited again.
            SavePwdInfo();
            pwdChange = false;
            isClickApp = true;
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        private bool SavePwdInfo()
        {
            bool flag = false;//默认修改失败
            try
            {
                // Checks run in order: a non-empty new password, one that differs from the old
                // password, one that matches the confirmation, then the format rule. The first
                // failure shows its prompt.
                if (!string.IsNullOrEmpty(txtNewpassword.Text))
                {
                    if (!txtNewpassword.Text.Equals(txtoldPwd.Text))
                    {
                        if (txtNewpassword.Text.Equals(txtTherepassword.Text))
                        {
                            //简单的判断密码（必须包括大写字母,小写字母，数字，密码长度至少为6格式）
                            char[] pwdTemp = txtNewpassword.Text.ToCharArray();
                            // Counts ASCII upper-case letters, lower-case letters and digits;
                            // other characters count only toward the length. "abc123" fails for
                            // lack of an upper-case letter, while "Abc123" passes.
                            int pwDa = 0;
                            int pwDx = 0;
                            int pwDsz = 0;
                            foreach (char tmpLetter in pwdTemp)
                            {
                                if (tmpLetter >= 'A' && tmpLetter <= 'Z')
                                    pwDa++;
                                if (tmpLetter >= 'a' && tmpLetter <= 'z')
                                    pwDx++;
                                if (tmpLetter >= '0' && tmpLetter <= '9')
                                    pwDsz++;
                            }
                            // At least one character of each kind and a length of at least 6 are
                            // required.
                            if (pwDa <= 0 || pwDx <= 0 || pwDsz <= 0 || txtNewpassword.Text.Length < 6)
                            {
                                _opreatorDoc.ShowMsgInfo("PwdFormatError","Information");
                                //密码必须包含英文大、小写字母、数字，且长度不小于6！
                                return false;
                            }
                            else
                            {
                                //确认修改
                                if (userService.UpdateUserPwd(txtNewpassword.Text, txtoldPwd.Text, MyCache.tmpLoginUser.EntId, MyCache.tmpLoginUser.UserId))
                                {
                                    // Once UpdateUserPwd succeeds, the session is rebuilt in
                                    // order: a new logon with the trimmed new password and the
                                    // current OCID, then the encrypted password cached in
                                    // DomainCache.Password, then the stored login record updated
                                    // if one exists, then the cached logon replaced and UserInfo
                                    // reloaded.
                                    DES des = new DES("DES_KEY_PLACEHOLDER");
                                    string tmpOCID = new VersionService().GetOCID();
                                    LogonReaultDTO userLogon = userService.Logon(DomainCache.LogonDTO.account, txtNewpassword.Text.Trim(), false, tmpOCID, MyCache.IsPublic);
                                    DomainCache.Password = des.Encrypt(txtNewpassword.Text.Trim());
                                    if (user != null)
                                    {
                                        //登录记录（记住的密码、自动登录）改为新密码
                                        user.Password = DomainCache.Password;
                                        MyCache.GetUserLoginRecord().UpUserLoca(user);
                                    }
                                    // Account and OCID are set explicitly on the new logon result
                                    // before it replaces DomainCache.LogonDTO.
                                    userLogon.account = DomainCache.LogonDTO.account;
                                    userLogon.ocid = tmpOCID;
                                    DomainCache.LogonDTO = userLogon;//后续更新上传ocid
                                    DomainCache.UserInfo = userService.GetCurrentUserInfo();
                                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                                    flag = true;//修改了密码
                                }
                                else
                                {
                                    // A false result from UpdateUserPwd is reported as a wrong old
                                    // password.
                                    _opreatorDoc.ShowMsgInfo("OldPwdError","Information");//原始密码错误
                                }
                            }

                        }
                        else
                        {
                            _opreatorDoc.ShowMsgInfo("NewPwdNotSame","Information");//新密码两次不一致！
                        }

                    }
                    else
                    {
                        _opreatorDoc.ShowMsgInfo("NewPwdAndOldPwdNeedNotSame","Information");//新密码和旧密码一致，无修改地址！
                    }

                }
                else
                {
                    _opreatorDoc.ShowMsgInfo("PwdCantEmpty","Information");
                }
            }
            catch (Exception exc)
            {
                // Any exception, including one during the logon that follows, is logged and shown
                // as a failed change, and flag stays false.
                LogHelper.WriterLog(LogHelper.LogType.Error, "FrmSettingS_SavePwdInfo", "修改密码异常：" + exc.Message);
                _opreatorDoc.ShowMsgInfo("ModifiedPwdFailed","Information");//修改密码失败！
            }
            // True only when the server accepted the change and the cache refresh ran to the end.
            return flag;
        }
        /// <summary>
        /// 确定方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPwdConfirm_Click(object sender, EventArgs e)
        {
            // Shortcut: after Apply with no edits since, Confirm just closes. Otherwise it tries
            // to save and closes only if the save succeeds.
            if (!pwdChange && isClickApp)
            {
                this.Close();
                return;
            }

            if (SavePwdInfo())
            {
                this.Close();
            }
        }


        /// <summary>
        /// 鼠标离开恢复主题色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox2_MouseLeave(object sender, EventArgs e)
        {
            // Restores the theme colour that the constructor applied to the form.
            pictureBox2.BackColor = MyCache.SystemThemeColor;
        }
        /// <summary>
        /// 鼠标移上去变红色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox2_MouseHover(object sender, EventArgs e)
        {
            // The close picture box turns red while hovered.
            pictureBox2.BackColor = Color.Red;
        }
        /// <summary>
        /// 点击关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pictureBox2_MouseClick(object sender, MouseEventArgs e)
        {
            // FrmSettingS_FormClosing turns this Close into a Hide.
            this.Close();
        }

        private void pictureBox3_MouseLeave(object sender, EventArgs e)
        {
            pictureBox3.BackColor = MyCache.SystemThemeColor;
        }

        private void pictureBox3_MouseHover(object sender, EventArgs e)
        {
            pictureBox3.BackColor = Color.LightGray;
        }

        private void pictureBox3_MouseClick(object sender, MouseEventArgs e)
        {
            // Hides the form directly; the designer starts this picture box hidden.
            this.Hide();
        }

        /// <summary>
        /// Selects the local-interaction entry (cMenuIndex 3) and shows its panel, repainting the
        /// other entries gray.
        /// </summary>
        private void laLocaInteractionSetting_MouseClick(object sender, MouseEventArgs e)
        {
            this.lblSafetySetting.BackColor = Color.FromArgb(250, 250, 250);
            this.lblBaseSetting.BackColor = Color.FromArgb(250, 250, 250);
            this.label5.BackColor = Color.FromArgb(250, 250, 250);
            this.laLocaInteractionSetting.BackColor = Color.White;
            this.panelInteractionSetting.Visible = true;
            this.panelBaseSettings.Visible = false;
            this.panelSafetySettings.Visible = false;
            this.panelLanguageSettings.Visible = false;
            cMenuIndex = 3;
        }

        private void laLocaInteractionSetting_MouseHover(object sender, EventArgs e)
        {
            if (cMenuIndex != 3)
            {
                this.laLocaInteractionSetting.BackColor = MyCache.SystemMenuHoverColor;
            }
        }

        private void cmbSynCkeNet_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Allows backspace (8) and the digits '0' to '9' (48 to 57) and swallows any other
            // key. Both speed combo boxes share this handler. Pasted text does not pass through
            // KeyPress, so SaveLocaInfo still parses inside a catch.
            if (e.KeyChar != (char)(8))
            {
                if ((e.KeyChar < (char)(48)) || (e.KeyChar > (char)(57)))
                {
                    e.Handled = true;
                }
            }
        }

        private void laLocaInteractionSetting_MouseLeave(object sender, EventArgs e)
        {
            if (cMenuIndex != 3)
            {
                this.laLocaInteractionSetting.BackColor = Color.FromArgb(250, 250, 250);
            }
        }

        private void btnInteractionConfirm_Click(object sender, EventArgs e)
        {
            // Closes even when the save failed; failures have already been shown or logged.
            SaveInteractionInfo();
            this.Close();
        }

        private void btnInteractionok_Click(object sender, EventArgs e)
        {
            SaveInteractionInfo();
        }
        /// <summary>
        /// 保存本地交互类型
        /// </summary>
        private void SaveInteractionInfo()
        {
            try
            {
                // The stored list is built from the checkboxes, not from InteractionTypeList, so
                // each box's current checked state is what gets saved; the as-cast skips the
                // delete labels.
                List<UserEntity.InteractionType> tmpInteractionTypeList = new List<UserEntity.InteractionType>();
                if (panShowTypeList.Controls.Count > 0)
                {
                    for (int i = 0; i < panShowTypeList.Controls.Count; i++)
                    {
                        CheckBox tmpCheckBox = panShowTypeList.Controls[i] as CheckBox;
                        if (tmpCheckBox != null)
                        {
                            UserEntity.InteractionType tmpType = new UserEntity.InteractionType();
                            tmpType.TypeName = tmpCheckBox.Tag.ToString();
                            tmpType.IsSelect = tmpCheckBox.Checked;
                            tmpInteractionTypeList.Add(tmpType);
                        }
                    }

                    MyCache.tmpLoginUser.InteractionTypeList = tmpInteractionTypeList;
                    if (!MyCache.GetUserLoginRecord().ReplaceUserInterType(MyCache.tmpLoginUser))
                    {
                        // A false return from ReplaceUserInterType shows save-failed.
                        _opreatorDoc.ShowMsgInfo("SaveFaild","Information");//保存失败
                    }
                }
                else //没有交互就保存的时候清空数据库
                {
                    // With no controls in the panel, the empty list is stored, which clears the
                    // saved types.
                    MyCache.tmpLoginUser.InteractionTypeList = tmpInteractionTypeList;
                    if (!MyCache.GetUserLoginRecord().ReplaceUserInterType(MyCache.tmpLoginUser))
                    {
                        _opreatorDoc.ShowMsgInfo("SaveFaild","Information");//保存失败
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("保存本地交互类型失败：" + e.Message);
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer component container when one was created, then lets the base
            // class dispose of the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// Designer-built layout: the left menu sits in flowLayoutPanel and the four content panels
        /// are stacked in panelMain and toggled by visibility. Enter is bound to Apply
        /// (AcceptButton) and Esc to the base Confirm button (CancelButton). The language entry and
        /// the minimize picture box start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSaveLocaInfo = new System.Windows.Forms.Button();
            this.btnLocaComfirm = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.label6 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelMain = new System.Windows.Forms.Panel();
            this.panelBaseSettings = new System.Windows.Forms.Panel();
            this.ckStartClearInfo = new System.Windows.Forms.CheckBox();
            this.label7 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.ckLogin = new System.Windows.Forms.CheckBox();
            this.label4 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.cmbUploadSpeedLimit = new System.Windows.Forms.ComboBox();
            this.label13 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.cmbSynCkeNet = new System.Windows.Forms.ComboBox();
            this.label11 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label10 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.cbxAutoStart = new System.Windows.Forms.CheckBox();
            this.btnChangeLocalFolder = new System.Windows.Forms.Button();
            this.label8 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.txtSyncFolder = new System.Windows.Forms.TextBox();
            this.label9 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label15 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label12 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label3 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label21 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panelSafetySettings = new System.Windows.Forms.Panel();
            this.label22 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.butsavePwd = new System.Windows.Forms.Button();
            this.btnPwdConfirm = new System.Windows.Forms.Button();
            this.txtTherepassword = new System.Windows.Forms.TextBox();
            this.label17 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.txtNewpassword = new System.Windows.Forms.TextBox();
            this.txtoldPwd = new System.Windows.Forms.TextBox();
            this.label19 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label20 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label18 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panelInteractionSetting = new System.Windows.Forms.Panel();
            this.label29 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.txtInteractionInput = new System.Windows.Forms.TextBox();
            this.label28 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label27 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label26 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label25 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.btnInteractionConform = new System.Windows.Forms.Button();
            this.btnInteractionok = new System.Windows.Forms.Button();
            this.btnAddInteractionType = new System.Windows.Forms.Button();
            this.label24 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.label23 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panShowTypeList = new System.Windows.Forms.Panel();
            this.panelLanguageSettings = new System.Windows.Forms.Panel();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.lblBaseSetting = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSafetySetting = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.laLocaInteractionSetting = new System.Windows.Forms.Label();
            this.label5 = new ixvatro.torvenex.winform.component.PelrafenLabel();
            this.panelTop = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.panel1.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.panelBaseSettings.SuspendLayout();
            this.panelSafetySettings.SuspendLayout();
            this.panelInteractionSetting.SuspendLayout();
            this.flowLayoutPanel.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnSaveLocaInfo
            // 
            this.btnSaveLocaInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSaveLocaInfo.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnSaveLocaInfo.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSaveLocaInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveLocaInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnSaveLocaInfo.ForeColor = System.Drawing.Color.White;
            this.btnSaveLocaInfo.Location = new System.Drawing.Point(233, 335);
            this.btnSaveLocaInfo.Name = "btnSaveLocaInfo";
            this.btnSaveLocaInfo.Size = new System.Drawing.Size(79, 26);
            this.btnSaveLocaInfo.TabIndex = 56;
            this.btnSaveLocaInfo.Text = "应用";
            this.btnSaveLocaInfo.UseVisualStyleBackColor = false;
            this.btnSaveLocaInfo.Click += new System.EventHandler(this.btnSaveLocaInfo_Click);
            // 
            // btnLocaComfirm
            // 
            this.btnLocaComfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLocaComfirm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnLocaComfirm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnLocaComfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLocaComfirm.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnLocaComfirm.ForeColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnLocaComfirm.Location = new System.Drawing.Point(319, 336);
            this.btnLocaComfirm.Name = "btnLocaComfirm";
            this.btnLocaComfirm.Size = new System.Drawing.Size(79, 25);
            this.btnLocaComfirm.TabIndex = 57;
            this.btnLocaComfirm.Text = "确定";
            this.btnLocaComfirm.UseVisualStyleBackColor = true;
            this.btnLocaComfirm.Click += new System.EventHandler(this.btnLocaConfirm_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = Res.button.normal.wclosed;
            this.pictureBox2.Location = new System.Drawing.Point(569, 0);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 28);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox2.TabIndex = 11;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox2_MouseClick);
            this.pictureBox2.MouseLeave += new System.EventHandler(this.pictureBox2_MouseLeave);
            this.pictureBox2.MouseHover += new System.EventHandler(this.pictureBox2_MouseHover);
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = Res.button.normal.wmin;
            this.pictureBox3.Location = new System.Drawing.Point(537, 0);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 28);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox3.TabIndex = 10;
            this.pictureBox3.TabStop = false;
            this.pictureBox3.Visible = false;
            this.pictureBox3.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pictureBox3_MouseClick);
            this.pictureBox3.MouseLeave += new System.EventHandler(this.pictureBox3_MouseLeave);
            this.pictureBox3.MouseHover += new System.EventHandler(this.pictureBox3_MouseHover);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Image = Res.button.normal.edit_w;
            this.label6.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label6.Location = new System.Drawing.Point(5, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(81, 19);
            this.label6.TabIndex = 6;
            this.label6.Text = "     系统设置";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panelMain);
            this.panel1.Controls.Add(this.flowLayoutPanel);
            this.panel1.Controls.Add(this.panelTop);
            this.panel1.Location = new System.Drawing.Point(1, 29);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 390);
            this.panel1.TabIndex = 5;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.panelBaseSettings);
            this.panelMain.Controls.Add(this.panelSafetySettings);
            this.panelMain.Controls.Add(this.panelInteractionSetting);
            this.panelMain.Controls.Add(this.panelLanguageSettings);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(150, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(450, 390);
            this.panelMain.TabIndex = 76;
            // 
            // panelBaseSettings
            // 
            this.panelBaseSettings.Controls.Add(this.ckStartClearInfo);
            this.panelBaseSettings.Controls.Add(this.label7);
            this.panelBaseSettings.Controls.Add(this.ckLogin);
            this.panelBaseSettings.Controls.Add(this.label4);
            this.panelBaseSettings.Controls.Add(this.cmbUploadSpeedLimit);
            this.panelBaseSettings.Controls.Add(this.btnSaveLocaInfo);
            this.panelBaseSettings.Controls.Add(this.label13);
            this.panelBaseSettings.Controls.Add(this.cmbSynCkeNet);
            this.panelBaseSettings.Controls.Add(this.btnLocaComfirm);
            this.panelBaseSettings.Controls.Add(this.label11);
            this.panelBaseSettings.Controls.Add(this.label10);
            this.panelBaseSettings.Controls.Add(this.cbxAutoStart);
            this.panelBaseSettings.Controls.Add(this.btnChangeLocalFolder);
            this.panelBaseSettings.Controls.Add(this.label8);
            this.panelBaseSettings.Controls.Add(this.txtSyncFolder);
            this.panelBaseSettings.Controls.Add(this.label9);
            this.panelBaseSettings.Controls.Add(this.label15);
            this.panelBaseSettings.Controls.Add(this.label12);
            this.panelBaseSettings.Controls.Add(this.label3);
            this.panelBaseSettings.Controls.Add(this.label21);
            this.panelBaseSettings.Location = new System.Drawing.Point(0, 0);
            this.panelBaseSettings.Name = "panelBaseSettings";
            this.panelBaseSettings.Size = new System.Drawing.Size(450, 470);
            this.panelBaseSettings.TabIndex = 0;
            // 
            // ckStartClearInfo
            // 
            this.ckStartClearInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ckStartClearInfo.AutoSize = true;
            this.ckStartClearInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ckStartClearInfo.Location = new System.Drawing.Point(50, 95);
            this.ckStartClearInfo.Name = "ckStartClearInfo";
            this.ckStartClearInfo.Size = new System.Drawing.Size(183, 21);
            this.ckStartClearInfo.TabIndex = 65;
            this.ckStartClearInfo.Text = "下次启动时清空本地缓存信息";
            this.ckStartClearInfo.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(56, 179, 239);
            this.label7.Location = new System.Drawing.Point(22, 17);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(32, 17);
            this.label7.TabIndex = 43;
            this.label7.Text = "启动";
            // 
            // ckLogin
            // 
            this.ckLogin.AutoSize = true;
            this.ckLogin.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.ckLogin.Location = new System.Drawing.Point(50, 44);
            this.ckLogin.Name = "ckLogin";
            this.ckLogin.Size = new System.Drawing.Size(75, 21);
            this.ckLogin.TabIndex = 64;
            this.ckLogin.Text = "自动登录";
            this.ckLogin.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(226, 195);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(36, 17);
            this.label4.TabIndex = 63;
            this.label4.Text = "KB/S";
            // 
            // cmbUploadSpeedLimit
            // 
            this.cmbUploadSpeedLimit.AllowDrop = true;
            this.cmbUploadSpeedLimit.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbUploadSpeedLimit.FormattingEnabled = true;
            this.cmbUploadSpeedLimit.Location = new System.Drawing.Point(175, 193);
            this.cmbUploadSpeedLimit.MaxLength = 9;
            this.cmbUploadSpeedLimit.Name = "cmbUploadSpeedLimit";
            this.cmbUploadSpeedLimit.Size = new System.Drawing.Size(50, 22);
            this.cmbUploadSpeedLimit.TabIndex = 62;
            this.cmbUploadSpeedLimit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSynCkeNet_KeyPress);
            // 
            // label13
            // 
            this.label13.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label13.Location = new System.Drawing.Point(226, 162);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(36, 17);
            this.label13.TabIndex = 21;
            this.label13.Text = "KB/S";
            // 
            // cmbSynCkeNet
            // 
            this.cmbSynCkeNet.AllowDrop = true;
            this.cmbSynCkeNet.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cmbSynCkeNet.FormattingEnabled = true;
            this.cmbSynCkeNet.Location = new System.Drawing.Point(175, 160);
            this.cmbSynCkeNet.MaxLength = 9;
            this.cmbSynCkeNet.Name = "cmbSynCkeNet";
            this.cmbSynCkeNet.Size = new System.Drawing.Size(50, 22);
            this.cmbSynCkeNet.TabIndex = 20;
            this.cmbSynCkeNet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cmbSynCkeNet_KeyPress);
            // 
            // label11
            // 
            this.label11.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label11.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label11.Location = new System.Drawing.Point(16, 249);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(390, 1);
            this.label11.TabIndex = 54;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label10.ForeColor = System.Drawing.Color.FromArgb(56, 179, 239);
            this.label10.Location = new System.Drawing.Point(22, 229);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 17);
            this.label10.TabIndex = 53;
            this.label10.Text = "本地存储路径";
            // 
            // cbxAutoStart
            // 
            this.cbxAutoStart.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbxAutoStart.AutoSize = true;
            this.cbxAutoStart.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.cbxAutoStart.Location = new System.Drawing.Point(50, 69);
            this.cbxAutoStart.Name = "cbxAutoStart";
            this.cbxAutoStart.Size = new System.Drawing.Size(191, 21);
            this.cbxAutoStart.TabIndex = 46;
            this.cbxAutoStart.Text = "开机时启动示例客户端(推荐)";
            this.cbxAutoStart.UseVisualStyleBackColor = true;
            // 
            // btnChangeLocalFolder
            // 
            this.btnChangeLocalFolder.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnChangeLocalFolder.BackColor = System.Drawing.Color.FromArgb(0, 150, 253);
            this.btnChangeLocalFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnChangeLocalFolder.ForeColor = System.Drawing.Color.White;
            this.btnChangeLocalFolder.Location = new System.Drawing.Point(329, 262);
            this.btnChangeLocalFolder.Name = "btnChangeLocalFolder";
            this.btnChangeLocalFolder.Size = new System.Drawing.Size(70, 28);
            this.btnChangeLocalFolder.TabIndex = 44;
            this.btnChangeLocalFolder.Text = "更换目录";
            this.btnChangeLocalFolder.UseVisualStyleBackColor = false;
            // 
            // label8
            // 
            this.label8.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label8.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label8.Location = new System.Drawing.Point(16, 38);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(390, 1);
            this.label8.TabIndex = 45;
            // 
            // txtSyncFolder
            // 
            this.txtSyncFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSyncFolder.Enabled = false;
            this.txtSyncFolder.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtSyncFolder.Location = new System.Drawing.Point(160, 263);
            this.txtSyncFolder.Name = "txtSyncFolder";
            this.txtSyncFolder.Size = new System.Drawing.Size(173, 26);
            this.txtSyncFolder.TabIndex = 42;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label9.ForeColor = System.Drawing.Color.FromArgb(56, 179, 239);
            this.label9.Location = new System.Drawing.Point(22, 125);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(56, 17);
            this.label9.TabIndex = 50;
            this.label9.Text = "分段续传";
            // 
            // label15
            // 
            this.label15.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label15.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label15.Location = new System.Drawing.Point(16, 146);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(390, 1);
            this.label15.TabIndex = 51;
            // 
            // label12
            // 
            this.label12.BackColor = System.Drawing.Color.White;
            this.label12.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label12.Location = new System.Drawing.Point(27, 162);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(151, 17);
            this.label12.TabIndex = 21;
            this.label12.Text = "限制下载速度：";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label3.Location = new System.Drawing.Point(27, 195);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(151, 17);
            this.label3.TabIndex = 61;
            this.label3.Text = "限制上传速度：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label21
            // 
            this.label21.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label21.Location = new System.Drawing.Point(27, 267);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(130, 17);
            this.label21.TabIndex = 55;
            this.label21.Text = "下载存储路径：";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelSafetySettings
            // 
            this.panelSafetySettings.Controls.Add(this.label22);
            this.panelSafetySettings.Controls.Add(this.butsavePwd);
            this.panelSafetySettings.Controls.Add(this.btnPwdConfirm);
            this.panelSafetySettings.Controls.Add(this.txtTherepassword);
            this.panelSafetySettings.Controls.Add(this.label17);
            this.panelSafetySettings.Controls.Add(this.txtNewpassword);
            this.panelSafetySettings.Controls.Add(this.txtoldPwd);
            this.panelSafetySettings.Controls.Add(this.label19);
            this.panelSafetySettings.Controls.Add(this.label20);
            this.panelSafetySettings.Controls.Add(this.label18);
            this.panelSafetySettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSafetySettings.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelSafetySettings.Location = new System.Drawing.Point(0, 0);
            this.panelSafetySettings.Name = "panelSafetySettings";
            this.panelSafetySettings.Size = new System.Drawing.Size(450, 390);
            this.panelSafetySettings.TabIndex = 1;
            // 
            // label22
            // 
            this.label22.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label22.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label22.Location = new System.Drawing.Point(29, 38);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(390, 1);
            this.label22.TabIndex = 55;
            // 
            // butsavePwd
            // 
            this.butsavePwd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.butsavePwd.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.butsavePwd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butsavePwd.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butsavePwd.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.butsavePwd.ForeColor = System.Drawing.Color.White;
            this.butsavePwd.Location = new System.Drawing.Point(203, 202);
            this.butsavePwd.Name = "butsavePwd";
            this.butsavePwd.Size = new System.Drawing.Size(79, 26);
            this.butsavePwd.TabIndex = 43;
            this.butsavePwd.Text = "应用";
            this.butsavePwd.UseVisualStyleBackColor = false;
            this.butsavePwd.Click += new System.EventHandler(this.butsavePwd_Click);
            // 
            // btnPwdConfirm
            // 
            this.btnPwdConfirm.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPwdConfirm.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnPwdConfirm.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnPwdConfirm.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPwdConfirm.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnPwdConfirm.ForeColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnPwdConfirm.Location = new System.Drawing.Point(294, 203);
            this.btnPwdConfirm.Name = "btnPwdConfirm";
            this.btnPwdConfirm.Size = new System.Drawing.Size(79, 25);
            this.btnPwdConfirm.TabIndex = 44;
            this.btnPwdConfirm.Text = "确定";
            this.btnPwdConfirm.UseVisualStyleBackColor = true;
            this.btnPwdConfirm.Click += new System.EventHandler(this.btnPwdConfirm_Click);
            // 
            // txtTherepassword
            // 
            this.txtTherepassword.Location = new System.Drawing.Point(161, 147);
            this.txtTherepassword.MaxLength = 30;
            this.txtTherepassword.Name = "txtTherepassword";
            this.txtTherepassword.PasswordChar = '*';
            this.txtTherepassword.Size = new System.Drawing.Size(213, 23);
            this.txtTherepassword.TabIndex = 42;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label17.ForeColor = System.Drawing.Color.FromArgb(56, 179, 239);
            this.label17.Location = new System.Drawing.Point(32, 16);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(56, 17);
            this.label17.TabIndex = 36;
            this.label17.Text = "修改密码";
            // 
            // txtNewpassword
            // 
            this.txtNewpassword.Location = new System.Drawing.Point(160, 106);
            this.txtNewpassword.MaxLength = 30;
            this.txtNewpassword.Name = "txtNewpassword";
            this.txtNewpassword.PasswordChar = '*';
            this.txtNewpassword.Size = new System.Drawing.Size(214, 23);
            this.txtNewpassword.TabIndex = 41;
            // 
            // txtoldPwd
            // 
            this.txtoldPwd.Location = new System.Drawing.Point(160, 66);
            this.txtoldPwd.MaxLength = 30;
            this.txtoldPwd.Name = "txtoldPwd";
            this.txtoldPwd.PasswordChar = '*';
            this.txtoldPwd.Size = new System.Drawing.Size(214, 23);
            this.txtoldPwd.TabIndex = 40;
            // 
            // label19
            // 
            this.label19.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label19.Location = new System.Drawing.Point(31, 109);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(130, 17);
            this.label19.TabIndex = 38;
            this.label19.Text = "新密码：";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label20.Location = new System.Drawing.Point(32, 149);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(130, 17);
            this.label20.TabIndex = 39;
            this.label20.Text = "确认密码：";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label18.Location = new System.Drawing.Point(31, 69);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(130, 17);
            this.label18.TabIndex = 37;
            this.label18.Text = "旧密码：";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelInteractionSetting
            // 
            this.panelInteractionSetting.Controls.Add(this.label29);
            this.panelInteractionSetting.Controls.Add(this.txtInteractionInput);
            this.panelInteractionSetting.Controls.Add(this.label28);
            this.panelInteractionSetting.Controls.Add(this.label27);
            this.panelInteractionSetting.Controls.Add(this.label26);
            this.panelInteractionSetting.Controls.Add(this.label25);
            this.panelInteractionSetting.Controls.Add(this.btnInteractionConform);
            this.panelInteractionSetting.Controls.Add(this.btnInteractionok);
            this.panelInteractionSetting.Controls.Add(this.btnAddInteractionType);
            this.panelInteractionSetting.Controls.Add(this.label24);
            this.panelInteractionSetting.Controls.Add(this.label23);
            this.panelInteractionSetting.Controls.Add(this.panShowTypeList);
            this.panelInteractionSetting.Location = new System.Drawing.Point(0, 0);
            this.panelInteractionSetting.Name = "panelInteractionSetting";
            this.panelInteractionSetting.Size = new System.Drawing.Size(450, 390);
            this.panelInteractionSetting.TabIndex = 61;
            this.panelInteractionSetting.Visible = false;
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label29.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.label29.Location = new System.Drawing.Point(140, 299);
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(140, 17);
            this.label29.TabIndex = 65;
            this.label29.Text = "添加可编辑的文件后缀名";
            // 
            // txtInteractionInput
            // 
            this.txtInteractionInput.Location = new System.Drawing.Point(18, 297);
            this.txtInteractionInput.MaxLength = 7;
            this.txtInteractionInput.Name = "txtInteractionInput";
            this.txtInteractionInput.Size = new System.Drawing.Size(74, 21);
            this.txtInteractionInput.TabIndex = 64;
            // 
            // label28
            // 
            this.label28.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label28.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label28.Location = new System.Drawing.Point(13, 290);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(425, 1);
            this.label28.TabIndex = 63;
            // 
            // label27
            // 
            this.label27.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label27.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label27.Location = new System.Drawing.Point(437, 34);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(1, 290);
            this.label27.TabIndex = 62;
            // 
            // label26
            // 
            this.label26.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label26.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label26.Location = new System.Drawing.Point(13, 33);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(1, 290);
            this.label26.TabIndex = 61;
            // 
            // label25
            // 
            this.label25.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label25.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label25.Location = new System.Drawing.Point(13, 323);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(425, 1);
            this.label25.TabIndex = 60;
            // 
            // btnInteractionConform
            // 
            this.btnInteractionConform.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInteractionConform.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInteractionConform.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnInteractionConform.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInteractionConform.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnInteractionConform.ForeColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnInteractionConform.Location = new System.Drawing.Point(359, 344);
            this.btnInteractionConform.Name = "btnInteractionConform";
            this.btnInteractionConform.Size = new System.Drawing.Size(79, 25);
            this.btnInteractionConform.TabIndex = 59;
            this.btnInteractionConform.Text = "确定";
            this.btnInteractionConform.UseVisualStyleBackColor = true;
            this.btnInteractionConform.Click += new System.EventHandler(this.btnInteractionConfirm_Click);
            // 
            // btnInteractionok
            // 
            this.btnInteractionok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnInteractionok.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnInteractionok.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnInteractionok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInteractionok.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnInteractionok.ForeColor = System.Drawing.Color.White;
            this.btnInteractionok.Location = new System.Drawing.Point(275, 343);
            this.btnInteractionok.Name = "btnInteractionok";
            this.btnInteractionok.Size = new System.Drawing.Size(79, 26);
            this.btnInteractionok.TabIndex = 58;
            this.btnInteractionok.Text = "应用";
            this.btnInteractionok.UseVisualStyleBackColor = false;
            this.btnInteractionok.Click += new System.EventHandler(this.btnInteractionok_Click);
            // 
            // btnAddInteractionType
            // 
            this.btnAddInteractionType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddInteractionType.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.btnAddInteractionType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddInteractionType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddInteractionType.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.btnAddInteractionType.ForeColor = System.Drawing.Color.White;
            this.btnAddInteractionType.Location = new System.Drawing.Point(96, 295);
            this.btnAddInteractionType.Name = "btnAddInteractionType";
            this.btnAddInteractionType.Size = new System.Drawing.Size(41, 25);
            this.btnAddInteractionType.TabIndex = 57;
            this.btnAddInteractionType.Text = "十";
            this.btnAddInteractionType.UseVisualStyleBackColor = false;
            this.btnAddInteractionType.Click += new System.EventHandler(this.btnAddInteractionType_Click);
            // 
            // label24
            // 
            this.label24.BackColor = System.Drawing.Color.FromArgb(204, 204, 204);
            this.label24.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label24.Location = new System.Drawing.Point(13, 33);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(425, 1);
            this.label24.TabIndex = 2;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.label23.ForeColor = System.Drawing.Color.FromArgb(153, 153, 153);
            this.label23.Location = new System.Drawing.Point(12, 10);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(292, 17);
            this.label23.TabIndex = 1;
            this.label23.Text = "本地交互文件类型(打开文件需要本机安装相应的软件)";
            // 
            // panShowTypeList
            // 
            this.panShowTypeList.AutoScroll = true;
            this.panShowTypeList.Location = new System.Drawing.Point(14, 35);
            this.panShowTypeList.Margin = new System.Windows.Forms.Padding(0);
            this.panShowTypeList.Name = "panShowTypeList";
            this.panShowTypeList.Size = new System.Drawing.Size(423, 257);
            this.panShowTypeList.TabIndex = 0;
            // 
            // panelLanguageSettings
            // 
            this.panelLanguageSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLanguageSettings.Location = new System.Drawing.Point(0, 0);
            this.panelLanguageSettings.Name = "panelLanguageSettings";
            this.panelLanguageSettings.Size = new System.Drawing.Size(450, 390);
            this.panelLanguageSettings.TabIndex = 1;
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.flowLayoutPanel.Controls.Add(this.panel4);
            this.flowLayoutPanel.Controls.Add(this.panel3);
            this.flowLayoutPanel.Controls.Add(this.panel2);
            this.flowLayoutPanel.Controls.Add(this.label5);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(150, 390);
            this.flowLayoutPanel.TabIndex = 76;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.lblBaseSetting);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(150, 38);
            this.panel4.TabIndex = 1;
            // 
            // lblBaseSetting
            // 
            this.lblBaseSetting.BackColor = System.Drawing.Color.White;
            this.lblBaseSetting.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblBaseSetting.Location = new System.Drawing.Point(1, 0);
            this.lblBaseSetting.Name = "lblBaseSetting";
            this.lblBaseSetting.Size = new System.Drawing.Size(150, 38);
            this.lblBaseSetting.TabIndex = 0;
            this.lblBaseSetting.Text = "基本设置";
            this.lblBaseSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBaseSetting.MouseClick += new System.Windows.Forms.MouseEventHandler(this.label3_MouseClick);
            this.lblBaseSetting.MouseLeave += new System.EventHandler(this.label3_MouseLeave);
            this.lblBaseSetting.MouseHover += new System.EventHandler(this.label3_MouseHover);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.lblSafetySetting);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 38);
            this.panel3.Margin = new System.Windows.Forms.Padding(0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(150, 38);
            this.panel3.TabIndex = 1;
            // 
            // lblSafetySetting
            // 
            this.lblSafetySetting.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.lblSafetySetting.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSafetySetting.Location = new System.Drawing.Point(1, 1);
            this.lblSafetySetting.Name = "lblSafetySetting";
            this.lblSafetySetting.Size = new System.Drawing.Size(150, 38);
            this.lblSafetySetting.TabIndex = 1;
            this.lblSafetySetting.Text = "安全设置";
            this.lblSafetySetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSafetySetting.MouseClick += new System.Windows.Forms.MouseEventHandler(this.label4_MouseClick);
            this.lblSafetySetting.MouseLeave += new System.EventHandler(this.label4_MouseLeave);
            this.lblSafetySetting.MouseHover += new System.EventHandler(this.label4_MouseHover);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.laLocaInteractionSetting);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 76);
            this.panel2.Margin = new System.Windows.Forms.Padding(0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(150, 38);
            this.panel2.TabIndex = 0;
            // 
            // laLocaInteractionSetting
            // 
            this.laLocaInteractionSetting.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.laLocaInteractionSetting.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.laLocaInteractionSetting.Location = new System.Drawing.Point(1, 1);
            this.laLocaInteractionSetting.Name = "laLocaInteractionSetting";
            this.laLocaInteractionSetting.Size = new System.Drawing.Size(150, 38);
            this.laLocaInteractionSetting.TabIndex = 2;
            this.laLocaInteractionSetting.Text = "本地交互";
            this.laLocaInteractionSetting.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.laLocaInteractionSetting.MouseClick += new System.Windows.Forms.MouseEventHandler(this.laLocaInteractionSetting_MouseClick);
            this.laLocaInteractionSetting.MouseLeave += new System.EventHandler(this.laLocaInteractionSetting_MouseLeave);
            this.laLocaInteractionSetting.MouseHover += new System.EventHandler(this.laLocaInteractionSetting_MouseHover);
            // 
            // label5
            // 
            this.label5.BackColor = System.Drawing.Color.FromArgb(250, 250, 250);
            this.label5.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(3, 114);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(150, 38);
            this.label5.TabIndex = 1;
            this.label5.Text = "语言设置";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label5.Visible = false;
            this.label5.MouseClick += new System.Windows.Forms.MouseEventHandler(this.label5_MouseClick);
            this.label5.MouseLeave += new System.EventHandler(this.label5_MouseLeave);
            this.label5.MouseHover += new System.EventHandler(this.label5_MouseHover);
            // 
            // panelTop
            // 
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(600, 0);
            this.panelTop.TabIndex = 75;
            // 
            // FrmSettingS
            // 
            this.AcceptButton = this.btnSaveLocaInfo;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(0, 150, 252);
            this.CancelButton = this.btnLocaComfirm;
            this.ClientSize = new System.Drawing.Size(602, 420);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox3);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.panel1);
            this.Name = "FrmSettingS";
            this.Padding = new System.Windows.Forms.Padding(1, 0, 1, 1);
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统设置";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.panelBaseSettings.ResumeLayout(false);
            this.panelBaseSettings.PerformLayout();
            this.panelSafetySettings.ResumeLayout(false);
            this.panelSafetySettings.PerformLayout();
            this.panelInteractionSetting.ResumeLayout(false);
            this.panelInteractionSetting.PerformLayout();
            this.flowLayoutPanel.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Designer component container; Dispose only releases it when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private ixvatro.torvenex.winform.component.PelrafenLabel label6;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblBaseSetting;
        private System.Windows.Forms.Label lblSafetySetting;
        private System.Windows.Forms.Panel panelBaseSettings;
        private System.Windows.Forms.Panel panelSafetySettings;
        private System.Windows.Forms.Panel panelLanguageSettings;
        private ixvatro.torvenex.winform.component.PelrafenLabel label12;
        private System.Windows.Forms.Button btnSaveLocaInfo;
        private ixvatro.torvenex.winform.component.PelrafenLabel label13;
        /// <summary>
        /// Download speed limit box in KB/s; shares its KeyPress filter with the upload box.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbSynCkeNet;
        private System.Windows.Forms.Button btnLocaComfirm;
        private ixvatro.torvenex.winform.component.PelrafenLabel label21;
        private ixvatro.torvenex.winform.component.PelrafenLabel label11;
        private ixvatro.torvenex.winform.component.PelrafenLabel label7;
        private ixvatro.torvenex.winform.component.PelrafenLabel label10;
        private System.Windows.Forms.CheckBox cbxAutoStart;
        private System.Windows.Forms.Button btnChangeLocalFolder;
        private ixvatro.torvenex.winform.component.PelrafenLabel label8;
        /// <summary>
        /// Disabled in the designer; filled by ILoadSettingInfo and by the folder dialog.
        /// </summary>
        private System.Windows.Forms.TextBox txtSyncFolder;
        private ixvatro.torvenex.winform.component.PelrafenLabel label9;
        private ixvatro.torvenex.winform.component.PelrafenLabel label15;
        private ixvatro.torvenex.winform.component.PelrafenLabel label22;
        private System.Windows.Forms.Button butsavePwd;
        private System.Windows.Forms.Button btnPwdConfirm;
        private System.Windows.Forms.TextBox txtTherepassword;
        private ixvatro.torvenex.winform.component.PelrafenLabel label17;
        private System.Windows.Forms.TextBox txtNewpassword;
        private ixvatro.torvenex.winform.component.PelrafenLabel label18;
        private System.Windows.Forms.TextBox txtoldPwd;
        private ixvatro.torvenex.winform.component.PelrafenLabel label19;
        private ixvatro.torvenex.winform.component.PelrafenLabel label20;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.Label laLocaInteractionSetting;
        private System.Windows.Forms.Panel panelInteractionSetting;
        private ixvatro.torvenex.winform.component.PelrafenLabel label23;
        /// <summary>
        /// Holds the checkbox and delete-label pairs built at runtime; auto-scroll keeps rows below
        /// its 257-pixel height reachable.
        /// </summary>
        private System.Windows.Forms.Panel panShowTypeList;
        private ixvatro.torvenex.winform.component.PelrafenLabel label24;
        private System.Windows.Forms.Button btnInteractionok;
        private System.Windows.Forms.Button btnAddInteractionType;
        private System.Windows.Forms.Button btnInteractionConform;
        private ixvatro.torvenex.winform.component.PelrafenLabel label25;
        private ixvatro.torvenex.winform.component.PelrafenLabel label26;
        private ixvatro.torvenex.winform.component.PelrafenLabel label27;
        private ixvatro.torvenex.winform.component.PelrafenLabel label28;
        private System.Windows.Forms.TextBox txtInteractionInput;
        private ixvatro.torvenex.winform.component.PelrafenLabel label29;
        private ixvatro.torvenex.winform.component.PelrafenLabel label4;
        private System.Windows.Forms.ComboBox cmbUploadSpeedLimit;
        private ixvatro.torvenex.winform.component.PelrafenLabel label3;
        private ixvatro.torvenex.winform.component.PelrafenLabel label5;
        private System.Windows.Forms.CheckBox ckLogin;
        private System.Windows.Forms.CheckBox ckStartClearInfo;
    }
}
