// Telerik UI for WinForms stand-in: the button element and its primitives (fill, border, text).
using System.Drawing;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.Primitives
{
    /// <summary>The fill of an element; BackColor2..4 are the further gradient stops.</summary>
    public class FillPrimitive : VisualElement
    {
        public static readonly RadProperty BackColor2Property = RadProperty.Register("BackColor2", typeof(Color), typeof(FillPrimitive), Color.Empty);
        public static readonly RadProperty BackColor3Property = RadProperty.Register("BackColor3", typeof(Color), typeof(FillPrimitive), Color.Empty);
        public static readonly RadProperty BackColor4Property = RadProperty.Register("BackColor4", typeof(Color), typeof(FillPrimitive), Color.Empty);

        public Color BackColor2 { get { return Get<Color>(BackColor2Property); } set { SetValue(BackColor2Property, value); } }
        public Color BackColor3 { get { return Get<Color>(BackColor3Property); } set { SetValue(BackColor3Property, value); } }
        public Color BackColor4 { get { return Get<Color>(BackColor4Property); } set { SetValue(BackColor4Property, value); } }
    }

    /// <summary>The border of an element: ForeColor is the line colour, InnerColor the inner line, Shape its outline.</summary>
    public class BorderPrimitive : VisualElement
    {
        public static readonly RadProperty InnerColorProperty = RadProperty.Register("InnerColor", typeof(Color), typeof(BorderPrimitive), Color.Empty);
        public static readonly RadProperty ShapeProperty = RadProperty.Register("Shape", typeof(ElementShape), typeof(BorderPrimitive), null);

        public Color InnerColor { get { return Get<Color>(InnerColorProperty); } set { SetValue(InnerColorProperty, value); } }
        public ElementShape Shape { get { return Get<ElementShape>(ShapeProperty); } set { SetValue(ShapeProperty, value); } }
    }

    /// <summary>The text of an element; ForeColor is the text colour.</summary>
    public class TextPrimitive : VisualElement
    {
    }
}

namespace Telerik.WinControls.UI
{
    /// <summary>The element of a button: its fill, border and text primitives.</summary>
    public class RadButtonElement : RadItem
    {
        public RadButtonElement()
        {
            Children.Add(ButtonFillElement = new FillPrimitive());
            Children.Add(BorderElement = new BorderPrimitive());
            Children.Add(TextElement = new TextPrimitive());
        }

        public FillPrimitive ButtonFillElement { get; }
        public BorderPrimitive BorderElement { get; }
        public TextPrimitive TextElement { get; }
    }
}
