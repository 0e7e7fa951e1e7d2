/*
 * A Telerik RadButton styled for page navigation: transparent fill, a gray border drawn along a
 * custom shape, dark gray 12-pixel text and no focus rectangle. Setting CurrentSeleted switches
 * between that look and a fill of MyCache.SystemButtonDownColor with white text; neither state
 * changes the border.
 */
using ixvatro.torvenex.domain;
using System.Drawing;
using Telerik.WinControls.UI;
using Telerik.WinControls;

namespace ixvatro.torvenex.winform.component
{
    public class PelrafenPageRadButton : RadButton
    {
        private CustomShape customShape;
        private readonly Color blackColor = Color.FromArgb(102, 102, 102); 
        private readonly Color glayColor = Color.FromArgb(200, 203, 214);
        private readonly Color whiteColor = Color.Transparent;   
        public PelrafenPageRadButton(bool isHasImage = true):base()
        {
            customShape = new CustomShape();
            // The four corner points in the shape string form a rectangle; the shape is applied to
            // the border element at the end of the constructor.
            customShape.AsString = "20,20,200,100:20,20,False,0,0,0,0,0:220,20,False,0,0,0,0,0:220,120,False,0,0,0,0,0:20,120,False,0,0,0,0,0:";
            Cursor = System.Windows.Forms.Cursors.Hand;
            ShowItemToolTips = true;
            // With an image, the image is centred; without one, the text is. Only one of the two
            // alignments is set.
            if (isHasImage)
            {
                ImageAlignment = ContentAlignment.MiddleCenter;
            }
            else
            {
                this.TextAlignment = ContentAlignment.MiddleCenter;
            }

            // GraphicsUnit.Pixel makes the size 12 pixels rather than 12 points.
            Font = new Font(MyCache.fs, 12, GraphicsUnit.Pixel);

            // All four fill colours are set because the fill element can blend them as a gradient;
            // equal colours keep the fill uniform.
            ButtonElement.ButtonFillElement.BackColor = whiteColor;
            ButtonElement.ButtonFillElement.BackColor2 = whiteColor;
            ButtonElement.ButtonFillElement.BackColor3 = whiteColor;
            ButtonElement.ButtonFillElement.BackColor4 = whiteColor;
            ButtonElement.BorderElement.InnerColor = whiteColor;
            ButtonElement.BorderElement.ForeColor = glayColor;
            ForeColor = blackColor;
            ButtonElement.BorderElement.Shape = customShape;
        }

        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// 设置按钮的选中状态
        /// </summary>
        public bool CurrentSeleted
        {
            // Write-only: the selection state is neither stored nor readable, so callers must
            // track which page button is selected.
            set
            {
                // Setting false restores the transparent fill and the text colour.
                if (value)
                {
                    ButtonElement.ButtonFillElement.BackColor = MyCache.SystemButtonDownColor;
                    ButtonElement.ButtonFillElement.BackColor2 = MyCache.SystemButtonDownColor;
                    ButtonElement.ButtonFillElement.BackColor3 = MyCache.SystemButtonDownColor;
                    ButtonElement.ButtonFillElement.BackColor4 = MyCache.SystemButtonDownColor;
                    ForeColor = Color.FromArgb(255, 255, 255);
                }
                else
                {
                    ButtonElement.ButtonFillElement.BackColor = whiteColor;
                    ButtonElement.ButtonFillElement.BackColor2 = whiteColor;
                    ButtonElement.ButtonFillElement.BackColor3 = whiteColor;
                    ButtonElement.ButtonFillElement.BackColor4 = whiteColor;
                    ForeColor = blackColor;
                }
            }
        }
    }
}
