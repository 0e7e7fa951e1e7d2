// Stands in for SharpShell's SharpShell.Attributes.COMServerAssociationAttribute and AssociationType:
// which kinds of shell items a server is offered for.
using System;

namespace SharpShell.Attributes
{
    /// <summary>The kinds of shell items a server can be associated with.</summary>
    public enum AssociationType
    {
        /// <summary>Every file.</summary>
        AllFiles,
        /// <summary>Every folder.</summary>
        Directory
    }

    /// <summary>Associates a shell extension class with a kind of shell item.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class COMServerAssociationAttribute : Attribute
    {
        public COMServerAssociationAttribute(AssociationType associationType)
        {
            AssociationType = associationType;
        }

        public AssociationType AssociationType { get; private set; }

        /// <summary>True when the item at path is of this association's kind.</summary>
        internal bool Matches(string path)
        {
            return AssociationType == AssociationType.AllFiles ? System.IO.File.Exists(path) : System.IO.Directory.Exists(path);
        }
    }
}
