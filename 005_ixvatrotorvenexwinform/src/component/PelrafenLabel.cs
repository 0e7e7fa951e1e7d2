/*
 * A Label with a 12 px font whose window procedure alters two messages. For the hit-test message
 * it lets the default procedure answer and turns a result of 1 into 2. The double-click message is
 * dropped without reaching the base class. Every other message, including 13, 14, 20 and 78, goes
 * to base.WndProc.
 */
using System;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component
{
    public class PelrafenLabel : System.Windows.Forms.Label
    {
        public PelrafenLabel()
            : base()
        {
            this.Font = new System.Drawing.Font("微软雅黑", 12, System.Drawing.GraphicsUnit.Pixel);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case 132: //窗体的hittest
                    {
                        this.DefWndProc(ref m);
                        if (m.Result.ToInt32() == 1)
                        {
                            m.Result = new System.IntPtr(2);
                        }
                        break;
                    }
                case 163: break;//双击消息
                case 13:
                case 14:
                case 20:
                case 78:
                    {
                        base.WndProc(ref m);
                        break;
                    }
                default:
                    {
                        base.WndProc(ref m);
                        break;
                    }
            }
        }
    }
}
