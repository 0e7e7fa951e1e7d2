// Telerik UI for WinForms stand-in: RadProperty (the key of an element's property value) and the enums of Telerik.WinControls.
using System;

namespace Telerik.WinControls
{
    /// <summary>Key of an element property; the element keeps set values per key, a reset falls back to DefaultValue.</summary>
    public sealed class RadProperty
    {
        public string Name { get; }
        public Type PropertyType { get; }
        public Type OwnerType { get; }
        public object DefaultValue { get; }

        private RadProperty(string name, Type type, Type owner, object defaultValue)
        {
            Name = name; PropertyType = type; OwnerType = owner; DefaultValue = defaultValue;
        }

        public static RadProperty Register(string name, Type propertyType, Type ownerType, object defaultValue)
        {
            return new RadProperty(name, propertyType, ownerType, defaultValue);
        }

        public override string ToString() { return OwnerType.Name + "." + Name; }
    }

    [Flags]
    public enum ValueResetFlags { None = 0, Local = 1 }

    public enum ElementVisibility { Visible, Hidden }

    public enum BorderBoxStyle { SingleBorder, FourBorders, TopBottom }

    /// <summary>Which borders are drawn over which at the corners; the first member is the neutral default.</summary>
    public enum BorderDrawModes { HorizontalOverVertical, LeftOverTop, RightOverTop, NoLeftRightTopBottom }
}

namespace Telerik.WinControls.Enumerations
{
    public enum WaitingBarStyles { Indeterminate, Dots, DotsSpinner, LineRing, SegmentedRing }
}
