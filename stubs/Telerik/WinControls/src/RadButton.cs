// Telerik UI for WinForms stand-in: RadButton on a flat WinForms Button; the ButtonElement's fill, border and text
// colours are forwarded to the button's BackColor, FlatAppearance.BorderColor and ForeColor.
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Primitives;

namespace Telerik.WinControls.UI
{
    /// <summary>
    /// Derives from the WinForms Button, unlike Telerik's RadButton, which is a RadControl hosting
    /// its own element tree.
    /// </summary>
    public class RadButton : Button
    {
        private readonly RootRadElement root;

        public RadButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            FlatStyle = FlatStyle.Flat;
            BackColor = Color.White;
            FlatAppearance.BorderColor = Color.FromArgb(171, 171, 171);
            root = new RootRadElement(this);
            root.ElementChanged += OnElementChanged;
            ButtonElement = new RadButtonElement();
            root.Children.Add(ButtonElement);
        }

        public RadButtonElement ButtonElement { get; }

        public ContentAlignment ImageAlignment { get { return ImageAlign; } set { ImageAlign = value; } }

        public ContentAlignment TextAlignment { get { return TextAlign; } set { TextAlign = value; } }

        /// <summary>Whether element tooltips show; the button's elements carry no tooltip text of their own.</summary>
        public bool ShowItemToolTips { get; set; }

        private void OnElementChanged(RadElement element, RadProperty property)
        {
            RadButtonElement b = ButtonElement;
            if (b == null) return;
            if (element == b.ButtonFillElement && property == VisualElement.BackColorProperty)
            {
                Color c = b.ButtonFillElement.BackColor.IsEmpty ? Color.White : b.ButtonFillElement.BackColor;
                BackColor = c;
                FlatAppearance.MouseOverBackColor = c;
                FlatAppearance.MouseDownBackColor = c;
            }
            else if (element == b.BorderElement && property == VisualElement.ForeColorProperty)
            {
                Color c = b.BorderElement.ForeColor;
                FlatAppearance.BorderSize = c.A == 0 ? 0 : 1;
                if (c.A != 0) FlatAppearance.BorderColor = c;
            }
            else if (element == b.TextElement && property == VisualElement.ForeColorProperty && !b.TextElement.ForeColor.IsEmpty)
            {
                ForeColor = b.TextElement.ForeColor;
            }
        }
    }
}
