using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SendToPersonalFile;

namespace SendToExample
{
    /// <summary>
    /// Explorer's part: hands the extension the selected paths, asks for its context menu, prints
    /// the menu (one item a line, indented by level, "-" for a separator) and clicks the item given
    /// by --click as its texts from the top joined by '/'; "*" stands for the first item that is no
    /// separator. Usage: SendToExample.exe [--click "*/我的文档"] path...
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            Console.OutputEncoding = new UTF8Encoding(false);
            string click = args.Length > 1 && args[0] == "--click" ? args[1] : null;
            var extension = new SendToPelrafen_Private();
            extension.Initialize(args.Skip(click == null ? 0 : 2));
            ContextMenuStrip menu = extension.QueryContextMenu();
            if (menu == null)
            {
                Console.WriteLine("(no menu)");
                return 1;
            }
            Print(menu.Items, 0);
            if (click != null)
            {
                ToolStripItem item = null;
                ToolStripItemCollection items = menu.Items;
                foreach (string text in click.Split('/'))
                {
                    item = items.Cast<ToolStripItem>().First(i => text == "*" ? !(i is ToolStripSeparator) : i.Text == text);
                    items = item is ToolStripMenuItem ? ((ToolStripMenuItem)item).DropDownItems : null;
                }
                item.PerformClick();
            }
            return 0;
        }

        static void Print(ToolStripItemCollection items, int level)
        {
            foreach (ToolStripItem item in items)
            {
                Console.WriteLine(new string(' ', level * 2) + (item is ToolStripSeparator ? "-" : item.Text));
                if (item is ToolStripMenuItem)
                {
                    Print(((ToolStripMenuItem)item).DropDownItems, level + 1);
                }
            }
        }
    }
}
