using System;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.CustomControl
{
    /// <summary>
    /// 文本框
    /// </summary>
    public class PelrafenTextBox : TextBox
    {
        /// <summary>
        /// Mono 换 BorderStyle 时重建窗口，新窗口落在同级控件之上（如 FrmSettingP 的手机号框盖住 textPhone）：按它在父控件中的次序放回
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            BeginInvoke((Action)UpdateZOrder);
        }
    }
}
