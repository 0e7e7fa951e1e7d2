// Telerik UI for WinForms stand-in: RadWaitingBar, its element tree (RadWaitingBarElement > WaitingBarContentElement >
// WaitingBarSeparatorElement) and the waiting indicators. A WinForms Timer advances the animation while waiting.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;

namespace Telerik.WinControls.UI
{
    public class RadWaitingBar : RadControl
    {
        private readonly RadWaitingBarElement element = new RadWaitingBarElement { StretchHorizontally = true, StretchVertically = true };
        private readonly Timer timer = new Timer();

        public RadWaitingBar()
        {
            RootElement.Children.Add(element);
            timer.Tick += (s, e) => element.Offset += element.WaitingStep;
            element.SpeedChanged += () => timer.Interval = Math.Max(10, 110 - element.WaitingSpeed);
            timer.Interval = Math.Max(10, 110 - element.WaitingSpeed);
        }

        public WaitingBarIndicatorCollection WaitingIndicators { get { return element.ContentElement.Indicators; } }

        /// <summary>0..100: the higher, the faster the animation.</summary>
        public int WaitingSpeed { get { return element.WaitingSpeed; } set { element.WaitingSpeed = value; } }

        /// <summary>How far the animation moves per step.</summary>
        public int WaitingStep { get { return element.WaitingStep; } set { element.WaitingStep = value; } }

        public WaitingBarStyles WaitingStyle { get { return element.ContentElement.WaitingStyle; } set { element.ContentElement.WaitingStyle = value; } }

        public void StartWaiting() { timer.Start(); }

        public void StopWaiting()
        {
            timer.Stop();
            element.Offset = 0;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) timer.Dispose();
            base.Dispose(disposing);
        }
    }

    public class RadWaitingBarElement : LightVisualElement
    {
        private int speed = 70, offset;

        internal event Action SpeedChanged;

        public RadWaitingBarElement()
        {
            ContentElement = new WaitingBarContentElement { StretchHorizontally = true, StretchVertically = true };
            Children.Add(ContentElement);
        }

        internal WaitingBarContentElement ContentElement { get; }

        public int WaitingSpeed
        {
            get { return speed; }
            set { speed = Math.Max(0, Math.Min(100, value)); SpeedChanged?.Invoke(); }
        }

        public int WaitingStep { get; set; } = 1;

        /// <summary>Animation position, advanced by WaitingStep on each timer tick.</summary>
        internal int Offset
        {
            get { return offset; }
            set { offset = value; ContentElement.Offset = value; }
        }
    }

    /// <summary>Paints the waiting animation of WaitingStyle: running dots, or the ring of the first indicator (a default one of the style if none was added).</summary>
    public class WaitingBarContentElement : LightVisualElement
    {
        private WaitingBarStyles style = WaitingBarStyles.Indeterminate;
        private int offset;

        public WaitingBarContentElement()
        {
            Indicators = new WaitingBarIndicatorCollection();
            Children.Add(new WaitingBarSeparatorElement { StretchHorizontally = true, StretchVertically = true });
        }

        internal WaitingBarIndicatorCollection Indicators { get; }

        public WaitingBarStyles WaitingStyle
        {
            get { return style; }
            set { style = value; OnPropertyChanged(null); }
        }

        internal int Offset
        {
            get { return offset; }
            set { offset = value; OnPropertyChanged(null); }
        }

        protected override void PaintSelf(Graphics g, Rectangle bounds)
        {
            BaseWaitingBarIndicatorElement indicator = Indicators.Count > 0 ? Indicators[0]
                : style == WaitingBarStyles.LineRing ? new LineRingWaitingBarIndicatorElement()
                : style == WaitingBarStyles.SegmentedRing ? new LineRingWaitingBarIndicatorElement { LineThickness = 4, ElementCount = 12, NumberOfColors = 12 }
                : (BaseWaitingBarIndicatorElement)new DotsSpinnerWaitingBarIndicatorElement();
            SmoothingMode old = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            // Indeterminate paints the same five running dots as Dots in this stub. In Telerik,
            // Indeterminate slides a striped indicator block across the bar.
            if (style == WaitingBarStyles.Dots || style == WaitingBarStyles.Indeterminate) PaintDots(g, bounds, indicator);
            else indicator.PaintRing(g, bounds, offset);
            g.SmoothingMode = old;
        }

        /// <summary>Five dots running from left to right across the bar, wrapping round at its end.</summary>
        private void PaintDots(Graphics g, Rectangle r, BaseWaitingBarIndicatorElement indicator)
        {
            int d = Math.Max(3, Math.Min(r.Height / 2, 8));
            int span = Math.Max(1, r.Width - d);
            using (SolidBrush b = new SolidBrush(indicator.ElementColor))
                for (int i = 0; i < 5; i++)
                    g.FillEllipse(b, r.X + (offset * 2 + i * 2 * d) % span, r.Y + (r.Height - d) / 2, d, d);
        }
    }

    /// <summary>The separator strip of the indeterminate bar; Dash draws it dashed.</summary>
    public class WaitingBarSeparatorElement : LightVisualElement
    {
        /// <summary>
        /// Nothing in this stub reads Dash, so setting it changes no painting. In Telerik it makes
        /// the separator stripes dashed.
        /// </summary>
        public bool Dash { get; set; }
    }

    public class WaitingBarIndicatorCollection : Collection<BaseWaitingBarIndicatorElement>
    {
    }

    /// <summary>An indicator: ElementCount marks round a ring between InnerRadius and Radius (20 px when not set), shaded in
    /// NumberOfColors steps from ElementColor through ElementColor2 to ElementColor3, the head turning with the animation.</summary>
    public abstract class BaseWaitingBarIndicatorElement : LightVisualElement
    {
        public Color ElementColor { get; set; } = Color.FromArgb(0, 114, 198);
        public Color ElementColor2 { get; set; } = Color.Empty;
        public Color ElementColor3 { get; set; } = Color.Empty;
        public int ElementCount { get; set; } = 8;
        public int Radius { get; set; }
        public int InnerRadius { get; set; }
        public int LineThickness { get; set; } = 2;
        public int NumberOfColors { get; set; } = 8;

        protected abstract void PaintMark(Graphics g, PointF center, double angle, float inner, float outer, Color color);

        internal void PaintRing(Graphics g, Rectangle r, int offset)
        {
            int count = Math.Max(1, ElementCount);
            float fit = Math.Max(2, Math.Min(r.Width, r.Height) / 2f - LineThickness);
            float outer = Math.Min(Radius > 0 ? Radius : 20, fit);
            float inner = InnerRadius > 0 ? Math.Min(InnerRadius, outer - 1) : outer * 0.6f;
            PointF center = new PointF(r.X + r.Width / 2f, r.Y + r.Height / 2f);
            int colors = Math.Max(1, NumberOfColors);
            for (int i = 0; i < count; i++)
            {
                int age = ((offset - i) % count + count) % count;
                float t = colors == 1 ? 0 : (float)(age * colors / count) / (colors - 1);
                PaintMark(g, center, 2 * Math.PI * i / count - Math.PI / 2, inner, outer, ColorAt(t));
            }
        }

        private Color Faded() { return !ElementColor3.IsEmpty ? ElementColor3 : Color.FromArgb(40, ElementColor); }

        private Color ColorAt(float t)
        {
            Color c1 = ElementColor, c2 = ElementColor2.IsEmpty ? ElementColor : ElementColor2, c3 = Faded();
            return t < 0.5f ? Mix(c1, c2, t * 2) : Mix(c2, c3, (t - 0.5f) * 2);
        }

        private static Color Mix(Color a, Color b, float t)
        {
            return Color.FromArgb((int)(a.A + (b.A - a.A) * t), (int)(a.R + (b.R - a.R) * t), (int)(a.G + (b.G - a.G) * t), (int)(a.B + (b.B - a.B) * t));
        }
    }

    /// <summary>Dots round a circle.</summary>
    public class DotsSpinnerWaitingBarIndicatorElement : BaseWaitingBarIndicatorElement
    {
        protected override void PaintMark(Graphics g, PointF c, double angle, float inner, float outer, Color color)
        {
            float d = Math.Max(3, (outer - inner) * 0.8f);
            float rr = (inner + outer) / 2;
            using (SolidBrush b = new SolidBrush(color))
                g.FillEllipse(b, c.X + rr * (float)Math.Cos(angle) - d / 2, c.Y + rr * (float)Math.Sin(angle) - d / 2, d, d);
        }
    }

    /// <summary>Spokes of a ring.</summary>
    public class LineRingWaitingBarIndicatorElement : BaseWaitingBarIndicatorElement
    {
        public LineRingWaitingBarIndicatorElement() { ElementCount = 24; }

        protected override void PaintMark(Graphics g, PointF c, double angle, float inner, float outer, Color color)
        {
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            using (Pen p = new Pen(color, LineThickness))
                g.DrawLine(p, c.X + inner * cos, c.Y + inner * sin, c.X + outer * cos, c.Y + outer * sin);
        }
    }
}
