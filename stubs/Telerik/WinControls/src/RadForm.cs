// Telerik UI for WinForms stand-in: RadForm on a WinForms Form, with the RootElement forms set up in their layout code.
using System.ComponentModel;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadForm : Form, ISupportInitialize
    {
        private readonly RootRadElement root;

        public RadForm() { root = new RootRadElement(this); }

        /// <summary>The form's root element: MaxSize limits the form size, ApplyShapeToControl clips the form to Shape.</summary>
        public RootRadElement RootElement { get { return root; } }

        public virtual void BeginInit() { }

        public virtual void EndInit() { }
    }
}
