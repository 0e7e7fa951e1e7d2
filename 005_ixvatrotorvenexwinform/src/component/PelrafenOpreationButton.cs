/*
 * A flat, borderless hand-cursor button whose hover and pressed colors depend on AllowHover. When
 * hover is allowed it uses the shared MyCache.SystemMenuHoverColor; otherwise it uses its own
 * BackColor, so hovering shows no change. SetHoverColor runs on construction, on an AllowHover
 * change and on every BackColor change, so the no-hover colors track the current background.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ixvatro.torvenex.winform.component
{
    /// <summary>
    /// 操作按钮：平面样式，AllowHover 为 true 时鼠标悬停显示浅色背景
    /// </summary>
    public class PelrafenOpreationButton : Button, IButtonControl
    {
        private bool _allowHover = true;

        public PelrafenOpreationButton()
        {
            this.Cursor = Cursors.Hand;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            // Visual-style drawing is turned off so the FlatAppearance colors take effect.
            this.UseVisualStyleBackColor = false;
            // Needed because the no-hover case copies BackColor, which would go stale after a
            // later background change.
            this.BackColorChanged += new EventHandler(PelrafenOpreationButton_BackColorChanged);
            SetHoverColor();
        }

        /// <summary>
        /// 是否显示悬停效果
        /// </summary>
        public bool AllowHover
        {
            get { return _allowHover; }
            set
            {
                _allowHover = value;
                SetHoverColor();
            }
        }

        private void PelrafenOpreationButton_BackColorChanged(object sender, EventArgs e)
        {
            SetHoverColor();
        }

        /// <summary>
        /// 不允许悬停时，悬停和按下的颜色与背景色相同
        /// </summary>
        private void SetHoverColor()
        {
            if (_allowHover)
            {
                this.FlatAppearance.MouseOverBackColor = MyCache.SystemMenuHoverColor;
                this.FlatAppearance.MouseDownBackColor = MyCache.SystemMenuHoverColor;
            }
            else
            {
                this.FlatAppearance.MouseOverBackColor = this.BackColor;
                this.FlatAppearance.MouseDownBackColor = this.BackColor;
            }
        }

        /// <summary>
        /// 去除字符虚框
        /// </summary>
        protected override bool ShowFocusCues => false;
    }
}
