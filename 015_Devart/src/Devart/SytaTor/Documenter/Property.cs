/*
 * A named value with display settings, stored in a DocModel's property or member list. The shorter
 * constructors chain to the five-argument one and default to PresentationType.Property and an
 * empty display name.
 */
using System.Diagnostics;

namespace Devart.SytaTor.Documenter
{
    [DebuggerDisplay("{Name}: {Value} ({PresentationType})")]
    public class Property : IProperty
    {
        private bool _visible;
        private string _name;
        private object _value;
        private PresentationType _presentationType;
        private string _displayName;

        /// <summary>
        /// This is the only constructor that sets both visibility and display name. DocModel passes
        /// null display names through it.
        /// </summary>
        public Property(string name, object value, PresentationType presentationType, bool visible, string displayName)
        {
            Name = name;
            Value = value;
            Visible = visible;
            PresentationType = presentationType;
            DisplayName = displayName;
        }

        public Property(string name, object value, PresentationType presentationType, string displayName)
            : this(name, value, presentationType, true, displayName)
        {
        }

        /// <summary>
        /// Unlike the display-name overload, which is always visible, this one lets the caller hide
        /// the entry.
        /// </summary>
        public Property(string name, object value, bool visible)
            : this(name, value, PresentationType.Property, visible, string.Empty)
        {
        }

        public Property(string name, object value)
            : this(name, value, PresentationType.Property, true, string.Empty)
        {
        }
        #region IProperty Members

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }

        public string Name
        {
            get { return _name; }
            // The name is fixed once the entry is constructed, which keeps DocModel's lookups by
            // name stable.
            private set { _name = value; }
        }

        public object Value
        {
            get { return _value; }
            // The value may hold any object, including null. DocModel stores strings, owner models
            // and collections here.
            set { _value = value; }
        }

        public PresentationType PresentationType
        {
            get { return _presentationType; }
            set { _presentationType = value; }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        #endregion
    }
}
