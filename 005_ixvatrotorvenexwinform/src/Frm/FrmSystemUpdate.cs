/*
 * Checks for a newer client version when the dialog opens and, on confirm, downloads that version
 * and hands over to update.exe. The constructor reads the manifest XML from the server and enables
 * the update button only when its Version is higher than the installed one. btnOk_Click relies on
 * _newVersion and _manifest from that step. Each listed file is downloaded into a folder named
 * after the new version and checked against the manifest hash, then the version keys are written
 * through IniHelper and the client exits.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Linq;
using ixvatro.component;
using ixvatro.torvenex.domain;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform.Frm
{
    /// <summary>
    /// 软件更新：向服务器要升级清单（VersionCheckUrl + AutoUpdateInfo.xml：Version 与各文件 Name/Size/Md5），
    /// 版本高于 pelrafen.ini 的 Version 时可更新：把文件下载到 程序目录\新版本号\，记下 NewVersion，
    /// 再启动 update.exe（参数：程序目录 新版本号）替换文件后退出客户端
    /// </summary>
    public class FrmSystemUpdate : component.skin.RadSkinMain
    {
        private string _root = FormHelper.GetIxvatroRoot();
        private string _newVersion;
        /// <summary>
        /// Stays null when fetching or parsing fails; the button is then disabled, so btnOk_Click
        /// never runs with it null.
        /// </summary>
        private XElement _manifest;

        public FrmSystemUpdate()
        {
            InitializeComponent();
            this.Icon = Res.logo.logoRes._public;
            panHead.BackColor = MyCache.SystemThemeColor;
            btnOk.BackColor = MyCache.SystemThemeColor;
            this.Text = laTitle.Text = CultureHelper.GetValue("SoftwareUpdate");
            laName.Text = "V " + MySetting.GetVersion();
            btnOk.Text = CultureHelper.GetValue("SoftwareUpdate");
            btnCancel.Text = CultureHelper.GetValue("Cancel");
            try
            {
                using (WebClient web = new WebClient())
                {
                    _manifest = XElement.Parse(web.DownloadString(DomainCache.VersionCheckUrl + MyConstants.ManifestFile));
                }
                _newVersion = (string)_manifest.Element("Version");
            }
            catch (Exception ex)
            {
                LogHelper.WriterLog(LogHelper.LogType.Exception, "FrmSystemUpdate", "获取升级清单失败：" + ex.Message);
            }
            Version newVersion, version;
            // System.Version compares numerically, part by part, so 1.2.10 is newer than 1.2.9,
            // which a plain string comparison would get wrong. A missing or unparsable version on
            // either side leaves the button disabled.
            bool canUpdate = Version.TryParse(_newVersion, out newVersion) && Version.TryParse(MySetting.GetVersion(), out version) && newVersion > version;
            laVersion.Text = canUpdate ? "V " + _newVersion : string.Empty;
            btnOk.Enabled = canUpdate;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                string folder = Path.Combine(_root, _newVersion);
                Directory.CreateDirectory(folder);
                using (WebClient web = new WebClient())
                {
                    foreach (XElement file in _manifest.Element("Files").Elements("File"))
                    {
                        // GetFileName keeps only the last part of the Name attribute, so all files
                        // land flat in the version folder.
                        string name = Path.GetFileName((string)file.Attribute("Name"));
                        string local = Path.Combine(folder, name);
                        web.DownloadFile(DomainCache.VersionCheckUrl + _newVersion + "/" + name, local);
                        // The hash comparison ignores case. A mismatch throws and jumps to the
                        // catch, leaving any files already downloaded in place.
                        if (!string.Equals(FileHelper.GetMD5(local), (string)file.Attribute("Md5"), StringComparison.OrdinalIgnoreCase))
                        {
                            throw new IOException(name + " md5");
                        }
                    }
                }
                // NewVersion is stored and saved before update.exe starts.
                IniHelper.SetUpdateValue("NewVersion", _newVersion);
                MySetting.Save();
                // The program directory is quoted so a path with spaces stays one argument; the
                // new version is the second argument.
                Process.Start(Path.Combine(_root, "update.exe"), "\"" + _root + "\" " + _newVersion);
                // 更新程序替换文件后即为新版本（下次启动显示新功能介绍）
                IniHelper.SetUpdateValue("Version", _newVersion);
                MySetting.Save();
                Application.Exit();
            }
            catch (Exception ex)
            {
                // Any failure, including one from Process.Start, restores the cursor and keeps the
                // dialog open; values already written through IniHelper stay as they are.
                Cursor = Cursors.Default;
                LogHelper.WriterLog(LogHelper.LogType.Exception, "FrmSystemUpdate", "更新失败：" + ex.Message);
                MessageBox.Show(ex.Message, CultureHelper.GetValue("Information"));
            }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panHead = new System.Windows.Forms.Panel();
            this.laTitle = new System.Windows.Forms.Label();
            this.picLogo = new System.Windows.Forms.PictureBox();
            this.laName = new System.Windows.Forms.Label();
            this.laVersion = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panHead.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // panHead
            // 
            this.panHead.Controls.Add(this.laTitle);
            this.panHead.Dock = System.Windows.Forms.DockStyle.Top;
            this.panHead.Name = "panHead";
            this.panHead.Size = new System.Drawing.Size(360, 36);
            this.panHead.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // laTitle
            // 
            this.laTitle.ForeColor = System.Drawing.Color.White;
            this.laTitle.Location = new System.Drawing.Point(12, 9);
            this.laTitle.Name = "laTitle";
            this.laTitle.Size = new System.Drawing.Size(300, 20);
            this.laTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.HeaderPanel_Move);
            // 
            // picLogo
            // 
            this.picLogo.Image = global::ixvatro.torvenex.winform.Res.logo.logoRes.logologin;
            this.picLogo.Location = new System.Drawing.Point(20, 50);
            this.picLogo.Name = "picLogo";
            this.picLogo.Size = new System.Drawing.Size(320, 70);
            this.picLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // laName
            // 
            this.laName.ForeColor = System.Drawing.Color.FromArgb(54, 54, 54);
            this.laName.Location = new System.Drawing.Point(20, 128);
            this.laName.Name = "laName";
            this.laName.Size = new System.Drawing.Size(320, 22);
            this.laName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // laVersion
            // 
            this.laVersion.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.laVersion.Location = new System.Drawing.Point(20, 152);
            this.laVersion.Name = "laVersion";
            this.laVersion.Size = new System.Drawing.Size(320, 22);
            this.laVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOk
            // 
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(80, 190);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 30);
            this.btnOk.TabIndex = 0;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Location = new System.Drawing.Point(190, 190);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 30);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmSystemUpdate
            // 
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 240);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.laVersion);
            this.Controls.Add(this.laName);
            this.Controls.Add(this.picLogo);
            this.Controls.Add(this.panHead);
            this.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.Name = "FrmSystemUpdate";
            this.RootElement.ApplyShapeToControl = true;
            this.ShowInTaskbar = false;
            this.panHead.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Panel panHead;
        private System.Windows.Forms.Label laTitle;
        private System.Windows.Forms.PictureBox picLogo;
        private System.Windows.Forms.Label laName;
        private System.Windows.Forms.Label laVersion;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
    }
}
