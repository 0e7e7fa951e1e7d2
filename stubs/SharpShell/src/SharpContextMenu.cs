// Stands in for SharpShell's SharpShell.SharpContextMenu.SharpContextMenu: the base of a shell
// context-menu extension, with the two calls Explorer's host side makes on it (hand over the
// selection, ask for the menu). A click on a menu item is the item's own PerformClick.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SharpShell.Attributes;

namespace SharpShell.SharpContextMenu
{
    public abstract class SharpContextMenu
    {
        /// <summary>The paths of the shell items the menu was opened on.</summary>
        protected IEnumerable<string> SelectedItemPaths { get; private set; }

        /// <summary>Whether the extension offers a menu for the current selection.</summary>
        protected abstract bool CanShowMenu();

        /// <summary>Builds the menu items to merge into the shell's context menu.</summary>
        protected abstract ContextMenuStrip CreateMenu();

        /// <summary>The host hands over the items the user right-clicked.</summary>
        public void Initialize(IEnumerable<string> selectedItemPaths)
        {
            SelectedItemPaths = selectedItemPaths.ToList();
        }

        /// <summary>
        /// The host asks for the menu: null unless every selected item is of a kind the class is
        /// associated with and the extension can show a menu.
        /// </summary>
        public ContextMenuStrip QueryContextMenu()
        {
            var associations = GetType().GetCustomAttributes(typeof(COMServerAssociationAttribute), true).Cast<COMServerAssociationAttribute>().ToList();
            if (SelectedItemPaths == null || !SelectedItemPaths.All(path => associations.Any(a => a.Matches(path))))
            {
                return null;
            }
            return CanShowMenu() ? CreateMenu() : null;
        }
    }
}
