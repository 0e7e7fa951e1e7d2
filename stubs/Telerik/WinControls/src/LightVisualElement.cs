// Telerik UI for WinForms stand-in: LightVisualElement, the element that paints fill, border, image and text.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class LightVisualElement : RadItem
    {
        public static readonly RadProperty DrawFillProperty = Reg("DrawFill", typeof(bool), false);
        public static readonly RadProperty DrawBorderProperty = Reg("DrawBorder", typeof(bool), false);
        public static readonly RadProperty DrawTextProperty = Reg("DrawText", typeof(bool), true);
        public static readonly RadProperty BorderColorProperty = Reg("BorderColor", typeof(Color), Color.FromArgb(209, 209, 209));
        public static readonly RadProperty BorderWidthProperty = Reg("BorderWidth", typeof(float), 1f);
        public static readonly RadProperty BorderBoxStyleProperty = Reg("BorderBoxStyle", typeof(BorderBoxStyle), BorderBoxStyle.SingleBorder);
        public static readonly RadProperty BorderDrawModeProperty = Reg("BorderDrawMode", typeof(BorderDrawModes), default(BorderDrawModes));
        public static readonly RadProperty ImageProperty = Reg("Image", typeof(Image), null);
        public static readonly RadProperty ImageAlignmentProperty = Reg("ImageAlignment", typeof(ContentAlignment), ContentAlignment.MiddleLeft);
        public static readonly RadProperty ImageLayoutProperty = Reg("ImageLayout", typeof(ImageLayout), ImageLayout.None);
        public static readonly RadProperty TextAlignmentProperty = Reg("TextAlignment", typeof(ContentAlignment), ContentAlignment.MiddleLeft);
        public static readonly RadProperty TextImageRelationProperty = Reg("TextImageRelation", typeof(TextImageRelation), TextImageRelation.Overlay);
        public static readonly RadProperty TextWrapProperty = Reg("TextWrap", typeof(bool), false);
        public static readonly RadProperty ToolTipTextProperty = Reg("ToolTipText", typeof(string), null);
        public static readonly RadProperty AutoToolTipProperty = Reg("AutoToolTip", typeof(bool), false);

        private static RadProperty Reg(string name, Type t, object def) { return RadProperty.Register(name, t, typeof(LightVisualElement), def); }

        public bool DrawFill { get { return Get<bool>(DrawFillProperty); } set { SetValue(DrawFillProperty, value); } }
        public bool DrawBorder { get { return Get<bool>(DrawBorderProperty); } set { SetValue(DrawBorderProperty, value); } }
        public bool DrawText { get { return Get<bool>(DrawTextProperty); } set { SetValue(DrawTextProperty, value); } }
        public Color BorderColor { get { return Get<Color>(BorderColorProperty); } set { SetValue(BorderColorProperty, value); } }
        public float BorderWidth { get { return Get<float>(BorderWidthProperty); } set { SetValue(BorderWidthProperty, value); } }
        public BorderBoxStyle BorderBoxStyle { get { return Get<BorderBoxStyle>(BorderBoxStyleProperty); } set { SetValue(BorderBoxStyleProperty, value); } }
        public BorderDrawModes BorderDrawMode { get { return Get<BorderDrawModes>(BorderDrawModeProperty); } set { SetValue(BorderDrawModeProperty, value); } }
        public Image Image { get { return Get<Image>(ImageProperty); } set { SetValue(ImageProperty, value); } }
        public ContentAlignment ImageAlignment { get { return Get<ContentAlignment>(ImageAlignmentProperty); } set { SetValue(ImageAlignmentProperty, value); } }
        public ImageLayout ImageLayout { get { return Get<ImageLayout>(ImageLayoutProperty); } set { SetValue(ImageLayoutProperty, value); } }
        public ContentAlignment TextAlignment { get { return Get<ContentAlignment>(TextAlignmentProperty); } set { SetValue(TextAlignmentProperty, value); } }
        public TextImageRelation TextImageRelation { get { return Get<TextImageRelation>(TextImageRelationProperty); } set { SetValue(TextImageRelationProperty, value); } }
        public bool TextWrap { get { return Get<bool>(TextWrapProperty); } set { SetValue(TextWrapProperty, value); } }
        public string ToolTipText { get { return Get<string>(ToolTipTextProperty); } set { SetValue(ToolTipTextProperty, value); } }
        /// <summary>Show the text as tooltip when it does not fit (the host reads it with GetToolTipText).</summary>
        public bool AutoToolTip { get { return Get<bool>(AutoToolTipProperty); } set { SetValue(AutoToolTipProperty, value); } }

        /// <summary>ToolTipText if set, else with AutoToolTip the text when it is cut off in the last paint.</summary>
        public string GetToolTipText()
        {
            if (!string.IsNullOrEmpty(ToolTipText)) return ToolTipText;
            return AutoToolTip && textClipped ? Text : null;
        }

        private bool textClipped;

        public override Size GetPreferredSize(Graphics g)
        {
            Size text = DrawText && Text.Length > 0 ? TextRenderer.MeasureText(g, Text, EffectiveFont) : Size.Empty;
            Size img = Image != null ? Image.Size : Size.Empty;
            Padding p = Padding;
            bool side = TextImageRelation == TextImageRelation.ImageBeforeText || TextImageRelation == TextImageRelation.TextBeforeImage;
            bool stack = TextImageRelation == TextImageRelation.ImageAboveText || TextImageRelation == TextImageRelation.TextAboveImage;
            int w = side ? text.Width + img.Width : Math.Max(text.Width, img.Width);
            int h = stack ? text.Height + img.Height : Math.Max(text.Height, img.Height);
            return new Size(w + p.Horizontal, h + p.Vertical);
        }

        protected override void PaintSelf(Graphics g, Rectangle bounds)
        {
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode;
            if (DrawFill) PaintFill(g, bounds);
            PaintContent(g, bounds);
            if (DrawBorder) PaintBorder(g, bounds);
            g.SmoothingMode = old;
        }

        /// <summary>
        /// Fills only with a solid BackColor. Telerik's LightVisualElement also draws gradients
        /// through BackColor2 to BackColor4 after GradientStyle, which this stub has no properties
        /// for.
        /// </summary>
        protected virtual void PaintFill(Graphics g, Rectangle bounds)
        {
            if (BackColor.IsEmpty || BackColor.A == 0) return;
            using (SolidBrush b = new SolidBrush(BackColor)) g.FillRectangle(b, bounds);
        }

        /// <summary>
        /// Every style except TopBottom draws one rectangle in BorderColor and BorderWidth, and
        /// BorderDrawMode is never read. In Telerik, FourBorders takes its own colour and width for
        /// each side.
        /// </summary>
        protected virtual void PaintBorder(Graphics g, Rectangle r)
        {
            if (BorderWidth <= 0) return;
            using (Pen pen = new Pen(BorderColor, BorderWidth))
            {
                int right = r.Right - 1, bottom = r.Bottom - 1;
                g.DrawLine(pen, r.Left, r.Top, right, r.Top);
                g.DrawLine(pen, r.Left, bottom, right, bottom);
                if (BorderBoxStyle != BorderBoxStyle.TopBottom)
                {
                    g.DrawLine(pen, r.Left, r.Top, r.Left, bottom);
                    g.DrawLine(pen, right, r.Top, right, bottom);
                }
            }
        }

        /// <summary>Draws Image and Text inside the padded bounds after TextImageRelation and the two alignments.</summary>
        protected virtual void PaintContent(Graphics g, Rectangle bounds)
        {
            Padding p = Padding;
            Rectangle area = new Rectangle(bounds.X + p.Left, bounds.Y + p.Top, bounds.Width - p.Horizontal, bounds.Height - p.Vertical);
            Image image = Image;
            string text = DrawText ? Text : "";
            Rectangle textArea = area;
            if (image != null)
            {
                Size isz = image.Size;
                if (ImageLayout == ImageLayout.Stretch || ImageLayout == ImageLayout.Zoom)
                {
                    float k = Math.Min((float)area.Width / Math.Max(1, isz.Width), (float)area.Height / Math.Max(1, isz.Height));
                    isz = ImageLayout == ImageLayout.Stretch ? area.Size : new Size((int)(isz.Width * k), (int)(isz.Height * k));
                }
                Rectangle imgRect;
                switch (TextImageRelation)
                {
                    case TextImageRelation.ImageBeforeText:
                        imgRect = Align(new Rectangle(area.X, area.Y, isz.Width, area.Height), isz, ContentAlignment.MiddleLeft);
                        if (text.Length > 0) { textArea = Rectangle.FromLTRB(imgRect.Right + 2, area.Top, area.Right, area.Bottom); break; }
                        imgRect = Align(area, isz, ImageAlignment);
                        break;
                    case TextImageRelation.TextBeforeImage:
                        imgRect = Align(area, isz, ContentAlignment.MiddleRight);
                        if (text.Length > 0) textArea = Rectangle.FromLTRB(area.Left, area.Top, imgRect.Left - 2, area.Bottom);
                        break;
                    case TextImageRelation.ImageAboveText:
                        imgRect = Align(area, isz, ContentAlignment.TopCenter);
                        if (text.Length > 0) textArea = Rectangle.FromLTRB(area.Left, imgRect.Bottom, area.Right, area.Bottom);
                        break;
                    case TextImageRelation.TextAboveImage:
                        imgRect = Align(area, isz, ContentAlignment.BottomCenter);
                        if (text.Length > 0) textArea = Rectangle.FromLTRB(area.Left, area.Top, area.Right, imgRect.Top);
                        break;
                    default:
                        imgRect = Align(area, isz, ImageAlignment);
                        break;
                }
                g.DrawImage(image, imgRect);
            }
            textClipped = false;
            if (text.Length > 0 && textArea.Width > 0 && textArea.Height > 0)
            {
                Font font = EffectiveFont;
                TextFormatFlags flags = Flags(TextAlignment) | TextFormatFlags.NoPrefix | (TextWrap ? TextFormatFlags.WordBreak : TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                textClipped = TextRenderer.MeasureText(g, text, font).Width > textArea.Width;
                TextRenderer.DrawText(g, text, font, textArea, EffectiveForeColor, flags);
            }
        }

        internal static TextFormatFlags Flags(ContentAlignment a)
        {
            TextFormatFlags f = TextFormatFlags.Left;
            if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) f = TextFormatFlags.HorizontalCenter;
            else if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) f = TextFormatFlags.Right;
            if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) f |= TextFormatFlags.VerticalCenter;
            else if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) f |= TextFormatFlags.Bottom;
            return f;
        }
    }
}
