// Telerik UI for WinForms stand-in: the grid's filter model (Telerik.WinControls.Data FilterDescriptor,
// FilterOperator, FilterDescriptorCollection). A descriptor tests one property of a row; the grid hides rows
// for which any descriptor fails and re-filters whenever the collection changes.
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Telerik.WinControls.Data
{
    /// <summary>
    /// Unlike this stub's enum, Telerik's FilterOperator also has IsLike and IsNotLike, so the
    /// numeric values of the members here need not match the library's.
    /// </summary>
    public enum FilterOperator
    {
        None, IsEqualTo, IsNotEqualTo, IsLessThan, IsLessThanOrEqualTo, IsGreaterThan, IsGreaterThanOrEqualTo,
        Contains, NotContains, StartsWith, EndsWith, IsNull, IsNotNull
    }

    public class FilterDescriptor
    {
        public FilterDescriptor() { }

        public FilterDescriptor(string propertyName, FilterOperator filterOperator, object value)
        {
            PropertyName = propertyName; Operator = filterOperator; Value = value;
        }

        public string PropertyName { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }

        /// <summary>True when the row value passes this descriptor (None lets everything pass).</summary>
        public bool Matches(object rowValue)
        {
            if (rowValue is DBNull) rowValue = null;
            switch (Operator)
            {
                case FilterOperator.None: return true;
                case FilterOperator.IsNull: return rowValue == null;
                case FilterOperator.IsNotNull: return rowValue != null;
                case FilterOperator.Contains:
                case FilterOperator.NotContains:
                case FilterOperator.StartsWith:
                case FilterOperator.EndsWith:
                    string s = Convert.ToString(rowValue, CultureInfo.CurrentCulture) ?? "";
                    string v = Convert.ToString(Value, CultureInfo.CurrentCulture) ?? "";
                    CompareInfo ci = CultureInfo.CurrentCulture.CompareInfo;
                    if (Operator == FilterOperator.StartsWith) return ci.IsPrefix(s, v, CompareOptions.IgnoreCase);
                    if (Operator == FilterOperator.EndsWith) return ci.IsSuffix(s, v, CompareOptions.IgnoreCase);
                    bool has = ci.IndexOf(s, v, CompareOptions.IgnoreCase) >= 0;
                    return Operator == FilterOperator.Contains ? has : !has;
            }
            if (rowValue == null || Value == null)
            {
                bool same = rowValue == null && Value == null;
                return Operator == FilterOperator.IsEqualTo ? same : Operator == FilterOperator.IsNotEqualTo && !same;
            }
            int c = Compare(rowValue, Value);
            switch (Operator)
            {
                case FilterOperator.IsEqualTo: return c == 0;
                case FilterOperator.IsNotEqualTo: return c != 0;
                case FilterOperator.IsLessThan: return c < 0;
                case FilterOperator.IsLessThanOrEqualTo: return c <= 0;
                case FilterOperator.IsGreaterThan: return c > 0;
                default: return c >= 0;
            }
        }

        /// <summary>Compares after bringing the row value to the descriptor value's type (e.g. a date held as text).</summary>
        private static int Compare(object rowValue, object value)
        {
            object a = rowValue;
            if (a.GetType() != value.GetType())
            {
                try { a = Convert.ChangeType(rowValue, value.GetType(), CultureInfo.CurrentCulture); }
                catch { return string.Compare(Convert.ToString(rowValue), Convert.ToString(value), StringComparison.CurrentCulture); }
            }
            IComparable ca = a as IComparable;
            return ca != null ? ca.CompareTo(value) : string.Compare(a.ToString(), value.ToString(), StringComparison.CurrentCulture);
        }
    }

    /// <summary>The grid's filters; Changed fires after each edit, or once at EndUpdate.</summary>
    public class FilterDescriptorCollection : Collection<FilterDescriptor>
    {
        private int updating;
        private bool pending;

        public event EventHandler Changed;

        public void BeginUpdate() { updating++; }

        public void EndUpdate()
        {
            if (updating > 0) updating--;
            if (updating == 0 && pending) OnChanged();
        }

        /// <summary>Removes every descriptor of that property; true when one was removed.</summary>
        public bool Remove(string propertyName)
        {
            bool removed = false;
            BeginUpdate();
            for (int i = Count - 1; i >= 0; i--)
                if (string.Equals(this[i].PropertyName, propertyName, StringComparison.OrdinalIgnoreCase)) { RemoveAt(i); removed = true; }
            EndUpdate();
            return removed;
        }

        protected override void InsertItem(int index, FilterDescriptor item) { base.InsertItem(index, item); OnChanged(); }
        protected override void SetItem(int index, FilterDescriptor item) { base.SetItem(index, item); OnChanged(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); OnChanged(); }
        protected override void ClearItems() { base.ClearItems(); OnChanged(); }

        private void OnChanged()
        {
            if (updating > 0) { pending = true; return; }
            pending = false;
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
