// Telerik UI for WinForms stand-in: the grid's rows and cells (GridViewRowInfo, GridViewDataRowInfo,
// GridViewFilteringRowInfo, GridViewCellInfo, GridViewCellStyle and their collections). Rows hold the values
// (unbound) or the bound item (DataBoundItem, read and written through the column's property); the grid
// shows the rows that pass the filters, in hierarchy order, and repaints when a value changes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Telerik.WinControls.UI
{
    public class GridViewRowInfo
    {
        private readonly Dictionary<GridViewColumn, GridViewCellInfo> cells = new Dictionary<GridViewColumn, GridViewCellInfo>();
        private readonly Dictionary<GridViewColumn, GridDataCellElement> elements = new Dictionary<GridViewColumn, GridDataCellElement>();
        private GridViewCellInfoCollection cellCollection;
        private GridRowElement rowElement;
        private bool isExpanded;
        private int height = -1;

        internal GridViewRowInfo(GridViewTemplate template, object dataBoundItem)
        {
            Template = template;
            DataBoundItem = dataBoundItem;
        }

        internal GridViewTemplate Template { get; set; }

        public object DataBoundItem { get; internal set; }
        public object Tag { get; set; }
        public bool IsSelected { get; internal set; }
        public GridViewCellInfoCollection Cells { get { return cellCollection ?? (cellCollection = new GridViewCellInfoCollection(this)); } }

        /// <summary>Index in the template's Rows (-1 once removed).</summary>
        public int Index { get { return Template == null ? -1 : Template.Rows.IndexOf(this); } }

        /// <summary>Row height in pixels; until set, the table's RowHeight.</summary>
        public int Height
        {
            get { return height > 0 ? height : Template != null ? Template.RowHeight : 25; }
            set { if (height == value) return; height = value; if (Template != null) Template.OnRowHeightChanged(this); }
        }

        internal bool HasOwnHeight { get { return height > 0; } }

        /// <summary>With a self-reference relation: whether the child rows are shown under this row.</summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value) return;
                isExpanded = value;
                if (Template != null) Template.OnRowExpandedChanged(this);
            }
        }

        public void Delete() { if (Template != null) Template.Rows.Remove(this); }

        internal GridViewCellInfo GetCell(GridViewDataColumn column)
        {
            GridViewCellInfo c;
            if (!cells.TryGetValue(column, out c)) cells[column] = c = new GridViewCellInfo(this, column);
            return c;
        }

        internal GridDataCellElement GetCellElement(GridViewDataColumn column)
        {
            GridDataCellElement e;
            if (!elements.TryGetValue(column, out e)) elements[column] = e = new GridDataCellElement(this, column);
            return e;
        }

        internal GridRowElement RowElement { get { return rowElement ?? (rowElement = new GridDataRowElement(this)); } }

        internal void Changed() { if (Template != null) Template.OnRowChanged(this); }
    }

    public class GridViewDataRowInfo : GridViewRowInfo
    {
        internal GridViewDataRowInfo(GridViewTemplate template, object dataBoundItem) : base(template, dataBoundItem) { }
    }

    /// <summary>The filter-editing row; the stand-in never shows one (ShowFilteringRow is only kept).</summary>
    public class GridViewFilteringRowInfo : GridViewRowInfo
    {
        internal GridViewFilteringRowInfo(GridViewTemplate template) : base(template, null) { }
    }

    /// <summary>The header row handed to CellClick/CellDoubleClick when a column header is clicked (RowIndex -1).</summary>
    internal class GridViewTableHeaderRowInfo : GridViewRowInfo
    {
        internal GridViewTableHeaderRowInfo(GridViewTemplate template) : base(template, null) { }
    }

    public class GridViewCellInfo
    {
        private object value;
        private GridViewCellStyle style;

        internal GridViewCellInfo(GridViewRowInfo row, GridViewDataColumn column) { RowInfo = row; ColumnInfo = column; }

        public GridViewRowInfo RowInfo { get; }
        public GridViewDataColumn ColumnInfo { get; }
        public object Tag { get; set; }
        public bool ReadOnly { get; set; }
        public GridViewCellStyle Style { get { return style ?? (style = new GridViewCellStyle(this)); } }
        internal bool HasStyle { get { return style != null && style.CustomizeFill; } }

        /// <summary>The value: the bound item's property when the column is bound, else the value kept in the cell.</summary>
        public object Value
        {
            get
            {
                PropertyDescriptor p = ColumnInfo.Property;
                if (p != null && RowInfo.DataBoundItem != null)
                {
                    try { return p.GetValue(RowInfo.DataBoundItem); } catch { return null; }
                }
                return value;
            }
            set
            {
                PropertyDescriptor p = ColumnInfo.Property;
                if (p != null && RowInfo.DataBoundItem != null)
                {
                    if (Equals(p.GetValue(RowInfo.DataBoundItem), value)) return;
                    p.SetValue(RowInfo.DataBoundItem, ConvertTo(value, p.PropertyType));
                }
                else
                {
                    if (Equals(this.value, value)) return;
                    this.value = value;
                }
                RowInfo.Changed();
            }
        }

        private static object ConvertTo(object v, Type t)
        {
            if (v is DBNull) return v;
            if (v == null) return t.IsValueType && Nullable.GetUnderlyingType(t) == null ? Activator.CreateInstance(t) : null;
            Type u = Nullable.GetUnderlyingType(t) ?? t;
            if (u.IsInstanceOfType(v)) return v;
            try { return u.IsEnum ? Enum.Parse(u, v.ToString()) : Convert.ChangeType(v, u, CultureInfo.CurrentCulture); }
            catch { return v; }
        }
    }

    /// <summary>Per-cell look kept across repaints (CustomizeFill + BackColor paint the cell's background).</summary>
    public class GridViewCellStyle
    {
        /// <summary>
        /// This stub keeps only the fill settings, while Telerik's GridViewCellStyle also has
        /// properties such as ForeColor, Font and border settings.
        /// </summary>
        private readonly GridViewCellInfo cell;
        private bool customizeFill;
        private Color backColor = Color.Empty;

        internal GridViewCellStyle(GridViewCellInfo cell) { this.cell = cell; }

        public bool CustomizeFill { get { return customizeFill; } set { if (customizeFill == value) return; customizeFill = value; cell.RowInfo.Changed(); } }
        public Color BackColor { get { return backColor; } set { if (backColor == value) return; backColor = value; cell.RowInfo.Changed(); } }

        public void Reset()
        {
            if (!customizeFill && backColor.IsEmpty) return;
            customizeFill = false;
            backColor = Color.Empty;
            cell.RowInfo.Changed();
        }
    }

    /// <summary>The cells of a row, one per column, by column index or Name.</summary>
    public class GridViewCellInfoCollection : IEnumerable<GridViewCellInfo>
    {
        private readonly GridViewRowInfo row;

        internal GridViewCellInfoCollection(GridViewRowInfo row) { this.row = row; }

        private GridViewColumnCollection Columns { get { return row.Template.Columns; } }

        public int Count { get { return Columns.Count; } }
        public GridViewCellInfo this[int index] { get { return row.GetCell(Columns[index]); } }

        public GridViewCellInfo this[string name]
        {
            get
            {
                GridViewDataColumn c = Columns[name];
                return c == null ? null : row.GetCell(c);
            }
        }

        public IEnumerator<GridViewCellInfo> GetEnumerator()
        {
            foreach (GridViewDataColumn c in new List<GridViewDataColumn>(Columns)) yield return row.GetCell(c);
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>All rows of the template (also the child rows of a self-referencing hierarchy), in data order.</summary>
    public class GridViewRowCollection : IEnumerable<GridViewRowInfo>
    {
        private readonly GridViewTemplate owner;
        internal readonly List<GridViewRowInfo> Items = new List<GridViewRowInfo>();

        internal GridViewRowCollection(GridViewTemplate owner) { this.owner = owner; }

        public int Count { get { return Items.Count; } }
        public GridViewRowInfo this[int index] { get { return Items[index]; } }
        public int IndexOf(GridViewRowInfo row) { return Items.IndexOf(row); }

        /// <summary>Appends an empty row (bound: a new item of the list) and returns it.</summary>
        public GridViewRowInfo AddNew()
        {
            if (owner.BoundList != null)
            {
                IBindingList bl = owner.BoundList as IBindingList;
                object item = bl != null ? bl.AddNew() : null;
                if (item == null) return null;
                (item as ICancelAddNew)?.EndNew(bl.IndexOf(item));
                owner.SyncBoundRows();
                return owner.FindRowOfItem(item);
            }
            GridViewDataRowInfo row = new GridViewDataRowInfo(owner, null);
            Items.Add(row);
            owner.OnRowsChanged();
            return row;
        }

        public bool Remove(GridViewRowInfo row)
        {
            int i = Items.IndexOf(row);
            if (i < 0) return false;
            RemoveAt(i);
            return true;
        }

        public void RemoveAt(int index)
        {
            GridViewRowInfo row = Items[index];
            if (owner.BoundList != null && row.DataBoundItem != null)
            {
                int li = owner.IndexInList(row.DataBoundItem);
                if (li >= 0) { owner.BoundList.RemoveAt(li); owner.SyncBoundRows(); return; }
            }
            Items.RemoveAt(index);
            row.Template = null;
            owner.OnRowsChanged();
        }

        public void Clear()
        {
            if (owner.BoundList != null) { owner.BoundList.Clear(); owner.SyncBoundRows(); return; }
            foreach (GridViewRowInfo r in Items) r.Template = null;
            Items.Clear();
            owner.OnRowsChanged();
        }

        public IEnumerator<GridViewRowInfo> GetEnumerator() { return new List<GridViewRowInfo>(Items).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GridViewSelectedRowsCollection : ReadOnlyCollection<GridViewRowInfo>
    {
        internal GridViewSelectedRowsCollection(IList<GridViewRowInfo> rows) : base(rows) { }
    }

    public class GridViewChildRowCollection : ReadOnlyCollection<GridViewRowInfo>
    {
        internal GridViewChildRowCollection(IList<GridViewRowInfo> rows) : base(rows) { }
    }
}
