using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.component;
using ixvatro.torvenex.winform.component;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 传输任务同名冲突时输入新文件名（不含扩展名）。结果放在静态 ReName 中，取消时为空
    /// </summary>
    public class FrmReFileName : FrmNameInput
    {
        /// <summary>
        /// 新文件名；取消或未修改时为空字符串
        /// </summary>
        public static string ReName { get; private set; }

        private string _oldName;

        public FrmReFileName(string fileName)
            : base("Rename")
        {
            ReName = string.Empty;
            _oldName = fileName;
            txtName.Text = fileName;
            txtName.SelectAll();
        }

        protected override void btnOk_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                txtName.Focus();
                return;
            }
            // Windows 文件名不允许的字符
            if (name.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }) >= 0)
            {
                laErr.Text = CultureHelper.GetValue("ErrorRequestData");
                laErr.Visible = true;
                return;
            }
            ReName = name == _oldName ? string.Empty : name;
            this.DialogResult = DialogResult.OK;
            Close();
        }

        protected override void btnCancel_Click(object sender, EventArgs e)
        {
            ReName = string.Empty;
            Close();
        }
    }
}
