// Telerik UI for WinForms stand-in: RootRadElement, the root of a control's element tree.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls
{
    /// <summary>Root of the element tree of a control: repaints the control when an element changes and,
    /// with ApplyShapeToControl, clips the control to Shape.</summary>
    public class RootRadElement : VisualElement
    {
        private Control control;
        private bool applyShape;
        private ElementShape shape;

        public RootRadElement() { }

        internal RootRadElement(Control control) { Control = control; }

        /// <summary>The control the tree is painted on.</summary>
        public Control Control
        {
            get { return control; }
            internal set
            {
                if (control != null) control.SizeChanged -= OnControlSizeChanged;
                control = value;
                if (control != null) control.SizeChanged += OnControlSizeChanged;
            }
        }

        /// <summary>Called after any element of the tree changed; the host may forward the value to the control.</summary>
        internal event Action<RadElement, RadProperty> ElementChanged;

        internal void NotifyChanged(RadElement element, RadProperty property)
        {
            if (ReferenceEquals(element, this) && property == MaxSizeProperty && control != null) control.MaximumSize = MaxSize;
            ElementChanged?.Invoke(element, property);
            if (control != null) control.Invalidate();
        }

        public bool ApplyShapeToControl
        {
            get { return applyShape; }
            set { applyShape = value; UpdateRegion(); }
        }

        public ElementShape Shape
        {
            get { return shape; }
            set { shape = value; UpdateRegion(); }
        }

        private void OnControlSizeChanged(object sender, EventArgs e) { UpdateRegion(); }

        private void UpdateRegion()
        {
            if (control == null || !applyShape || shape == null) return;
            control.Region = shape.CreateRegion(new Rectangle(Point.Empty, control.Size));
        }
    }
}
