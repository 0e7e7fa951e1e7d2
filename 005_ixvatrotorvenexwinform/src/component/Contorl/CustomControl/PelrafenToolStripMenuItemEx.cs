using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component.Contorl.CustomControl
{
    /// <summary>
    /// 右键菜单项：IsEnable 是与 Enabled 分开的逻辑开关，点击处理先判断它，
    /// 图片和颜色由调用方按状态设置
    /// </summary>
    public class PelrafenToolStripMenuItemEx : ToolStripMenuItem
    {
        /// <summary>
        /// 菜单项是否可用
        /// </summary>
        public bool IsEnable { get; set; } = true;
    }
}
