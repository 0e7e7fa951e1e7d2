// Telerik UI for WinForms stand-in: RadGridView. It hosts a DataGridView (docked, borderless) as its view of the
// MasterTemplate: the DataGridView holds one row per shown row (those passing the filters, children under expanded
// parents of a self-reference relation) and one column per grid column; every cell is painted from its cell element
// after CellFormatting/ViewCellFormatting, rows after RowFormatting. Clicks, selection, editing, scrolling, the
// context menu and the mouse/keyboard/drag/paint events of the DataGridView are raised as the grid's own.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Telerik.WinControls.Data;

namespace Telerik.WinControls.UI
{
    public class RadGridView : RadControl
    {
        private static readonly Color SelectionBack = Color.FromArgb(205, 230, 247), LineColor = Color.FromArgb(226, 226, 226);
        private const int Indent = 16;

        private readonly GridHost dgv;
        private readonly ToolTip toolTip = new ToolTip();
        private List<GridViewRowInfo> view = new List<GridViewRowInfo>();
        private readonly Dictionary<GridViewRowInfo, int> levels = new Dictionary<GridViewRowInfo, int>();
        private readonly HashSet<GridViewRowInfo> parents = new HashSet<GridViewRowInfo>();
        private GridViewRowInfo headerRow;
        private int update, lastScroll;
        private bool viewDirty, columnsDirty, refreshPosted, heightsPosted, selectionPosted, syncing, painting;
        private Point downCell = new Point(-2, -2);
        private string shownTip;
        private Timer tipTimer;

        public RadGridView()
        {
            MasterTemplate = new MasterGridViewTemplate { Grid = this };
            Relations = new GridViewRelationCollection(this);
            TableElement = new GridTableElement(this);
            GridViewElement = new RadGridViewElement(this);
            dgv = new GridHost(this);
            Controls.Add(dgv);
            ApplySettings();
        }

        #region events
        public event GridViewCellEventHandler CellClick;
        public event GridViewCellEventHandler CellDoubleClick;
        public event GridViewCellEventHandler CellEndEdit;
        public event CellFormattingEventHandler CellFormatting;
        public event CellFormattingEventHandler ViewCellFormatting;
        public event RowFormattingEventHandler RowFormatting;
        public event ChildViewExpandedEventHandler ChildViewExpanded;
        public event ContextMenuOpeningEventHandler ContextMenuOpening;
        public event GridViewCustomFilteringEventHandler CustomFiltering;
        public event EventHandler SelectionChanged;
        #endregion

        #region model and settings
        public MasterGridViewTemplate MasterTemplate { get; }
        public GridViewRelationCollection Relations { get; }
        public GridTableElement TableElement { get; }
        public RadGridViewElement GridViewElement { get; }
        public GridViewColumnCollection Columns { get { return MasterTemplate.Columns; } }
        public GridViewRowCollection Rows { get { return MasterTemplate.Rows; } }
        public FilterDescriptorCollection FilterDescriptors { get { return MasterTemplate.FilterDescriptors; } }
        public int RowCount { get { return Rows.Count; } }
        public object DataSource { get { return MasterTemplate.DataSource; } set { MasterTemplate.DataSource = value; } }

        public bool AllowAddNewRow { get { return MasterTemplate.AllowAddNewRow; } set { MasterTemplate.AllowAddNewRow = value; } }
        public bool AllowCellContextMenu { get { return MasterTemplate.AllowCellContextMenu; } set { MasterTemplate.AllowCellContextMenu = value; } }
        public bool AllowColumnHeaderContextMenu { get { return MasterTemplate.AllowColumnHeaderContextMenu; } set { MasterTemplate.AllowColumnHeaderContextMenu = value; } }
        public bool AllowColumnResize { get { return MasterTemplate.AllowColumnResize; } set { MasterTemplate.AllowColumnResize = value; } }
        public bool AllowDeleteRow { get { return MasterTemplate.AllowDeleteRow; } set { MasterTemplate.AllowDeleteRow = value; } }
        public bool AllowDragToGroup { get { return MasterTemplate.AllowDragToGroup; } set { MasterTemplate.AllowDragToGroup = value; } }
        public bool AllowEditRow { get { return MasterTemplate.AllowEditRow; } set { MasterTemplate.AllowEditRow = value; } }
        public bool AllowMultiColumnSorting { get { return MasterTemplate.AllowMultiColumnSorting; } set { MasterTemplate.AllowMultiColumnSorting = value; } }
        public bool AllowRowResize { get { return MasterTemplate.AllowRowResize; } set { MasterTemplate.AllowRowResize = value; } }
        public bool AutoExpandGroups { get { return MasterTemplate.AutoExpandGroups; } set { MasterTemplate.AutoExpandGroups = value; } }
        public bool EnableCustomFiltering { get { return MasterTemplate.EnableCustomFiltering; } set { MasterTemplate.EnableCustomFiltering = value; } }
        public bool EnableCustomSorting { get { return MasterTemplate.EnableCustomSorting; } set { MasterTemplate.EnableCustomSorting = value; } }
        public bool EnableFiltering { get { return MasterTemplate.EnableFiltering; } set { MasterTemplate.EnableFiltering = value; } }
        public bool EnableGrouping { get { return MasterTemplate.EnableGrouping; } set { MasterTemplate.EnableGrouping = value; } }
        public bool EnableSorting { get { return MasterTemplate.EnableSorting; } set { MasterTemplate.EnableSorting = value; } }
        public ScrollState HorizontalScrollState { get { return MasterTemplate.HorizontalScrollState; } set { MasterTemplate.HorizontalScrollState = value; } }
        public bool MultiSelect { get { return MasterTemplate.MultiSelect; } set { MasterTemplate.MultiSelect = value; } }
        public RadGridViewNewRowEnterKeyMode NewRowEnterKeyMode { get { return MasterTemplate.NewRowEnterKeyMode; } set { MasterTemplate.NewRowEnterKeyMode = value; } }
        public bool ReadOnly { get { return MasterTemplate.ReadOnly; } set { MasterTemplate.ReadOnly = value; } }
        public GridViewSelectionMode SelectionMode { get { return MasterTemplate.SelectionMode; } set { MasterTemplate.SelectionMode = value; } }
        public bool ShowColumnHeaders { get { return MasterTemplate.ShowColumnHeaders; } set { MasterTemplate.ShowColumnHeaders = value; } }
        public bool ShowGroupPanel { get { return MasterTemplate.ShowGroupPanel; } set { MasterTemplate.ShowGroupPanel = value; } }
        public bool ShowGroupPanelScrollbars { get { return MasterTemplate.ShowGroupPanelScrollbars; } set { MasterTemplate.ShowGroupPanelScrollbars = value; } }
        public bool ShowGroupedColumns { get { return MasterTemplate.ShowGroupedColumns; } set { MasterTemplate.ShowGroupedColumns = value; } }
        public bool ShowNoDataText { get { return MasterTemplate.ShowNoDataText; } set { MasterTemplate.ShowNoDataText = value; } }
        public bool ShowRowHeaderColumn { get { return MasterTemplate.ShowRowHeaderColumn; } set { MasterTemplate.ShowRowHeaderColumn = value; } }

        public override bool AllowDrop { get { return base.AllowDrop; } set { base.AllowDrop = value; if (dgv != null) dgv.AllowDrop = value; } }

        /// <summary>The selected rows, in the order shown.</summary>
        public GridViewSelectedRowsCollection SelectedRows
        {
            get
            {
                EnsureView();
                List<GridViewRowInfo> sel = new List<GridViewRowInfo>();
                foreach (GridViewRowInfo r in view) if (r.IsSelected) sel.Add(r);
                return new GridViewSelectedRowsCollection(sel);
            }
        }

        internal GridViewRowInfo CurrentRowInfo { get; private set; }

        public void BeginUpdate() { update++; }

        public void EndUpdate()
        {
            if (update == 0 || --update > 0) return;
            if (columnsDirty) RebuildColumns();
            EnsureView();
        }

        public void ClearSelection()
        {
            EnsureView();
            bool any = false;
            foreach (GridViewRowInfo r in Rows.Items) { any |= r.IsSelected; r.IsSelected = false; }
            syncing = true;
            try { dgv.ClearSelection(); } finally { syncing = false; }
            dgv.Invalidate();
            if (any) SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Puts the template's settings and the grid element's colour on the DataGridView.</summary>
        internal void ApplySettings()
        {
            if (dgv == null) return;
            MasterGridViewTemplate t = MasterTemplate;
            dgv.ReadOnly = t.ReadOnly || !t.AllowEditRow;
            dgv.MultiSelect = t.MultiSelect;
            dgv.ColumnHeadersVisible = t.ShowColumnHeaders;
            dgv.RowHeadersVisible = t.ShowRowHeaderColumn;
            dgv.AllowUserToResizeColumns = t.AllowColumnResize;
            dgv.AllowUserToResizeRows = t.AllowRowResize;
            // AlwaysShow is treated like AutoHide: the DataGridView shows the horizontal bar only
            // when the columns overflow, whereas Telerik keeps the bar visible in that mode.
            dgv.ScrollBars = t.HorizontalScrollState == ScrollState.AlwaysHide ? ScrollBars.Vertical : ScrollBars.Both;
            dgv.ColumnHeadersHeight = t.TableHeaderHeight;
            Color back = GridViewElement.BackColor.IsEmpty ? Color.White : GridViewElement.BackColor;
            dgv.BackgroundColor = back;
            dgv.DefaultCellStyle.BackColor = back;
            dgv.Invalidate();
        }
        #endregion

        #region columns
        /// <summary>Recreates the DataGridView columns from Columns (and so its rows).</summary>
        internal void RebuildColumns()
        {
            if (update > 0) { columnsDirty = true; return; }
            columnsDirty = false;
            syncing = true;
            try
            {
                dgv.Rows.Clear();
                dgv.Columns.Clear();
                dgv.AutoSizeColumnsMode = MasterTemplate.AutoSizeColumnsMode == GridViewAutoSizeColumnsMode.Fill
                    ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
                foreach (GridViewDataColumn c in Columns)
                {
                    DataGridViewColumn dc = c is GridViewComboBoxColumn
                        ? new DataGridViewComboBoxColumn { FlatStyle = FlatStyle.Flat, DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing }
                        : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                    dc.SortMode = DataGridViewColumnSortMode.NotSortable;
                    dc.MinimumWidth = 2;
                    dgv.Columns.Add(dc);
                    ApplyColumn(c);
                }
            }
            finally { syncing = false; }
            view = new List<GridViewRowInfo>();
            RefreshView();
        }

        internal void ApplyColumn(GridViewColumn c)
        {
            int i = c.Index;
            if (i < 0 || i >= dgv.ColumnCount) return;
            DataGridViewColumn dc = dgv.Columns[i];
            bool was = syncing;
            syncing = true;
            try
            {
                dc.Name = c.Name ?? "";
                dc.HeaderText = c.HeaderText;
                dc.Visible = c.IsVisible;
                dc.ReadOnly = c.ReadOnly;
                dc.Resizable = c.AllowResize ? DataGridViewTriState.True : DataGridViewTriState.False;
                if (dgv.AutoSizeColumnsMode == DataGridViewAutoSizeColumnsMode.Fill) dc.FillWeight = Math.Max(1, Math.Min(1000, c.Width));
                else dc.Width = Math.Max(2, c.Width);
                dc.HeaderCell.Style.Alignment = CellAlignment(c.HeaderTextAlignment);
                DataGridViewComboBoxColumn combo = dc as DataGridViewComboBoxColumn;
                if (combo != null) combo.DataSource = ((GridViewComboBoxColumn)c).DataSource;
            }
            finally { syncing = was; }
        }

        private static DataGridViewContentAlignment CellAlignment(ContentAlignment a) { return (DataGridViewContentAlignment)(int)a; }

        private GridViewDataColumn FirstVisibleColumn()
        {
            foreach (GridViewDataColumn c in Columns) if (c.IsVisible) return c;
            return null;
        }
        #endregion

        #region the rows shown
        /// <summary>Rebuilds the shown rows (filters, hierarchy) and puts them on the DataGridView.</summary>
        internal void RefreshView()
        {
            viewDirty = true;
            if (update > 0) return;
            if (IsHandleCreated && !refreshPosted)
            {
                refreshPosted = true;
                BeginInvoke(new Action(EnsureView));
            }
        }

        /// <summary>Brings the DataGridView up to date with the model now, if anything changed.</summary>
        internal void EnsureView()
        {
            refreshPosted = false;
            if (!viewDirty || update > 0 || syncing || painting) return;
            viewDirty = false;
            syncing = true;
            try { BuildView(); } finally { syncing = false; }
            ShowView();
        }

        private void BuildView()
        {
            List<GridViewRowInfo> rows = Rows.Items;
            List<GridViewRowInfo> shown = new List<GridViewRowInfo>();
            levels.Clear();
            parents.Clear();
            if (Relations.Count == 0)
            {
                foreach (GridViewRowInfo r in rows) if (Passes(r)) { shown.Add(r); levels[r] = 0; }
            }
            else
            {
                Dictionary<string, GridViewRowInfo> byKey = new Dictionary<string, GridViewRowInfo>();
                foreach (GridViewRowInfo r in rows)
                {
                    string k = KeyOf(r, Relations.ChildKeyField);
                    if (k != null && !byKey.ContainsKey(k)) byKey[k] = r;
                }
                Dictionary<GridViewRowInfo, List<GridViewRowInfo>> kids = new Dictionary<GridViewRowInfo, List<GridViewRowInfo>>();
                List<GridViewRowInfo> roots = new List<GridViewRowInfo>();
                foreach (GridViewRowInfo r in rows)
                {
                    string pk = KeyOf(r, Relations.ParentKeyField);
                    GridViewRowInfo p;
                    if (pk != null && byKey.TryGetValue(pk, out p) && p != r)
                    {
                        List<GridViewRowInfo> l;
                        if (!kids.TryGetValue(p, out l)) kids[p] = l = new List<GridViewRowInfo>();
                        l.Add(r);
                        parents.Add(p);
                    }
                    else roots.Add(r);
                }
                HashSet<GridViewRowInfo> seen = new HashSet<GridViewRowInfo>();
                Action<List<GridViewRowInfo>, int> walk = null;
                walk = (list, level) =>
                {
                    foreach (GridViewRowInfo r in list)
                    {
                        if (!seen.Add(r) || !Passes(r)) continue;
                        shown.Add(r);
                        levels[r] = level;
                        List<GridViewRowInfo> l;
                        if (r.IsExpanded && kids.TryGetValue(r, out l)) walk(l, level + 1);
                    }
                };
                walk(roots, 0);
            }
            HashSet<GridViewRowInfo> inView = new HashSet<GridViewRowInfo>(shown);
            foreach (GridViewRowInfo r in rows) if (!inView.Contains(r)) r.IsSelected = false;
            if (CurrentRowInfo != null && !inView.Contains(CurrentRowInfo)) CurrentRowInfo = null;
            view = shown;
        }

        private string KeyOf(GridViewRowInfo r, string field)
        {
            GridViewDataColumn c = Columns.FindByField(field);
            object v = c == null ? null : r.GetCell(c).Value;
            return v == null || v is DBNull ? null : Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        /// <summary>The filters: the CustomFiltering handler when custom filtering is on, else every descriptor.</summary>
        private bool Passes(GridViewRowInfo r)
        {
            if (!MasterTemplate.EnableFiltering) return true;
            // Whenever the handler runs, the filter descriptors are skipped and only e.Visible
            // decides, whereas in Telerik a handler that leaves Handled false lets the built-in
            // filtering apply as well.
            if (MasterTemplate.EnableCustomFiltering && CustomFiltering != null)
            {
                GridViewCustomFilteringEventArgs e = new GridViewCustomFilteringEventArgs(r);
                CustomFiltering(this, e);
                return e.Visible;
            }
            foreach (FilterDescriptor d in FilterDescriptors)
            {
                GridViewDataColumn c = Columns[d.PropertyName] ?? Columns.FindByField(d.PropertyName);
                if (c != null && !d.Matches(r.GetCell(c).Value)) return false;
            }
            return true;
        }

        private void ShowView()
        {
            if (dgv.ColumnCount == 0) return;
            syncing = true;
            try
            {
                if (dgv.IsCurrentCellInEditMode) dgv.EndEdit();
                dgv.RowTemplate.Height = MasterTemplate.RowHeight;
                if (dgv.RowCount > view.Count + 20 || view.Count == 0)
                {
                    int first = dgv.FirstShownRow();
                    dgv.Rows.Clear();
                    if (view.Count > 0) dgv.Rows.Add(view.Count);
                    if (first > 0 && view.Count > 0) ScrollToRow(Math.Min(first, view.Count - 1));
                }
                while (dgv.RowCount > view.Count) dgv.Rows.RemoveAt(dgv.RowCount - 1);
                if (dgv.RowCount < view.Count) dgv.Rows.Add(view.Count - dgv.RowCount);
                ApplyHeights();
                // A grid that gets rows while none is current makes the first shown row current and selected.
                if (CurrentRowInfo == null && dgv.CurrentCell != null && dgv.CurrentCell.RowIndex >= 0 && dgv.CurrentCell.RowIndex < view.Count)
                {
                    CurrentRowInfo = view[dgv.CurrentCell.RowIndex];
                    bool any = false;
                    foreach (GridViewRowInfo r in view) any |= r.IsSelected;
                    if (!any) CurrentRowInfo.IsSelected = true;
                }
                for (int i = 0; i < view.Count; i++)
                {
                    bool sel = (dgv.Rows.GetRowState(i) & DataGridViewElementStates.Selected) != 0;
                    if (sel != view[i].IsSelected) dgv.Rows[i].Selected = view[i].IsSelected;
                }
            }
            finally { syncing = false; }
            dgv.Invalidate();
            CheckScroll();
        }

        private void ApplyHeights()
        {
            int n = Math.Min(view.Count, dgv.RowCount);
            for (int i = 0; i < n; i++)
            {
                int h = Math.Max(2, view[i].Height);
                if (dgv.Rows.SharedRow(i).Height != h) dgv.Rows[i].Height = h;
            }
        }

        internal void RowHeightChanged(GridViewRowInfo row)
        {
            if (!painting) { if (!viewDirty) ApplyHeights(); return; }
            if (heightsPosted || !IsHandleCreated) return;
            heightsPosted = true;
            BeginInvoke(new Action(() => { heightsPosted = false; bool was = syncing; syncing = true; try { ApplyHeights(); } finally { syncing = was; } }));
        }

        internal void RowExpandedChanged(GridViewRowInfo row)
        {
            RefreshView();
            EnsureView();
            ChildViewExpanded?.Invoke(this, new ChildViewExpandedEventArgs(row));
        }

        /// <summary>A value or look changed: repaint (and re-filter when filters are on).</summary>
        internal void InvalidateRows()
        {
            if (painting || dgv == null) return;
            if (MasterTemplate.EnableFiltering && !syncing) RefreshView();
            dgv.Invalidate();
        }

        private GridViewRowInfo RowAt(int index) { return index >= 0 && index < view.Count ? view[index] : null; }

        /// <summary>Index of the first shown row on screen and how many are (partly) on screen.</summary>
        private void DisplayedRange(out int first, out int count)
        {
            first = dgv.FirstShownRow();
            count = 0;
            if (first < 0 || first >= dgv.RowCount) { first = -1; return; }
            int large = ScrollLargeChange;
            for (int i = first, h = 0; i < dgv.RowCount && h < large; i++) { h += dgv.Rows.SharedRow(i).Height; count++; }
        }

        internal bool IsRowDisplayed(GridViewRowInfo row)
        {
            EnsureView();
            int first, count, i = view.IndexOf(row);
            DisplayedRange(out first, out count);
            return i >= 0 && first >= 0 && i >= first && i < first + count;
        }

        internal IEnumerable<GridRowElement> DisplayedRowElements()
        {
            EnsureView();
            List<GridRowElement> list = new List<GridRowElement>();
            int first, count;
            DisplayedRange(out first, out count);
            for (int i = Math.Max(0, first); i < first + count && i < view.Count; i++) list.Add(view[i].RowElement);
            return list;
        }
        #endregion

        #region vertical scroll (TableElement.VScrollBar)
        internal int ScrollValue
        {
            get
            {
                EnsureView();
                int first = dgv.FirstShownRow(), v = 0;
                for (int i = 0; i < first && i < dgv.RowCount; i++) v += dgv.Rows.SharedRow(i).Height;
                return v;
            }
            set
            {
                EnsureView();
                if (dgv.RowCount == 0) return;
                int acc = 0, i = 0;
                for (; i < dgv.RowCount - 1; i++)
                {
                    int h = dgv.Rows.SharedRow(i).Height;
                    if (acc + h > value) break;
                    acc += h;
                }
                ScrollToRow(i);
                CheckScroll();
            }
        }

        private void ScrollToRow(int index)
        {
            int offset = 0;
            for (int i = 0; i < index; i++) offset += dgv.Rows.SharedRow(i).Height;
            dgv.ScrollTo(index, offset);
        }

        internal int ScrollMaximum { get { EnsureView(); return dgv.Rows.GetRowsHeight(DataGridViewElementStates.Visible); } }

        internal int ScrollLargeChange
        {
            get { return Math.Max(1, dgv.ClientSize.Height - (dgv.ColumnHeadersVisible ? dgv.ColumnHeadersHeight : 0) - (dgv.HorizontalScrollBarShown() ? SystemInformation.HorizontalScrollBarHeight : 0)); }
        }

        private void CheckScroll()
        {
            int v = ScrollValue;
            if (v == lastScroll) return;
            lastScroll = v;
            TableElement.VScrollBar.OnValueChanged();
        }
        #endregion

        #region painting
        private void PaintRow(DataGridViewRowPrePaintEventArgs e)
        {
            GridViewRowInfo row = RowAt(e.RowIndex);
            if (row == null || RowFormatting == null) return;
            painting = true;
            try { RowFormatting(this, new RowFormattingEventArgs(row.RowElement)); }
            catch (Exception) { }
            finally { painting = false; }
        }

        private void PaintCell(DataGridViewCellPaintingEventArgs e)
        {
            GridViewRowInfo row = RowAt(e.RowIndex);
            // Only data cells reach the formatting events here, because a header has row index -1
            // and RowAt gives null for it; Telerik raises ViewCellFormatting for header and other
            // non-data cells too.
            if (row == null || e.ColumnIndex < 0 || e.ColumnIndex >= Columns.Count) return;
            GridViewDataColumn col = Columns[e.ColumnIndex];
            GridDataCellElement cell = row.GetCellElement(col);
            GridViewCellInfo info = row.GetCell(col);
            painting = true;
            try
            {
                object value = info.Value;
                if (col is GridViewImageColumn) cell.Image = value as Image;
                cell.Text = value == null || value is DBNull || value is Image || col is GridViewCheckBoxColumn ? "" : Convert.ToString(value, CultureInfo.CurrentCulture);
                CellFormattingEventArgs args = new CellFormattingEventArgs(cell);
                ViewCellFormatting?.Invoke(this, args);
                CellFormatting?.Invoke(this, args);
            }
            catch (Exception) { }
            finally { painting = false; }

            Graphics g = e.Graphics;
            Rectangle b = e.CellBounds;
            Color back = row.IsSelected ? SelectionBack : info.HasStyle ? info.Style.BackColor : dgv.BackgroundColor;
            using (SolidBrush br = new SolidBrush(back)) g.FillRectangle(br, b);
            Rectangle content = b;
            if (Relations.Count > 0 && col == FirstVisibleColumn())
            {
                int x = b.X + (levels.ContainsKey(row) ? levels[row] : 0) * Indent;
                if (parents.Contains(row))
                {
                    Rectangle box = new Rectangle(x + 3, b.Y + (b.Height - 9) / 2, 8, 8);
                    using (Pen p = new Pen(Color.Gray))
                    {
                        g.DrawRectangle(p, box);
                        g.DrawLine(p, box.X + 2, box.Y + 4, box.Right - 2, box.Y + 4);
                        if (!row.IsExpanded) g.DrawLine(p, box.X + 4, box.Y + 2, box.X + 4, box.Bottom - 2);
                    }
                }
                content = Rectangle.FromLTRB(Math.Min(b.Right, x + Indent), b.Top, b.Right, b.Bottom);
            }
            if (col is GridViewCheckBoxColumn)
            {
                object v = info.Value;
                bool on = v is bool ? (bool)v : v != null && !(v is DBNull) && string.Equals(v.ToString(), "true", StringComparison.OrdinalIgnoreCase);
                Rectangle box = RadElement.Align(content, new Size(13, 13), ContentAlignment.MiddleCenter);
                ControlPaint.DrawCheckBox(g, box, ButtonState.Flat | (on ? ButtonState.Checked : ButtonState.Normal));
            }
            else cell.Paint(g, content);
            if (!cell.DrawBorder)
                using (Pen p = new Pen(LineColor)) g.DrawLine(p, b.Left, b.Bottom - 1, b.Right - 1, b.Bottom - 1);
            e.Handled = true;
        }

        private bool HitsExpander(int rowIndex, int columnIndex, Point inCell)
        {
            GridViewRowInfo row = RowAt(rowIndex);
            if (row == null || Relations.Count == 0 || !parents.Contains(row) || columnIndex < 0 || Columns[columnIndex] != FirstVisibleColumn()) return false;
            int x = (levels.ContainsKey(row) ? levels[row] : 0) * Indent;
            return inCell.X >= x && inCell.X < x + Indent;
        }

        private static string TipAt(RadElement e, Point p)
        {
            if (e.Visibility != ElementVisibility.Visible || !e.ControlBoundingRectangle.Contains(p)) return null;
            for (int i = e.Children.Count - 1; i >= 0; i--)
            {
                string t = TipAt(e.Children[i], p);
                if (t != null) return t;
            }
            LightVisualElement l = e as LightVisualElement;
            return l == null ? null : l.GetToolTipText();
        }

        /// <summary>Shows the tooltip of what is under the mouse after a short hover (hides it when that changes).</summary>
        private void ShowTip(string tip)
        {
            if (tip == "") tip = null;
            if (tip == shownTip) return;
            shownTip = tip;
            toolTip.Hide(dgv);
            if (tipTimer == null)
            {
                tipTimer = new Timer { Interval = 500 };
                tipTimer.Tick += (s, e) =>
                {
                    tipTimer.Stop();
                    if (shownTip == null || dgv.IsDisposed) return;
                    Point p = dgv.PointToClient(MousePosition);
                    toolTip.Show(shownTip, dgv, p.X + 12, p.Y + 18, 5000);
                };
            }
            tipTimer.Stop();
            if (tip != null) tipTimer.Start();
        }
        #endregion

        #region events of the DataGridView
        private GridViewCellEventArgs CellArgs(int rowIndex, int columnIndex)
        {
            GridViewColumn col = columnIndex >= 0 && columnIndex < Columns.Count ? Columns[columnIndex] : null;
            GridViewRowInfo row = rowIndex < 0 ? headerRow ?? (headerRow = new GridViewTableHeaderRowInfo(MasterTemplate)) : RowAt(rowIndex);
            return row == null || col == null ? null : new GridViewCellEventArgs(row, col, rowIndex, columnIndex);
        }

        /// <summary>Takes the DataGridView's selection into the rows; the event is raised once the selection settled
        /// (a click passes through several intermediate states).</summary>
        private void OnDgvSelectionChanged()
        {
            if (syncing) return;
            for (int i = 0; i < view.Count && i < dgv.RowCount; i++)
                view[i].IsSelected = (dgv.Rows.GetRowState(i) & DataGridViewElementStates.Selected) != 0;
            CurrentRowInfo = dgv.CurrentCell == null ? null : RowAt(dgv.CurrentCell.RowIndex);
            if (!IsHandleCreated) { SelectionChanged?.Invoke(this, EventArgs.Empty); return; }
            if (selectionPosted) return;
            selectionPosted = true;
            BeginInvoke(new Action(() => { selectionPosted = false; SelectionChanged?.Invoke(this, EventArgs.Empty); }));
        }

        /// <summary>A left click (button released on the cell it was pressed on): the expander, check box or combo
        /// of the cell act, then CellClick.</summary>
        private void OnDgvCellMouseUp(DataGridViewCellMouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || e.ColumnIndex < 0 || e.RowIndex < 0 || e.RowIndex != downCell.Y || e.ColumnIndex != downCell.X) return;
            if (CellAction(e)) return;
            RaiseCellEvent(CellClick, e.RowIndex, e.ColumnIndex);
        }

        /// <summary>Raises a cell event (header cells: RowIndex -1).</summary>
        private void RaiseCellEvent(GridViewCellEventHandler handler, int rowIndex, int columnIndex)
        {
            GridViewCellEventArgs a = CellArgs(rowIndex, columnIndex);
            if (a != null && handler != null) handler(this, a);
        }

        private bool CellAction(DataGridViewCellMouseEventArgs e)
        {
            GridViewRowInfo row = RowAt(e.RowIndex);
            if (row == null) return true;
            if (HitsExpander(e.RowIndex, e.ColumnIndex, e.Location)) { row.IsExpanded = !row.IsExpanded; return true; }
            GridViewDataColumn col = Columns[e.ColumnIndex];
            GridViewCellInfo info = row.GetCell(col);
            if (col is GridViewCheckBoxColumn && !MasterTemplate.ReadOnly && !col.ReadOnly && !info.ReadOnly)
                info.Value = !(info.Value is bool && (bool)info.Value);
            else if (col is GridViewComboBoxColumn && !dgv.ReadOnly && !col.ReadOnly && !info.ReadOnly)
            {
                dgv.CurrentCell = dgv[e.ColumnIndex, e.RowIndex];
                if (dgv.BeginEdit(true))
                    BeginInvoke(new Action(() => { ComboBox cb = dgv.EditingControl as ComboBox; if (cb != null) cb.DroppedDown = true; }));
            }
            return false;
        }

        private void OnDgvCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            GridViewRowInfo row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex < 0) { e.Cancel = true; return; }
            GridViewCellInfo info = row.GetCell(Columns[e.ColumnIndex]);
            if (info.ReadOnly || Columns[e.ColumnIndex] is GridViewCheckBoxColumn) { e.Cancel = true; return; }
            bool was = syncing;
            syncing = true;
            try { dgv[e.ColumnIndex, e.RowIndex].Value = info.Value; } finally { syncing = was; }
        }

        private void OnDgvCellEndEdit(DataGridViewCellEventArgs e)
        {
            GridViewRowInfo row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex < 0) return;
            row.GetCell(Columns[e.ColumnIndex]).Value = dgv[e.ColumnIndex, e.RowIndex].Value;
            CellEndEdit?.Invoke(this, CellArgs(e.RowIndex, e.ColumnIndex));
        }

        private void OnDgvCellMouseMove(DataGridViewCellMouseEventArgs e)
        {
            GridViewRowInfo row = RowAt(e.RowIndex);
            if (row == null || e.ColumnIndex < 0) { ShowTip(null); return; }
            Rectangle r = dgv.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false);
            Point p = new Point(r.X + e.X, r.Y + e.Y);
            ShowTip(TipAt(row.GetCellElement(Columns[e.ColumnIndex]), p) ?? row.RowElement.ToolTipText);
        }

        /// <summary>Right button: the row under the mouse becomes selected (unless already), then ContextMenuOpening and the menu.</summary>
        private void OnDgvRightButton(MouseEventArgs e, bool up)
        {
            DataGridView.HitTestInfo hit = dgv.HitTest(e.X, e.Y);
            if (!up)
            {
                GridViewRowInfo row = RowAt(hit.RowIndex);
                if (row != null && !row.IsSelected)
                {
                    dgv.ClearSelection();
                    DataGridViewColumn c = dgv.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
                    if (c != null) dgv.CurrentCell = dgv[c.Index, hit.RowIndex];
                    dgv.Rows[hit.RowIndex].Selected = true;
                }
                return;
            }
            ContextMenuStrip menu = ContextMenuStrip;
            // With no ContextMenuStrip set, ContextMenuOpening is not raised and no menu opens,
            // whereas Telerik's grid raises it for its built-in menu and passes that menu in the
            // event args for the handler to change or replace.
            if (menu == null) return;
            ContextMenuOpeningEventArgs a = new ContextMenuOpeningEventArgs();
            ContextMenuOpening?.Invoke(this, a);
            if (!a.Cancel) menu.Show(dgv, e.Location);
        }
        #endregion

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // Mono creates the form's BindingContext on first use and rebinds the DataGridView then, which ends an edit
            // that a combo cell is starting; creating it now keeps that from happening mid-edit.
            if (BindingContext == null) BindingContext = new BindingContext();
            if (viewDirty) RefreshView();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x7B) return; // WM_CONTEXTMENU: the menu is opened from the right-button handling above
            base.WndProc(ref m);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { toolTip.Dispose(); if (tipTimer != null) tipTimer.Dispose(); }
            base.Dispose(disposing);
        }

        /// <summary>The DataGridView that shows the grid; it reports its input and paint to the grid.</summary>
        private sealed class GridHost : DataGridView
        {
            private readonly RadGridView owner;

            public GridHost(RadGridView owner)
            {
                this.owner = owner;
                Dock = DockStyle.Fill;
                BorderStyle = BorderStyle.None;
                DoubleBuffered = true;
                AllowUserToAddRows = false;
                AllowUserToDeleteRows = false;
                AllowUserToOrderColumns = false;
                // Rows are always selected whole, because the template's SelectionMode, including
                // CellSelect, is never applied here; Telerik selects single cells in CellSelect
                // mode.
                SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                ShowCellToolTips = false;
                EnableHeadersVisualStyles = false;
                CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;
                ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
                RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
                RowHeadersWidth = 22;
                GridColor = LineColor;
                ColumnHeadersDefaultCellStyle.BackColor = Color.White;
                ColumnHeadersDefaultCellStyle.SelectionBackColor = Color.White;
                RowHeadersDefaultCellStyle.BackColor = Color.White;
                DefaultCellStyle.SelectionBackColor = SelectionBack;
                DefaultCellStyle.SelectionForeColor = Color.Black;

                CellPainting += (s, e) => owner.PaintCell(e);
                RowPrePaint += (s, e) => owner.PaintRow(e);
                SelectionChanged += (s, e) => owner.OnDgvSelectionChanged();
                CurrentCellChanged += (s, e) => { if (!owner.syncing && CurrentCell != null) owner.CurrentRowInfo = owner.RowAt(CurrentCell.RowIndex); };
                CellMouseDown += (s, e) => owner.downCell = new Point(e.ColumnIndex, e.RowIndex);
                CellMouseUp += (s, e) => owner.OnDgvCellMouseUp(e);
                ColumnHeaderMouseClick += (s, e) => { if (e.Button == MouseButtons.Left) owner.RaiseCellEvent(owner.CellClick, -1, e.ColumnIndex); };
                ColumnHeaderMouseDoubleClick += (s, e) => owner.RaiseCellEvent(owner.CellDoubleClick, -1, e.ColumnIndex);
                CellDoubleClick += (s, e) =>
                {
                    if (e.RowIndex < 0 || owner.HitsExpander(e.RowIndex, e.ColumnIndex, PointToClient(MousePosition) - (Size)GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, false).Location)) return;
                    owner.RaiseCellEvent(owner.CellDoubleClick, e.RowIndex, e.ColumnIndex);
                };
                CellBeginEdit += (s, e) => owner.OnDgvCellBeginEdit(e);
                CellEndEdit += (s, e) => owner.OnDgvCellEndEdit(e);
                CellMouseMove += (s, e) => owner.OnDgvCellMouseMove(e);
                CellMouseLeave += (s, e) => owner.ShowTip(null);
                ColumnWidthChanged += (s, e) => { if (!owner.syncing && e.Column.Index < owner.Columns.Count) owner.Columns[e.Column.Index].SetActualWidth(e.Column.Width); };
                Scroll += (s, e) => owner.CheckScroll();
                DataError += (s, e) => e.ThrowException = false;
            }

            public bool HorizontalScrollBarShown() { return HorizontalScrollBar.Visible; }

            // Mono's DataGridView scrolls only from its scroll bar's Scroll handler, not from FirstDisplayedScrollingRowIndex,
            // and that property does not follow its scrolling (its first_row_index does).
            private static readonly MethodInfo monoVScroll = typeof(DataGridView).GetMethod("OnVScrollBarScroll", BindingFlags.NonPublic | BindingFlags.Instance);
            private static readonly MethodInfo monoRefreshBars = typeof(DataGridView).GetMethod("RefreshScrollBars", BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null);
            private static readonly FieldInfo monoFirstRow = typeof(DataGridView).GetField("first_row_index", BindingFlags.NonPublic | BindingFlags.Instance);

            /// <summary>Index of the first row on screen (-1 without rows).</summary>
            public int FirstShownRow()
            {
                if (RowCount == 0) return -1;
                return monoFirstRow != null ? (int)monoFirstRow.GetValue(this) : FirstDisplayedScrollingRowIndex;
            }

            /// <summary>Scrolls so that row index (whose top is offset pixels down) is the first on screen.</summary>
            public void ScrollTo(int index, int offset)
            {
                try { FirstDisplayedScrollingRowIndex = index; } catch (InvalidOperationException) { }
                if (VerticalScrollingOffset == offset || monoVScroll == null) return;
                if (monoRefreshBars != null) monoRefreshBars.Invoke(this, null);
                ScrollBar v = VerticalScrollBar;
                int val = Math.Max(v.Minimum, Math.Min(offset, v.Maximum - v.LargeChange + 1));
                v.Value = val;
                monoVScroll.Invoke(this, new object[] { v, new ScrollEventArgs(ScrollEventType.ThumbPosition, val, ScrollOrientation.VerticalScroll) });
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Right) owner.OnDgvRightButton(e, false);
                base.OnMouseDown(e);
                owner.OnMouseDown(e);
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                base.OnMouseUp(e);
                owner.OnMouseUp(e);
                if (e.Button == MouseButtons.Right) owner.OnDgvRightButton(e, true);
            }

            protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); owner.OnMouseMove(e); }
            protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); owner.OnMouseClick(e); }
            protected override void OnMouseDoubleClick(MouseEventArgs e) { base.OnMouseDoubleClick(e); owner.OnMouseDoubleClick(e); }
            protected override void OnClick(EventArgs e) { base.OnClick(e); owner.OnClick(e); }
            protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); owner.OnDoubleClick(e); }
            protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); owner.OnKeyDown(e); }
            protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); owner.OnKeyUp(e); }
            protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); owner.OnKeyPress(e); }
            protected override void OnDragEnter(DragEventArgs e) { base.OnDragEnter(e); owner.OnDragEnter(e); }
            protected override void OnDragOver(DragEventArgs e) { base.OnDragOver(e); owner.OnDragOver(e); }
            protected override void OnDragDrop(DragEventArgs e) { base.OnDragDrop(e); owner.OnDragDrop(e); }
            protected override void OnDragLeave(EventArgs e) { base.OnDragLeave(e); owner.OnDragLeave(e); }
            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                owner.OnPaint(e);
                if (IsHandleCreated) BeginInvoke(new Action(owner.CheckScroll));
            }

            protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); owner.CheckScroll(); }

            /// <summary>Enter (outside editing) does not move to the next row; it reaches the grid as its KeyPress '\r'.</summary>
            protected override bool ProcessDialogKey(Keys keyData)
            {
                if ((keyData & Keys.KeyCode) == Keys.Enter && !IsCurrentCellInEditMode) return false;
                return base.ProcessDialogKey(keyData);
            }

            protected override bool ProcessDataGridViewKey(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter && !IsCurrentCellInEditMode) return true;
                return base.ProcessDataGridViewKey(e);
            }

            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 0x7B) return; // WM_CONTEXTMENU: opened by OnMouseUp
                base.WndProc(ref m);
            }
        }
    }
}
