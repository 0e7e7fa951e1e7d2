// Telerik UI for WinForms stand-in: GridViewTemplate / MasterGridViewTemplate (the grid's columns, rows, settings,
// filters and data binding), TableViewDefinition, GridDataView, EventDispatcher, GridViewRelationCollection and
// RadDataConverter. Binding reads the list's item properties (BindingList<T>, IList, DataTable through its
// DataView), generates a column for each property no column names, and follows the list's ListChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    public enum GridViewAutoSizeColumnsMode { None, Fill }
    public enum GridViewSelectionMode { FullRowSelect, CellSelect }
    public enum RadGridViewNewRowEnterKeyMode { None, EnterMovesToNextCell, EnterMovesToLastAddedRow, EnterMovesToNextRow }
    public enum ScrollState { AutoHide, AlwaysHide, AlwaysShow }
    [Flags]
    public enum KnownEvents { None = 0, CurrentChanged = 1, CellBackColorChanged = 2, ValueChanged = 4 }

    public class GridViewTemplate
    {
        private int columnUpdate;
        private bool columnsDirty;
        private IBindingList listening;
        private object dataSource;

        internal GridViewTemplate()
        {
            Columns = new GridViewColumnCollection(this);
            Rows = new GridViewRowCollection(this);
            FilterDescriptors = new FilterDescriptorCollection();
            FilterDescriptors.Changed += (s, e) => Refilter();
        }

        internal RadGridView Grid { get; set; }

        public GridViewColumnCollection Columns { get; }
        public GridViewRowCollection Rows { get; }
        public FilterDescriptorCollection FilterDescriptors { get; }

        #region settings (those the DataGridView can show are applied to it)
        private bool allowColumnResize = true, allowEditRow = true, allowRowResize = true, multiSelect, readOnly, showColumnHeaders = true,
            showRowHeaderColumn = true, enableFiltering, enableCustomFiltering;
        private GridViewAutoSizeColumnsMode autoSizeColumnsMode;
        private ScrollState horizontalScrollState;
        private int rowHeight = 24, tableHeaderHeight = 26;

        public bool AllowColumnResize { get { return allowColumnResize; } set { allowColumnResize = value; Apply(); } }
        public bool AllowEditRow { get { return allowEditRow; } set { allowEditRow = value; Apply(); } }
        public bool AllowRowResize { get { return allowRowResize; } set { allowRowResize = value; Apply(); } }
        public bool MultiSelect { get { return multiSelect; } set { multiSelect = value; Apply(); } }
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; Apply(); } }
        public bool ShowColumnHeaders { get { return showColumnHeaders; } set { showColumnHeaders = value; Apply(); } }
        public bool ShowRowHeaderColumn { get { return showRowHeaderColumn; } set { showRowHeaderColumn = value; Apply(); } }
        public GridViewAutoSizeColumnsMode AutoSizeColumnsMode { get { return autoSizeColumnsMode; } set { autoSizeColumnsMode = value; OnColumnsChanged(); } }
        public ScrollState HorizontalScrollState { get { return horizontalScrollState; } set { horizontalScrollState = value; Apply(); } }
        public bool EnableFiltering { get { return enableFiltering; } set { enableFiltering = value; Refilter(); } }
        public bool EnableCustomFiltering { get { return enableCustomFiltering; } set { enableCustomFiltering = value; Refilter(); } }
        public int RowHeight { get { return rowHeight; } set { rowHeight = Math.Max(1, value); OnRowsChanged(); } }
        public int TableHeaderHeight { get { return tableHeaderHeight; } set { tableHeaderHeight = Math.Max(4, value); Apply(); } }

        // Kept only: grouping, sorting, the new-row/filter rows and the built-in context menus are not shown by the stand-in.
        public bool AllowAddNewRow { get; set; } = true;
        public bool AllowDeleteRow { get; set; } = true;
        public bool AllowCellContextMenu { get; set; } = true;
        public bool AllowColumnHeaderContextMenu { get; set; } = true;
        public bool AllowDragToGroup { get; set; } = true;
        public bool AllowMultiColumnSorting { get; set; } = true;
        public bool AutoExpandGroups { get; set; }
        public bool EnableGrouping { get; set; } = true;
        public bool EnableSorting { get; set; } = true;
        public bool EnableCustomSorting { get; set; }
        public bool ShowFilteringRow { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowGroupPanelScrollbars { get; set; } = true;
        public bool ShowGroupedColumns { get; set; }
        public bool ShowNoDataText { get; set; } = true;
        public GridViewSelectionMode SelectionMode { get; set; }
        public RadGridViewNewRowEnterKeyMode NewRowEnterKeyMode { get; set; }

        private void Apply() { if (Grid != null) Grid.ApplySettings(); }
        private void Refilter() { if (Grid != null) Grid.RefreshView(); }
        #endregion

        #region notifications to the grid
        internal void BeginColumnUpdate() { columnUpdate++; }

        internal void EndColumnUpdate()
        {
            if (--columnUpdate == 0 && columnsDirty) OnColumnsChanged();
        }

        internal void OnColumnsChanged()
        {
            if (columnUpdate > 0) { columnsDirty = true; return; }
            columnsDirty = false;
            if (Grid != null) Grid.RebuildColumns();
        }

        internal void OnColumnChanged(GridViewColumn column)
        {
            if (columnUpdate > 0) { columnsDirty = true; return; }
            if (Grid != null) Grid.ApplyColumn(column);
        }

        internal void OnRowsChanged() { if (Grid != null) Grid.RefreshView(); }
        internal void OnRowChanged(GridViewRowInfo row) { if (Grid != null) Grid.InvalidateRows(); }
        internal void OnRowHeightChanged(GridViewRowInfo row) { if (Grid != null) Grid.RowHeightChanged(row); }
        internal void OnRowExpandedChanged(GridViewRowInfo row) { if (Grid != null) Grid.RowExpandedChanged(row); }
        #endregion

        #region data binding
        internal IList BoundList { get; private set; }

        /// <summary>
        /// DataSource is internal here and is set through RadGridView.DataSource, whereas Telerik's
        /// template exposes DataSource publicly, so a template can be bound directly.
        /// </summary>
        internal object DataSource
        {
            get { return dataSource; }
            set
            {
                if (ReferenceEquals(value, dataSource)) return;
                if (listening != null) listening.ListChanged -= OnListChanged;
                listening = null;
                foreach (GridViewRowInfo r in Rows.Items) r.Template = null;
                Rows.Items.Clear();
                BeginColumnUpdate();
                for (int i = Columns.Count - 1; i >= 0; i--)
                {
                    if (Columns[i].AutoGenerated) Columns.RemoveAt(i);
                    else Columns[i].Property = null;
                }
                dataSource = value;
                BoundList = value == null ? null : ListBindingHelper.GetList(value) as IList;
                if (BoundList != null)
                {
                    foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(value))
                    {
                        if (!p.IsBrowsable) continue;
                        GridViewDataColumn col = Columns.FindByField(p.Name);
                        if (col == null)
                        {
                            col = NewColumn(p.PropertyType);
                            col.Name = p.Name;
                            col.HeaderText = p.DisplayName;
                            col.AutoGenerated = true;
                            Columns.Add(col);
                        }
                        col.Property = p;
                    }
                    listening = BoundList as IBindingList;
                    if (listening != null) listening.ListChanged += OnListChanged;
                }
                EndColumnUpdate();
                SyncBoundRows();
            }
        }

        private static GridViewDataColumn NewColumn(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (typeof(Image).IsAssignableFrom(t)) return new GridViewImageColumn();
            if (t == typeof(bool)) return new GridViewCheckBoxColumn();
            if (t == typeof(DateTime)) return new GridViewDateTimeColumn();
            // Numeric properties also get a text box column here, whereas Telerik's column
            // generation gives them a decimal column.
            return new GridViewTextBoxColumn();
        }

        private static object Key(object item) { DataRowView v = item as DataRowView; return v != null ? v.Row : item; }

        internal int IndexInList(object item)
        {
            object key = Key(item);
            for (int i = 0; i < BoundList.Count; i++) if (Equals(Key(BoundList[i]), key)) return i;
            return -1;
        }

        internal GridViewRowInfo FindRowOfItem(object item)
        {
            object key = Key(item);
            foreach (GridViewRowInfo r in Rows.Items) if (Equals(Key(r.DataBoundItem), key)) return r;
            return null;
        }

        /// <summary>Makes Rows follow the bound list, keeping the row objects (Tag, selection, expansion) of items still there.</summary>
        internal void SyncBoundRows()
        {
            Dictionary<object, GridViewRowInfo> old = new Dictionary<object, GridViewRowInfo>();
            foreach (GridViewRowInfo r in Rows.Items) if (r.DataBoundItem != null) old[Key(r.DataBoundItem)] = r;
            List<GridViewRowInfo> rows = new List<GridViewRowInfo>();
            if (BoundList != null)
            {
                try
                {
                    foreach (object item in BoundList)
                    {
                        GridViewRowInfo r;
                        object key = Key(item);
                        if (old.TryGetValue(key, out r)) { old.Remove(key); r.DataBoundItem = item; }
                        else r = new GridViewDataRowInfo(this, item);
                        rows.Add(r);
                    }
                }
                catch (InvalidOperationException) { return; } // the list changed meanwhile; its ListChanged syncs again
            }
            foreach (GridViewRowInfo r in old.Values) r.Template = null;
            Rows.Items.Clear();
            Rows.Items.AddRange(rows);
            OnRowsChanged();
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            RadGridView g = Grid;
            if (g != null && g.IsHandleCreated && g.InvokeRequired) { g.BeginInvoke(new Action(() => OnListChanged(sender, e))); return; }
            if (e.ListChangedType == ListChangedType.ItemChanged) OnRowChanged(null);
            else if (e.ListChangedType != ListChangedType.PropertyDescriptorAdded && e.ListChangedType != ListChangedType.PropertyDescriptorChanged
                && e.ListChangedType != ListChangedType.PropertyDescriptorDeleted) SyncBoundRows();
        }
        #endregion
    }

    public class MasterGridViewTemplate : GridViewTemplate, ISupportInitialize
    {
        internal MasterGridViewTemplate() { DataView = new GridDataView(this); }

        public GridDataView DataView { get; }
        public EventDispatcher SynchronizationService { get; } = new EventDispatcher();
        public TableViewDefinition ViewDefinition { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>The table layout the designer assigns; the stand-in has this one layout.</summary>
    public class TableViewDefinition { }

    /// <summary>The rows as shown (filtered, in hierarchy order); Refresh runs the filters again.</summary>
    public class GridDataView
    {
        private readonly GridViewTemplate template;
        internal GridDataView(GridViewTemplate template) { this.template = template; }
        public void Refresh() { template.OnRowsChanged(); }
    }

    /// <summary>Event synchronisation of the grid; the stand-in raises its events directly, so suspending is counted only.</summary>
    public class EventDispatcher
    {
        private readonly Dictionary<KnownEvents, int> suspended = new Dictionary<KnownEvents, int>();

        public void SuspendEvent(KnownEvents e) { int n; suspended.TryGetValue(e, out n); suspended[e] = n + 1; }

        public void ResumeEvent(KnownEvents e) { int n; if (suspended.TryGetValue(e, out n) && n > 0) suspended[e] = n - 1; }
    }

    /// <summary>The grid's relations; a self reference nests each row under the row whose key equals its parent key.</summary>
    public class GridViewRelationCollection
    {
        private readonly RadGridView grid;
        internal GridViewRelationCollection(RadGridView grid) { this.grid = grid; }

        internal string ChildKeyField { get; private set; }
        internal string ParentKeyField { get; private set; }

        public int Count { get { return ChildKeyField == null ? 0 : 1; } }

        /// <summary>keyField: the row's own key; parentKeyField: the key of the row it nests under.</summary>
        public void AddSelfReference(GridViewTemplate template, string keyField, string parentKeyField)
        {
            // The template argument is ignored and a second call replaces the first relation, so
            // Count is at most 1, whereas Telerik's collection keeps every relation added, each
            // tied to its own template.
            ChildKeyField = keyField;
            ParentKeyField = parentKeyField;
            grid.RefreshView();
        }

        public void Clear()
        {
            ChildKeyField = ParentKeyField = null;
            grid.RefreshView();
        }
    }

    /// <summary>Turns typed filter text into a value of the column's type.</summary>
    public class RadDataConverter
    {
        public static RadDataConverter Instance { get; } = new RadDataConverter();

        public object Parse(GridViewColumn column, object value)
        {
            GridViewDataColumn c = column as GridViewDataColumn;
            Type t = c != null && c.Property != null ? Nullable.GetUnderlyingType(c.Property.PropertyType) ?? c.Property.PropertyType
                : column is GridViewDateTimeColumn ? typeof(DateTime) : column is GridViewCheckBoxColumn ? typeof(bool) : typeof(string);
            if (value == null || t.IsInstanceOfType(value)) return value;
            try { return Convert.ChangeType(value, t); } catch { return value; }
        }
    }
}
