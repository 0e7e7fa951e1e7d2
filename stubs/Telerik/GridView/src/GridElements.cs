// Telerik UI for WinForms stand-in: the grid's visual elements (GridViewCellElement, GridCellElement,
// GridDataCellElement, GridRowElement, GridDataRowElement, GridTableElement, RadGridViewElement, RadScrollBarElement)
// and its event arguments/handlers. A cell element belongs to one cell; RadGridView fills it from the value and
// raises CellFormatting before painting it into that cell of its DataGridView, so the settings a handler makes
// (colours, font, image, text, borders, child elements, tooltip) are what the cell shows.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace Telerik.WinControls.UI
{
    /// <summary>Base of the grid's cell elements (its static XxxProperty keys are LightVisualElement's).</summary>
    public class GridViewCellElement : LightVisualElement { }

    public class GridCellElement : GridViewCellElement
    {
        internal GridCellElement(GridViewRowInfo row, GridViewDataColumn column) { RowInfo = row; ColumnInfo = column; }

        private RadGridView Grid { get { return RowInfo.Template == null ? null : RowInfo.Template.Grid; } }

        public GridViewRowInfo RowInfo { get; }
        public GridViewDataColumn ColumnInfo { get; }
        public bool IsSelected { get { return RowInfo.IsSelected; } }
        public bool IsCurrentRow { get { RadGridView g = Grid; return g != null && g.CurrentRowInfo == RowInfo; } }
        public GridRowElement RowElement { get { return RowInfo.RowElement; } }

        /// <summary>The cell's value (writing stores it in the row).</summary>
        public object Value { get { return RowInfo.GetCell(ColumnInfo).Value; } set { RowInfo.GetCell(ColumnInfo).Value = value; } }

        /// <summary>Unset font/colours/alignment come from the grid, its table element and the column.</summary>
        protected override object GetDefaultValue(RadProperty property)
        {
            RadGridView g = Grid;
            if (g != null)
            {
                if (property == FontProperty) return g.Font;
                if (property == ForeColorProperty) return g.TableElement.ForeColor.IsEmpty ? g.ForeColor : g.TableElement.ForeColor;
            }
            if (property == TextAlignmentProperty) return ColumnInfo.TextAlignment;
            if (property == ImageAlignmentProperty && ColumnInfo is GridViewImageColumn) return ColumnInfo.TextAlignment;
            return base.GetDefaultValue(property);
        }

        protected override void OnPropertyChanged(RadProperty property)
        {
            RadGridView g = Grid;
            if (g != null) g.InvalidateRows();
        }
    }

    public class GridDataCellElement : GridCellElement
    {
        internal GridDataCellElement(GridViewRowInfo row, GridViewDataColumn column) : base(row, column) { }

        public GridViewDataColumn Data { get { return ColumnInfo; } }
    }

    public class GridRowElement : LightVisualElement
    {
        internal GridRowElement(GridViewRowInfo row) { Data = row; }

        public GridViewRowInfo Data { get; }

        /// <summary>The cell elements of the row's visible columns.</summary>
        public IEnumerable<GridCellElement> VisualCells
        {
            get
            {
                if (Data.Template == null) yield break;
                foreach (GridViewDataColumn c in new List<GridViewDataColumn>(Data.Template.Columns))
                    if (c.IsVisible) yield return Data.GetCellElement(c);
            }
        }
    }

    public class GridDataRowElement : GridRowElement
    {
        internal GridDataRowElement(GridViewRowInfo row) : base(row) { }
    }

    /// <summary>The table part of the grid: row heights, the vertical scroll bar and the elements of the rows on screen.</summary>
    public class GridTableElement : LightVisualElement
    {
        private readonly RadGridView grid;

        internal GridTableElement(RadGridView grid) { this.grid = grid; VScrollBar = new RadScrollBarElement(grid); }

        public RadScrollBarElement VScrollBar { get; }
        public int RowHeight { get { return grid.MasterTemplate.RowHeight; } set { grid.MasterTemplate.RowHeight = value; } }
        public int TableHeaderHeight { get { return grid.MasterTemplate.TableHeaderHeight; } set { grid.MasterTemplate.TableHeaderHeight = value; } }
        public IEnumerable<GridRowElement> VisualRows { get { return grid.DisplayedRowElements(); } }

        public void BeginUpdate() { grid.BeginUpdate(); }
        public void EndUpdate(bool performUpdate = true) { grid.EndUpdate(); }

        /// <summary>The element of that cell while its row is on screen, else null.</summary>
        public GridCellElement GetCellElement(GridViewRowInfo row, GridViewColumn column)
        {
            GridViewDataColumn c = column as GridViewDataColumn;
            return c != null && grid.IsRowDisplayed(row) ? row.GetCellElement(c) : null;
        }

        public GridRowElement GetRowElement(GridViewRowInfo row) { return grid.IsRowDisplayed(row) ? row.RowElement : null; }

        protected override void OnPropertyChanged(RadProperty property) { grid.InvalidateRows(); }
    }

    /// <summary>The grid's outer element; its BackColor is the grid's background.</summary>
    public class RadGridViewElement : LightVisualElement
    {
        private readonly RadGridView grid;
        internal RadGridViewElement(RadGridView grid) { this.grid = grid; }
        protected override void OnPropertyChanged(RadProperty property) { grid.ApplySettings(); }
    }

    /// <summary>The table's vertical scroll bar in pixels: Value is the height scrolled past, Maximum the height of all rows,
    /// LargeChange the height on screen. ValueChanged fires whenever the table scrolls.</summary>
    public class RadScrollBarElement
    {
        private readonly RadGridView grid;
        internal RadScrollBarElement(RadGridView grid) { this.grid = grid; }

        public event EventHandler ValueChanged;

        public int Value { get { return grid.ScrollValue; } set { grid.ScrollValue = value; } }
        public int Maximum { get { return grid.ScrollMaximum; } }
        public int LargeChange { get { return grid.ScrollLargeChange; } }
        public ElementVisibility Visibility { get { return Maximum > LargeChange ? ElementVisibility.Visible : ElementVisibility.Hidden; } }

        internal void OnValueChanged() { ValueChanged?.Invoke(this, EventArgs.Empty); }
    }

    #region event arguments and handlers
    public class CellFormattingEventArgs : EventArgs
    {
        internal CellFormattingEventArgs(GridCellElement cell) { CellElement = cell; }
        public GridCellElement CellElement { get; }
        public GridViewRowInfo Row { get { return CellElement.RowInfo; } }
        public GridViewColumn Column { get { return CellElement.ColumnInfo; } }
    }

    public delegate void CellFormattingEventHandler(object sender, CellFormattingEventArgs e);

    public class RowFormattingEventArgs : EventArgs
    {
        internal RowFormattingEventArgs(GridRowElement row) { RowElement = row; }
        public GridRowElement RowElement { get; }
    }

    public delegate void RowFormattingEventHandler(object sender, RowFormattingEventArgs e);

    public class GridViewCellEventArgs : EventArgs
    {
        internal GridViewCellEventArgs(GridViewRowInfo row, GridViewColumn column, int rowIndex, int columnIndex)
        {
            Row = row; Column = column; RowIndex = rowIndex; ColumnIndex = columnIndex;
        }

        public GridViewRowInfo Row { get; }
        public GridViewColumn Column { get; }
        /// <summary>Position of the row among the rows shown (-1: the header row).</summary>
        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public object Value
        {
            get
            {
                GridViewDataColumn c = Column as GridViewDataColumn;
                return Row == null || c == null || Row.Template == null ? null : Row.GetCell(c).Value;
            }
        }
    }

    public delegate void GridViewCellEventHandler(object sender, GridViewCellEventArgs e);

    public class GridViewCustomFilteringEventArgs : EventArgs
    {
        internal GridViewCustomFilteringEventArgs(GridViewRowInfo row) { Row = row; Visible = true; }
        public GridViewRowInfo Row { get; }
        /// <summary>Whether the row stays visible (starts true).</summary>
        public bool Visible { get; set; }
    }

    public delegate void GridViewCustomFilteringEventHandler(object sender, GridViewCustomFilteringEventArgs e);

    public class ChildViewExpandedEventArgs : EventArgs
    {
        internal ChildViewExpandedEventArgs(GridViewRowInfo row) { ParentRow = row; }
        public GridViewRowInfo ParentRow { get; }
        public bool IsExpanded { get { return ParentRow.IsExpanded; } }
    }

    public delegate void ChildViewExpandedEventHandler(object sender, ChildViewExpandedEventArgs e);

    /// <summary>Raised before the grid's context menu opens; Cancel keeps it closed.</summary>
    public class ContextMenuOpeningEventArgs : CancelEventArgs { }

    public delegate void ContextMenuOpeningEventHandler(object sender, ContextMenuOpeningEventArgs e);
    #endregion
}
