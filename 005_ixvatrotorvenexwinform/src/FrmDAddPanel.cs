using System.Windows.Forms;

namespace ixvatro.torvenex.winform
{
    /// <summary>
    /// 聊天窗口里可动态添加的面板（左边菜单、文件传输列表的每一行），双缓冲避免进度刷新时闪烁
    /// </summary>
    public class FrmDAddPanel : Panel
    {
        public FrmDAddPanel()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
