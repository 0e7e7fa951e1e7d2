// Telerik UI for WinForms stand-in: RadRichTextEditor on a WinForms RichTextBox, with its Document and DocumentEditor.
using System.Drawing;
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    /// <summary>A rich-text editor: a RichTextBox that draws a 1 px border in BorderColor and raises Paint after painting.</summary>
    public class RadRichTextEditor : RichTextBox
    {
        private Color borderColor = Color.FromArgb(171, 171, 171);

        public RadRichTextEditor()
        {
            BorderStyle = BorderStyle.None;
            Document = new RadDocument();
            DocumentEditor = new RadDocumentEditor(this);
        }

        public RadDocument Document { get; }

        public RadDocumentEditor DocumentEditor { get; }

        public Color BorderColor { get { return borderColor; } set { borderColor = value; Invalidate(); } }

        public bool IsReadOnly { get { return ReadOnly; } set { ReadOnly = value; } }

        /// <summary>The editor offers no context menu of its own; the flag is kept for callers.</summary>
        public bool IsContextMenuEnabled { get; set; }

        public bool IsInHeaderFooterEditMode { get; set; }

        public bool IsSelectionMiniToolBarEnabled { get; set; }

        public bool ShowComments { get; set; }

        public string ThemeName { get; set; }

        /// <summary>Raised after the editor has painted (a text box raises no Paint of its own).</summary>
        public new event PaintEventHandler Paint;

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg != 0x000F) return; // WM_PAINT: the text box paints natively, so border and Paint handlers come after it
            using (Graphics g = CreateGraphics())
            {
                using (Pen p = new Pen(borderColor)) g.DrawRectangle(p, 0, 0, ClientSize.Width - 1, ClientSize.Height - 1);
                Paint?.Invoke(this, new PaintEventArgs(g, ClientRectangle));
            }
        }
    }

    /// <summary>The document shown by a RadRichTextEditor.</summary>
    public class RadDocument
    {
        /// <summary>Space after each paragraph, in pixels; the RichTextBox-based editor keeps its own paragraph spacing.</summary>
        public double ParagraphDefaultSpacingAfter { get; set; }
    }

    /// <summary>Formatting commands on the editor's selection (or caret).</summary>
    public class RadDocumentEditor
    {
        private readonly RichTextBox box;

        internal RadDocumentEditor(RichTextBox box) { this.box = box; }

        /// <summary>Sets the font size (in device-independent pixels) of the selection, or of the text typed next.</summary>
        public void ChangeFontSize(double size)
        {
            Font f = box.SelectionFont ?? box.Font;
            box.SelectionFont = new Font(f.FontFamily, (float)size, f.Style, GraphicsUnit.Pixel);
        }
    }
}
