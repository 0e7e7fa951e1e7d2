/*
 * Defines an empty attribute with no data, applicable only to assemblies.
 */
using System;

namespace System.Drawing
{
    [AttributeUsage(AttributeTargets.Assembly)]
    class BitmapSuffixInSameAssemblyAttribute : Attribute
    {
        public BitmapSuffixInSameAssemblyAttribute()
        { }
    }
}
