// Telerik UI for WinForms stand-in: RadForm on a WinForms Form, with the RootElement forms set up in their layout code.
using System;
using System.ComponentModel;
using System.Drawing;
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

        // Mono measures AutoScaleMode.Font with its fallback font (DejaVu Sans: 7x14 for the default font, where the forms
        // were designed at SimSun's 6x12) and scales form and children ~1.17; Windows shows them at their designed size.
        private bool MonoFontScale { get { return AutoScaleMode == AutoScaleMode.Font && Type.GetType("Mono.Runtime") != null; } }

        protected override bool ScaleChildren { get { return !MonoFontScale && base.ScaleChildren; } }

        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            if (!MonoFontScale) base.ScaleControl(factor, specified);
        }
    }
}
