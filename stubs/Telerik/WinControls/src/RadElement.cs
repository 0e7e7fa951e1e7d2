// Telerik UI for WinForms stand-in: the element tree (RadElement, VisualElement, RadItem, RadElementCollection).
// Elements are plain objects hosted by a control through a RootRadElement; each keeps its set property values by
// RadProperty, lays its children out inside its bounds and paints itself and them onto the host control.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    public class RadElement
    {
        public static readonly RadProperty MarginProperty = RadProperty.Register("Margin", typeof(Padding), typeof(RadElement), Padding.Empty);
        public static readonly RadProperty PaddingProperty = RadProperty.Register("Padding", typeof(Padding), typeof(RadElement), Padding.Empty);
        public static readonly RadProperty SizeProperty = RadProperty.Register("Size", typeof(Size), typeof(RadElement), Size.Empty);
        public static readonly RadProperty MaxSizeProperty = RadProperty.Register("MaxSize", typeof(Size), typeof(RadElement), Size.Empty);
        public static readonly RadProperty AutoSizeProperty = RadProperty.Register("AutoSize", typeof(bool), typeof(RadElement), true);
        public static readonly RadProperty AlignmentProperty = RadProperty.Register("Alignment", typeof(ContentAlignment), typeof(RadElement), ContentAlignment.TopLeft);
        public static readonly RadProperty VisibilityProperty = RadProperty.Register("Visibility", typeof(ElementVisibility), typeof(RadElement), ElementVisibility.Visible);
        public static readonly RadProperty StretchHorizontallyProperty = RadProperty.Register("StretchHorizontally", typeof(bool), typeof(RadElement), false);
        public static readonly RadProperty StretchVerticallyProperty = RadProperty.Register("StretchVertically", typeof(bool), typeof(RadElement), false);
        public static readonly RadProperty ZIndexProperty = RadProperty.Register("ZIndex", typeof(int), typeof(RadElement), 0);

        private readonly Dictionary<RadProperty, object> values = new Dictionary<RadProperty, object>();
        private RadElementCollection children;

        public string Name { get; set; }
        public object Tag { get; set; }
        public RadElement Parent { get; internal set; }
        /// <summary>Bounds in the host control's coordinates, set by the last layout/paint pass.</summary>
        public Rectangle ControlBoundingRectangle { get; internal set; }

        public RadElementCollection Children { get { return children ?? (children = new RadElementCollection(this)); } }

        public RadElement GetChildAt(int index) { return Children[index]; }

        #region property values
        /// <summary>
        /// Only a local value or the default is returned. This stub has no style, theme or
        /// inherited value layers, which Telerik resolves in between.
        /// </summary>
        public object GetValue(RadProperty property)
        {
            object v;
            return values.TryGetValue(property, out v) ? v : GetDefaultValue(property);
        }

        /// <summary>The value used while no local value is set; a derived element may give a different default.</summary>
        protected virtual object GetDefaultValue(RadProperty property) { return property.DefaultValue; }

        public void SetValue(RadProperty property, object value)
        {
            values[property] = value;
            OnPropertyChanged(property);
        }

        /// <summary>Drops the locally set value, so the default is used again.</summary>
        public void ResetValue(RadProperty property, ValueResetFlags flags = ValueResetFlags.Local)
        {
            // Only the Local flag has any effect here, since this stub keeps no style or animation
            // values for the other flags to reset, as Telerik does.
            if ((flags & ValueResetFlags.Local) != 0 && values.Remove(property)) OnPropertyChanged(property);
        }

        protected T Get<T>(RadProperty property) { return (T)GetValue(property); }

        protected virtual void OnPropertyChanged(RadProperty property)
        {
            RootRadElement root = Root;
            if (root != null) root.NotifyChanged(this, property);
        }
        #endregion

        public Padding Margin { get { return Get<Padding>(MarginProperty); } set { SetValue(MarginProperty, value); } }
        public Padding Padding { get { return Get<Padding>(PaddingProperty); } set { SetValue(PaddingProperty, value); } }
        public Size Size { get { return Get<Size>(SizeProperty); } set { SetValue(SizeProperty, value); } }
        public Size MaxSize { get { return Get<Size>(MaxSizeProperty); } set { SetValue(MaxSizeProperty, value); } }
        public bool AutoSize { get { return Get<bool>(AutoSizeProperty); } set { SetValue(AutoSizeProperty, value); } }
        public ContentAlignment Alignment { get { return Get<ContentAlignment>(AlignmentProperty); } set { SetValue(AlignmentProperty, value); } }
        public ElementVisibility Visibility { get { return Get<ElementVisibility>(VisibilityProperty); } set { SetValue(VisibilityProperty, value); } }
        public bool StretchHorizontally { get { return Get<bool>(StretchHorizontallyProperty); } set { SetValue(StretchHorizontallyProperty, value); } }
        public bool StretchVertically { get { return Get<bool>(StretchVerticallyProperty); } set { SetValue(StretchVerticallyProperty, value); } }
        public int ZIndex { get { return Get<int>(ZIndexProperty); } set { SetValue(ZIndexProperty, value); } }

        /// <summary>The root of the tree this element is in (null while detached).</summary>
        public RootRadElement Root
        {
            get
            {
                RadElement e = this;
                while (e.Parent != null) e = e.Parent;
                return e as RootRadElement;
            }
        }

        /// <summary>The control that hosts the tree, if attached.</summary>
        public Control ElementTreeControl { get { RootRadElement r = Root; return r == null ? null : r.Control; } }

        internal virtual void OnChildrenChanged() { OnPropertyChanged(null); }

        #region layout and paint
        /// <summary>Size the element wants when AutoSize is on.</summary>
        public virtual Size GetPreferredSize(Graphics g) { return Size; }

        /// <summary>Places the element inside the given slot (the parent's content area) after its Margin, Size, Stretch and Alignment.</summary>
        public Rectangle Arrange(Graphics g, Rectangle slot)
        {
            Padding m = Margin;
            Rectangle area = new Rectangle(slot.X + m.Left, slot.Y + m.Top, Math.Max(0, slot.Width - m.Horizontal), Math.Max(0, slot.Height - m.Vertical));
            Size s = AutoSize ? GetPreferredSize(g) : Size;
            if (StretchHorizontally || s.Width <= 0) s.Width = area.Width;
            if (StretchVertically || s.Height <= 0) s.Height = area.Height;
            Size max = MaxSize;
            if (max.Width > 0) s.Width = Math.Min(s.Width, max.Width);
            if (max.Height > 0) s.Height = Math.Min(s.Height, max.Height);
            return Align(area, s, Alignment);
        }

        public static Rectangle Align(Rectangle area, Size s, ContentAlignment a)
        {
            int x = area.X, y = area.Y;
            if ((a & (ContentAlignment.TopCenter | ContentAlignment.MiddleCenter | ContentAlignment.BottomCenter)) != 0) x += (area.Width - s.Width) / 2;
            else if ((a & (ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight)) != 0) x += area.Width - s.Width;
            if ((a & (ContentAlignment.MiddleLeft | ContentAlignment.MiddleCenter | ContentAlignment.MiddleRight)) != 0) y += (area.Height - s.Height) / 2;
            else if ((a & (ContentAlignment.BottomLeft | ContentAlignment.BottomCenter | ContentAlignment.BottomRight)) != 0) y += area.Height - s.Height;
            return new Rectangle(new Point(x, y), s);
        }

        /// <summary>Paints the element and its visible children into bounds (control coordinates).</summary>
        public void Paint(Graphics g, Rectangle bounds)
        {
            ControlBoundingRectangle = bounds;
            if (Visibility != ElementVisibility.Visible || bounds.Width <= 0 || bounds.Height <= 0) return;
            GraphicsState state = g.Save();
            g.SetClip(bounds, CombineMode.Intersect);
            PaintSelf(g, bounds);
            if (children != null && children.Count > 0)
            {
                Padding p = Padding;
                Rectangle content = new Rectangle(bounds.X + p.Left, bounds.Y + p.Top, bounds.Width - p.Horizontal, bounds.Height - p.Vertical);
                foreach (RadElement child in children.OrderBy(c => c.ZIndex).ToList()) child.Paint(g, child.Arrange(g, content));
            }
            g.Restore(state);
        }

        protected virtual void PaintSelf(Graphics g, Rectangle bounds) { }
        #endregion
    }

    /// <summary>The children of an element; adding sets the child's Parent.</summary>
    public class RadElementCollection : Collection<RadElement>
    {
        private readonly RadElement owner;

        public RadElementCollection(RadElement owner) { this.owner = owner; }

        protected override void InsertItem(int index, RadElement item)
        {
            base.InsertItem(index, item);
            item.Parent = owner;
            owner.OnChildrenChanged();
        }

        protected override void SetItem(int index, RadElement item)
        {
            this[index].Parent = null;
            base.SetItem(index, item);
            item.Parent = owner;
            owner.OnChildrenChanged();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Parent = null;
            base.RemoveItem(index);
            owner.OnChildrenChanged();
        }

        protected override void ClearItems()
        {
            foreach (RadElement e in this) e.Parent = null;
            base.ClearItems();
            owner.OnChildrenChanged();
        }
    }

    /// <summary>An element with colours, font and smoothing.</summary>
    public class VisualElement : RadElement
    {
        public static readonly RadProperty BackColorProperty = RadProperty.Register("BackColor", typeof(Color), typeof(VisualElement), Color.Empty);
        public static readonly RadProperty ForeColorProperty = RadProperty.Register("ForeColor", typeof(Color), typeof(VisualElement), Color.Empty);
        public static readonly RadProperty FontProperty = RadProperty.Register("Font", typeof(Font), typeof(VisualElement), null);
        public static readonly RadProperty SmoothingModeProperty = RadProperty.Register("SmoothingMode", typeof(SmoothingMode), typeof(VisualElement), SmoothingMode.Default);

        public Color BackColor { get { return Get<Color>(BackColorProperty); } set { SetValue(BackColorProperty, value); } }
        /// <summary>
        /// ForeColor and Font give only the locally set value, else Empty or null. Telerik inherits
        /// them down the element tree, which here only EffectiveForeColor and EffectiveFont do.
        /// </summary>
        public Color ForeColor { get { return Get<Color>(ForeColorProperty); } set { SetValue(ForeColorProperty, value); } }
        public Font Font { get { return Get<Font>(FontProperty); } set { SetValue(FontProperty, value); } }
        public SmoothingMode SmoothingMode { get { return Get<SmoothingMode>(SmoothingModeProperty); } set { SetValue(SmoothingModeProperty, value); } }

        /// <summary>ForeColor, else the nearest ancestor's, else the host control's.</summary>
        public Color EffectiveForeColor
        {
            get
            {
                for (RadElement e = this; e != null; e = e.Parent)
                {
                    VisualElement v = e as VisualElement;
                    if (v != null && !v.ForeColor.IsEmpty) return v.ForeColor;
                }
                Control c = ElementTreeControl;
                return c != null ? c.ForeColor : SystemColors.ControlText;
            }
        }

        /// <summary>Font, else the nearest ancestor's, else the host control's.</summary>
        public Font EffectiveFont
        {
            get
            {
                for (RadElement e = this; e != null; e = e.Parent)
                {
                    VisualElement v = e as VisualElement;
                    if (v != null && v.Font != null) return v.Font;
                }
                Control c = ElementTreeControl;
                return c != null ? c.Font : Control.DefaultFont;
            }
        }
    }

    /// <summary>An element with text that can be clicked.</summary>
    public class RadItem : VisualElement
    {
        public static readonly RadProperty TextProperty = RadProperty.Register("Text", typeof(string), typeof(RadItem), "");

        public string Text { get { return Get<string>(TextProperty) ?? ""; } set { SetValue(TextProperty, value); } }

        public event EventHandler Click;

        /// <summary>Raises Click with the item itself as sender.</summary>
        public void PerformClick() { OnClick(EventArgs.Empty); }

        protected virtual void OnClick(EventArgs e) { Click?.Invoke(this, e); }
    }
}
