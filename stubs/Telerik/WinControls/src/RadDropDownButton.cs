// Telerik UI for WinForms stand-in: RadDropDownButton, a button that opens its Items as a WinForms ContextMenuStrip.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadDropDownButton : RadControl
    {
        private ContextMenuStrip menu;

        public RadItemOwnerCollection Items { get; } = new RadItemOwnerCollection();

        /// <summary>Opens the drop-down under the button, built from the current Items; a click raises the item's Click.</summary>
        public void ShowDropDown()
        {
            if (menu == null) menu = new ContextMenuStrip();
            menu.Items.Clear();
            foreach (RadItem item in Items)
            {
                RadItem source = item;
                ToolStripMenuItem mi = new ToolStripMenuItem(item.Text);
                mi.Name = item.Name;
                mi.Tag = item.Tag;
                if (item.Font != null) mi.Font = item.Font;
                if (!item.ForeColor.IsEmpty) mi.ForeColor = item.ForeColor;
                LightVisualElement l = item as LightVisualElement;
                if (l != null) mi.Image = l.Image;
                mi.Visible = item.Visibility == ElementVisibility.Visible;
                mi.Click += (s, e) => source.PerformClick();
                menu.Items.Add(mi);
            }
            menu.Show(this, new Point(0, Height));
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            ShowDropDown();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Rectangle r = ClientRectangle;
            TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(r.X + 4, r.Y, r.Width - 20, r.Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            int x = r.Right - 12, y = r.Y + r.Height / 2 - 2;
            using (SolidBrush b = new SolidBrush(ForeColor))
                e.Graphics.FillPolygon(b, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && menu != null) menu.Dispose();
            base.Dispose(disposing);
        }
    }
}
