/*
 * A RadButton styled with a transparent fill, a grey border drawn through a custom shape, 12-pixel
 * text and a hand cursor. Mouse movement over an enabled button switches the fill to light grey,
 * and leaving the button restores transparency. SetFillColor writes all four gradient colors so
 * the fill is always flat.
 */
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.UI;
using Telerik.WinControls;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 操作按钮（RadButton）：透明填充、灰色边框、图片在文字前，悬停时浅灰填充
    /// </summary>
    public class PelrafenOpreationRadButton : RadButton
    {
        /// <summary>
        /// Assigned to the border element as its drawing shape.
        /// </summary>
        private CustomShape customShape;
        private readonly Color blackColor = Color.FromArgb(102, 102, 102);
        private readonly Color glayColor = Color.FromArgb(200, 203, 214);
        private readonly Color whiteColor = Color.Transparent;
        private readonly Color hoverColor = Color.FromArgb(238, 238, 238);

        /// <summary>
        /// With isHasImage the image sits before left-aligned text; without it the text is
        /// centered.
        /// </summary>
        public PelrafenOpreationRadButton(bool isHasImage = true) : base()
        {
            customShape = new CustomShape();
            customShape.AsString = "20,20,200,100:20,20,False,0,0,0,0,0:220,20,False,0,0,0,0,0:220,120,False,0,0,0,0,0:20,120,False,0,0,0,0,0:";
            Cursor = Cursors.Hand;
            if (isHasImage)
            {
                TextAlignment = ContentAlignment.MiddleLeft;
                ImageAlignment = ContentAlignment.MiddleLeft;
                TextImageRelation = TextImageRelation.ImageBeforeText;
            }
            else
            {
                TextAlignment = ContentAlignment.MiddleCenter;
            }
            // The size is given in pixels, so the text does not scale with the point-based DPI
            // setting.
            Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            ForeColor = blackColor;
            SetFillColor(whiteColor);
            ButtonElement.BorderElement.InnerColor = whiteColor;
            ButtonElement.BorderElement.ForeColor = glayColor;
            ButtonElement.BorderElement.Shape = customShape;
            // The hover fill is reapplied on every move but only while enabled, so a disabled
            // button stays transparent. MouseLeave resets the fill regardless.
            this.MouseMove += (s, e) => { if (this.Enabled) SetFillColor(hoverColor); };
            this.MouseLeave += (s, e) => SetFillColor(whiteColor);
        }

        private void SetFillColor(Color color)
        {
            ButtonElement.ButtonFillElement.BackColor = color;
            ButtonElement.ButtonFillElement.BackColor2 = color;
            ButtonElement.ButtonFillElement.BackColor3 = color;
            ButtonElement.ButtonFillElement.BackColor4 = color;
        }

        /// <summary>
        /// 去除字符虚框
        /// </summary>
        protected override bool ShowFocusCues => false;
    }
}
