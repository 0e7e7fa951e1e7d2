// Telerik UI for WinForms stand-in: RadProgressBar, its RadProgressBarElement (a track filled to Value1 of 0..100,
// optional slanted separators every StepWidth pixels, and the text centred over it) and RadLabelElement.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadProgressBarElement : LightVisualElement
    {
        public static readonly RadProperty Value1Property = RadProperty.Register("Value1", typeof(int), typeof(RadProgressBarElement), 0);
        public static readonly RadProperty SeparatorColor1Property = RadProperty.Register("SeparatorColor1", typeof(Color), typeof(RadProgressBarElement), Color.White);
        public static readonly RadProperty SeparatorWidthProperty = RadProperty.Register("SeparatorWidth", typeof(int), typeof(RadProgressBarElement), 0);
        public static readonly RadProperty StepWidthProperty = RadProperty.Register("StepWidth", typeof(int), typeof(RadProgressBarElement), 14);
        public static readonly RadProperty SweepAngleProperty = RadProperty.Register("SweepAngle", typeof(int), typeof(RadProgressBarElement), 90);
        public static readonly RadProperty ShowProgressIndicatorsProperty = RadProperty.Register("ShowProgressIndicators", typeof(bool), typeof(RadProgressBarElement), false);

        /// <summary>Colours of the built-in Office2013Light look.</summary>
        internal static readonly Color TrackColor = Color.FromArgb(230, 230, 230), IndicatorColor = Color.FromArgb(0, 114, 198);

        /// <summary>
        /// Value1 is clamped here to a fixed 0..100, and the fill width is Value1 percent of the
        /// bar. In Telerik the bar measures Value1 against its own Minimum and Maximum properties.
        /// </summary>
        public int Value1 { get { return Get<int>(Value1Property); } set { SetValue(Value1Property, Math.Max(0, Math.Min(100, value))); } }
        public Color SeparatorColor1 { get { return Get<Color>(SeparatorColor1Property); } set { SetValue(SeparatorColor1Property, value); } }
        public int SeparatorWidth { get { return Get<int>(SeparatorWidthProperty); } set { SetValue(SeparatorWidthProperty, value); } }
        public int StepWidth { get { return Get<int>(StepWidthProperty); } set { SetValue(StepWidthProperty, value); } }
        public int SweepAngle { get { return Get<int>(SweepAngleProperty); } set { SetValue(SweepAngleProperty, value); } }
        /// <summary>Draws the progress indicator's edge in SeparatorColor1.</summary>
        public bool ShowProgressIndicators { get { return Get<bool>(ShowProgressIndicatorsProperty); } set { SetValue(ShowProgressIndicatorsProperty, value); } }

        protected override object GetDefaultValue(RadProperty property)
        {
            if (property == TextAlignmentProperty) return ContentAlignment.MiddleCenter;
            return base.GetDefaultValue(property);
        }

        /// <summary>The bar takes the size it is given (Size, or the slot where a side of Size is 0).</summary>
        public override Size GetPreferredSize(Graphics g) { return Size; }

        protected override void PaintSelf(Graphics g, Rectangle bounds)
        {
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode;
            using (SolidBrush track = new SolidBrush(BackColor.IsEmpty ? TrackColor : BackColor)) g.FillRectangle(track, bounds);
            Rectangle done = new Rectangle(bounds.X, bounds.Y, bounds.Width * Value1 / 100, bounds.Height);
            if (done.Width > 0)
            {
                using (SolidBrush fill = new SolidBrush(IndicatorColor)) g.FillRectangle(fill, done);
                if (SeparatorWidth > 0 && StepWidth > 0)
                {
                    double slant = Math.Tan((SweepAngle - 90) * Math.PI / 180) * done.Height;
                    using (Pen sep = new Pen(SeparatorColor1, SeparatorWidth))
                    {
                        GraphicsState st = g.Save();
                        g.SetClip(done, CombineMode.Intersect);
                        for (int x = done.X; x < done.Right + Math.Abs(slant); x += StepWidth + SeparatorWidth)
                            g.DrawLine(sep, x, done.Bottom, (float)(x + slant), done.Y);
                        g.Restore(st);
                    }
                }
                if (ShowProgressIndicators && SeparatorWidth == 0)
                    using (Pen edge = new Pen(SeparatorColor1)) g.DrawLine(edge, done.Right - 1, done.Y, done.Right - 1, done.Bottom - 1);
            }
            if (DrawBorder && BorderWidth > 0) PaintBorder(g, bounds);
            g.SmoothingMode = old;
            if (Text.Length > 0 && bounds.Height >= EffectiveFont.Height)
                TextRenderer.DrawText(g, Text, EffectiveFont, bounds, EffectiveForeColor, Flags(TextAlignment) | TextFormatFlags.SingleLine);
        }
    }

    public class RadProgressBar : RadControl
    {
        private readonly RadProgressBarElement element = new RadProgressBarElement { StretchHorizontally = true, StretchVertically = true };

        public RadProgressBar() { RootElement.Children.Add(element); }

        /// <summary>
        /// Only Value1 is shown in this stub. Telerik's bar also has a secondary Value2 that it
        /// paints behind Value1.
        /// </summary>
        public int Value1 { get { return element.Value1; } set { element.Value1 = value; } }
        public Color SeparatorColor1 { get { return element.SeparatorColor1; } set { element.SeparatorColor1 = value; } }
        public int SeparatorWidth { get { return element.SeparatorWidth; } set { element.SeparatorWidth = value; } }
        public int StepWidth { get { return element.StepWidth; } set { element.StepWidth = value; } }
        public int SweepAngle { get { return element.SweepAngle; } set { element.SweepAngle = value; } }
        public bool ShowProgressIndicators { get { return element.ShowProgressIndicators; } set { element.ShowProgressIndicators = value; } }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            element.Text = Text;
        }
    }

    /// <summary>How an auto-sized element takes its size: WrapAroundChildren sizes it to its content.</summary>
    public enum RadAutoSizeMode { Auto, WrapAroundChildren }

    /// <summary>A text (and image) element; with AutoSize it takes the size of its content.</summary>
    public class RadLabelElement : LightVisualElement
    {
        public static readonly RadProperty AutoSizeModeProperty = RadProperty.Register("AutoSizeMode", typeof(RadAutoSizeMode), typeof(RadLabelElement), RadAutoSizeMode.WrapAroundChildren);

        public RadAutoSizeMode AutoSizeMode { get { return Get<RadAutoSizeMode>(AutoSizeModeProperty); } set { SetValue(AutoSizeModeProperty, value); } }
    }
}
