namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// A property whose section can be left out of the documentation; it is included until the
    /// project or the user excludes it.
    /// </summary>
    public class IncludableProperty : Property, IIncludable
    {
        public IncludableProperty(string name, object value, PresentationType presentationType, bool visible, string displayName)
            : base(name, value, presentationType, visible, displayName)
        {
            Included = true;
        }

        public IncludableProperty(string name, object value, PresentationType presentationType, string displayName)
            : this(name, value, presentationType, true, displayName)
        {
        }

        /// <summary>
        /// A property with no display name of its own.
        /// </summary>
        public IncludableProperty(string name, object value, PresentationType presentationType, bool visible)
            : this(name, value, presentationType, visible, null)
        {
        }

        public bool Included { get; set; }
    }
}
