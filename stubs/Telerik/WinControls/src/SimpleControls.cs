// Telerik UI for WinForms stand-in: the plain input controls on their WinForms counterparts
// (RadTextBox on TextBox, RadCheckBox on CheckBox, RadPanel on Panel, RadDropDownList hosting a ComboBox).
using System;
using System.Drawing;
using System.Windows.Forms;
using Telerik.WinControls.Enumerations;
using Telerik.WinControls.UI.Data;

namespace Telerik.WinControls.Enumerations
{
    public enum ToggleState { Off, On, Indeterminate }
}

namespace Telerik.WinControls.UI.Data
{
    /// <summary>The new position (selected index) of a list.</summary>
    public class PositionChangedEventArgs : EventArgs
    {
        public PositionChangedEventArgs(int position) { Position = position; }
        public int Position { get; }
    }

    public delegate void PositionChangedEventHandler(object sender, PositionChangedEventArgs e);
}

namespace Telerik.WinControls.UI
{
    public class StateChangedEventArgs : EventArgs
    {
        public StateChangedEventArgs(ToggleState toggleState) { ToggleState = toggleState; }
        public ToggleState ToggleState { get; }
    }

    public delegate void StateChangedEventHandler(object sender, StateChangedEventArgs args);

    public class RadTextBox : TextBox
    {
        public string ThemeName { get; set; }
    }

    public class RadPanel : Panel
    {
    }

    /// <summary>A check box raising ToggleStateChanged whenever its check state changes.</summary>
    public class RadCheckBox : CheckBox
    {
        public event StateChangedEventHandler ToggleStateChanged;

        public ContentAlignment CheckAlignment { get { return CheckAlign; } set { CheckAlign = value; } }

        public ContentAlignment TextAlignment { get { return TextAlign; } set { TextAlign = value; } }

        protected override void OnCheckStateChanged(EventArgs e)
        {
            base.OnCheckStateChanged(e);
            ToggleState state = CheckState == CheckState.Checked ? ToggleState.On : CheckState == CheckState.Indeterminate ? ToggleState.Indeterminate : ToggleState.Off;
            ToggleStateChanged?.Invoke(this, new StateChangedEventArgs(state));
        }
    }

    public enum RadDropDownStyle { DropDown, DropDownList }

    /// <summary>A drop-down list: a ComboBox filling the control.</summary>
    public class RadDropDownList : RadControl
    {
        private readonly ComboBox combo = new ComboBox();

        public RadDropDownList()
        {
            combo.Dock = DockStyle.Fill;
            combo.BindingContext = new BindingContext(); // binds DataSource at once, before the list is on a form
            combo.SelectedIndexChanged += (s, e) => SelectedIndexChanged?.Invoke(this, new PositionChangedEventArgs(combo.SelectedIndex));
            combo.SizeChanged += (s, e) => Height = combo.Height;
            Controls.Add(combo);
            Height = combo.Height;
        }

        public event PositionChangedEventHandler SelectedIndexChanged;

        public object DataSource { get { return combo.DataSource; } set { combo.DataSource = value; } }

        public RadDropDownStyle DropDownStyle
        {
            get { return combo.DropDownStyle == ComboBoxStyle.DropDownList ? RadDropDownStyle.DropDownList : RadDropDownStyle.DropDown; }
            set { combo.DropDownStyle = value == RadDropDownStyle.DropDownList ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown; }
        }

        public int SelectedIndex { get { return combo.SelectedIndex; } set { combo.SelectedIndex = value; } }
    }
}
