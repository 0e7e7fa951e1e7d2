/*
 * A flat Telerik button for header toolbars, with transparent fill, a gray border in a custom
 * shape, a hand cursor and the image left of the text. Hovering fills it light gray while it is
 * enabled, leaving clears the fill, and IsEnable switches the text color together with Enabled.
 * The string constructor chains through the bool constructor to the parameterless one and sizes
 * the button to its text.
 */
using Telerik.WinControls;
using Telerik.WinControls.UI;
using System.Windows.Forms;
using System.Drawing;
using System;
using ixvatro.component;

namespace ixvatro.torvenex.winform.component
{
    public class PelrafenHeaderOperationButton : RadButton
    {
        public static int space = 6;
        Color blackColor = Color.FromArgb(102, 102, 102);
        Color glayColor = Color.FromArgb(200, 203, 214);
        Color whiteColor = Color.Transparent;
        private CustomShape customShape;
        /// <summary>
        /// This extra width is added to the measured text: 35 px when CultureHelper.lang is
        /// langenus, 43 px otherwise. It is evaluated once, when the class is first used.
        /// </summary>
        public static int addWidth = CultureHelper.lang == CultureHelper.langenus ? 35 : 43;
        public static int btnHeight = 30;
        public PelrafenHeaderOperationButton()
            : base()
        {
            // _isEnable starts false, so this assignment passes the change check and sets the dark
            // text color and Enabled.
            IsEnable = true;
            customShape = new CustomShape();
            customShape.AsString = "20,20,200,100:20,20,False,0,0,0,0,0:220,20,False,0,0,0,0,0:220,120,False,0,0,0,0,0:20,120,False,0,0,0,0,0:";
            Cursor = Cursors.Hand;
            TextAlignment = ContentAlignment.MiddleLeft;//对齐
            ImageAlignment = ContentAlignment.MiddleLeft;//对齐
            TextImageRelation = TextImageRelation.ImageBeforeText;
            this.ShowItemToolTips = true;
            this.Font = new Font("微软雅黑", 12, GraphicsUnit.Pixel);
            ButtonElement.ButtonFillElement.BackColor = whiteColor;
            ButtonElement.ButtonFillElement.BackColor2 = whiteColor;
            ButtonElement.ButtonFillElement.BackColor3 = whiteColor;
            ButtonElement.ButtonFillElement.BackColor4 = whiteColor;
            ButtonElement.BorderElement.InnerColor = whiteColor;
            ButtonElement.BorderElement.ForeColor = glayColor;
            ButtonElement.BorderElement.Shape = customShape;
            this.MouseMove += new MouseEventHandler(radButton_MouseHover);
            this.MouseLeave += new EventHandler(radButton_MouseLeave);
        }
        /// <summary>
        /// A plain new PelrafenHeaderOperationButton() binds to the parameterless constructor, not
        /// this one, so no padding is applied. Padding comes only through this overload or the
        /// string one.
        /// </summary>
        public PelrafenHeaderOperationButton(bool isHasImage = true)
            : this()
        {
            if (isHasImage)
            {
                if (CultureHelper.lang == CultureHelper.langenus)
                {
                    this.Padding = new System.Windows.Forms.Padding(8, 0, 0, 0);//不需要描述时候
                }
                else
                {
                    this.Padding = new System.Windows.Forms.Padding(12, 0, 0, 0);
                }
            }
            else
            {
                this.TextAlignment = ContentAlignment.MiddleCenter;//对齐
            }
        }
        public PelrafenHeaderOperationButton(string text)
            : this(true)
        {
            this.Text = text;
            // The width is the text measured in MyCache.font12 plus addWidth, and the height is
            // fixed at 30. Text measuring 48.4 px gives 48 + 35 = 83 px when lang is langenus.
            SizeF sf = this.CreateGraphics().MeasureString(text, MyCache.font12);
            this.Size = new Size(Convert.ToInt32(sf.Width) + addWidth, btnHeight);
        }
        /// <summary>
        /// 去除字符虚框，这个只在.net2.0以上可用
        /// </summary>
        protected override bool ShowFocusCues
        {
            get
            {
                return false;
            }
        }
        private bool _isEnable;
        public bool IsEnable
        {
            set
            {
                // Only a real change is applied. Setting Enabled directly bypasses this and leaves
                // the text color as it was. The property has no getter.
                if (_isEnable != value)
                {
                    if (value)
                    {
                        this.ForeColor = blackColor;
                    }
                    else
                    {
                        this.ForeColor = glayColor;
                    }
                    this._isEnable = value;
                    this.Enabled = _isEnable;
                }
            }
        }
        private void radButton_MouseHover(object sender, EventArgs e)
        {
            if (_isEnable)
            {
                RadButton radButton = sender as RadButton;
                // A button named btnSmash never gets the hover fill. The handler is attached to
                // MouseMove, so the colors are reapplied on every move.
                if (radButton.Name == "btnSmash")
                {
                    return;
                }
                radButton.ButtonElement.ButtonFillElement.BackColor2 = Color.FromArgb(238, 238, 238);
                radButton.ButtonElement.ButtonFillElement.BackColor3 = Color.FromArgb(238, 238, 238);
                radButton.ButtonElement.ButtonFillElement.BackColor4 = Color.FromArgb(238, 238, 238);
                radButton.ButtonElement.ButtonFillElement.BackColor = Color.FromArgb(238, 238, 238);
            }
        }
        private void radButton_MouseLeave(object sender, EventArgs e)
        {
            // The fill is cleared whether or not the button is enabled.
            RadButton radButton = sender as RadButton;
            radButton.ButtonElement.ButtonFillElement.BackColor2 = Color.Transparent;
            radButton.ButtonElement.ButtonFillElement.BackColor3 = Color.Transparent;
            radButton.ButtonElement.ButtonFillElement.BackColor4 = Color.Transparent;
            radButton.ButtonElement.ButtonFillElement.BackColor = Color.Transparent;
        }
    }
}
