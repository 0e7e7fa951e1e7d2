// Telerik UI for WinForms stand-in: RadScrollablePanel, a control whose child controls live in an auto-scrolling
// ScrollablePanelContainer, with a RadVScrollBar view of the container's vertical scroll.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class ScrollablePanelContainer : Panel
    {
        public ScrollablePanelContainer() { AutoScroll = true; }
    }

    /// <summary>The vertical scroll of a scrollable area: Maximum is the content height once it overflows (0 while all fits), Value the scrolled offset.</summary>
    public class RadVScrollBar
    {
        private readonly ScrollableControl area;

        internal RadVScrollBar(ScrollableControl area) { this.area = area; }

        public int Maximum
        {
            get
            {
                area.PerformLayout();
                int content = area.DisplayRectangle.Height;
                return content > area.ClientSize.Height ? content : 0;
            }
        }

        public int Value
        {
            get { return -area.AutoScrollPosition.Y; }
            set { area.AutoScrollPosition = new Point(-area.AutoScrollPosition.X, Math.Max(0, value)); }
        }
    }

    public class RadScrollablePanel : UserControl, ISupportInitialize
    {
        private readonly ScrollablePanelContainer container;

        public RadScrollablePanel()
        {
            container = new ScrollablePanelContainer();
            container.Dock = DockStyle.Fill;
            Padding = new Padding(1); // the 1 px frame round the container, where the panel's own Paint shows
            ((PanelControls)Controls).AddOwn(container);
            VerticalScrollbar = new RadVScrollBar(container);
        }

        /// <summary>Holds the panel's child controls: Controls of the panel is this container's Controls.</summary>
        public ScrollablePanelContainer PanelContainer { get { return container; } }

        public RadVScrollBar VerticalScrollbar { get; }

        public bool AllowShowFocusCues { get; set; }

        public string ThemeName { get; set; }

        public void BeginInit() { SuspendLayout(); }

        public void EndInit() { ResumeLayout(false); }

        protected override ControlCollection CreateControlsInstance() { return new PanelControls(this); }

        /// <summary>Sends the controls added to (removed from, cleared off) the panel into its container; the panel itself holds only the container.</summary>
        private class PanelControls : ControlCollection
        {
            private readonly RadScrollablePanel owner;

            public PanelControls(RadScrollablePanel owner) : base(owner) { this.owner = owner; }

            internal void AddOwn(Control c) { base.Add(c); }

            public override void Add(Control value) { owner.container.Controls.Add(value); }

            public override void Remove(Control value)
            {
                if (value == owner.container) base.Remove(value);
                else owner.container.Controls.Remove(value);
            }

            public override void Clear() { owner.container.Controls.Clear(); }
        }
    }
}
