using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.CustomControl
{
    /// <summary>
    /// 文本框
    /// </summary>
    public class PelrafenTextBox : TextBox
    {
    }
}
