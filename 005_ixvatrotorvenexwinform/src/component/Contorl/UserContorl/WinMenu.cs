/*
 * The caption buttons for a borderless window. Each button is a 16×16 PictureBox centered in a
 * 35-pixel slot, and the control grows one slot per button. A window name of 0 gets minimize,
 * maximize and close; any other name gets only close. A click looks up the hosting form and acts
 * on it through the button's Name, so each Name must match a case in WindowsBtn_Click.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ixvatro.torvenex.winform.component.skin;

namespace ixvatro.torvenex.winform.component.Contorl.UserContorl
{
    /// <summary>
    /// 无边框窗口右上角的窗口按钮。主窗口（0）有最小化、最大化和关闭，其它窗口只有关闭。
    /// 关闭调用所在窗体的 Close，窗体自己决定是关闭还是隐藏
    /// </summary>
    public class WinMenu : UserControl
    {
        /// <summary>
        /// The width of one button slot. Button X positions and the control width are multiples of
        /// it.
        /// </summary>
        private const int btnWidth = 35;
        private readonly int _windowName;

        /// <summary>
        /// Converts the enum to its int value. The value 0 selects the three-button layout.
        /// </summary>
        public WinMenu(WindowName windowName) : this((int)windowName)
        {
        }

        public WinMenu(int windowName)
        {
            _windowName = windowName;
            this.BackColor = Color.Transparent;
            this.Height = 30;
            // Only window 0 gets minimize and maximize, placed before close so that close stays
            // rightmost.
            if (_windowName == 0)
            {
                AddButton("picWindowMinimize", Res.button.topmenu.minimize, Res.button.topmenu.minimize_h);
                AddButton("picWindowMaximization", Res.button.topmenu.maximization, Res.button.topmenu.maximization_h);
            }
            AddButton("picWindowClosed", Res.button.topmenu.closed, Res.button.topmenu.closed_h);
        }

        private void AddButton(string name, Image image, Image hoverImage)
        {
            PictureBox pic = new PictureBox();
            pic.Name = name;
            pic.Size = new Size(16, 16);
            pic.SizeMode = PictureBoxSizeMode.StretchImage;
            pic.Cursor = Cursors.Hand;
            pic.Image = image;
            // The slot index is the number of buttons already added. The icon is centered: X =
            // index × 35 + 9, so the second button sits at 44.
            pic.Location = new Point(this.Controls.Count * btnWidth + (btnWidth - 16) / 2, 7);
            // Moving over the icon shows the hover image, and leaving restores the normal image.
            pic.MouseMove += (s, e) => pic.Image = hoverImage;
            pic.MouseLeave += (s, e) => pic.Image = image;
            pic.Click += new EventHandler(WindowsBtn_Click);
            this.Controls.Add(pic);
            // The width follows the button count: 105 for the main window, 35 for the others.
            this.Width = this.Controls.Count * btnWidth;
        }

        private void WindowsBtn_Click(object sender, EventArgs e)
        {
            // A control that is not on a form yet ignores the click.
            Form form = this.FindForm();
            if (form == null)
            {
                return;
            }
            // The action is chosen by the PictureBox Name given in AddButton. Any other name falls
            // through to Close.
            switch (((PictureBox)sender).Name)
            {
                case "picWindowMinimize":
                    form.WindowState = FormWindowState.Minimized;
                    break;
                case "picWindowMaximization":
                    // Normal switches to Maximized. Maximized, or any other state that is not
                    // Normal, switches back to Normal.
                    form.WindowState = form.WindowState == FormWindowState.Normal ? FormWindowState.Maximized : FormWindowState.Normal;
                    break;
                default:
                    // Close raises the form's closing events, so the form itself can cancel it or
                    // hide instead.
                    form.Close();
                    break;
            }
        }
    }
}
