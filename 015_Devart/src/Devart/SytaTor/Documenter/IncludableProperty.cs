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

        public bool Included { get; set; }
    }
}
