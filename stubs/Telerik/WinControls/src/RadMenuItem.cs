// Telerik UI for WinForms stand-in: RadMenuItem and RadItemOwnerCollection (the items of a drop-down button).
using System;
using System.Collections.ObjectModel;

namespace Telerik.WinControls.UI
{
    /// <summary>A menu item: text, image, colours and Click (sender is the item). Shown by its owner as a ToolStripMenuItem.</summary>
    public class RadMenuItem : LightVisualElement
    {
    }

    /// <summary>The items of a control (its drop-down reads them each time it opens).</summary>
    public class RadItemOwnerCollection : Collection<RadItem>
    {
        public void AddRange(params RadItem[] items)
        {
            foreach (RadItem item in items) Add(item);
        }
    }
}
