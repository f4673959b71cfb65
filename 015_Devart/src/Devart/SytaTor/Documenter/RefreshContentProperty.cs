namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// The hidden member a database gets while its objects are not loaded yet: its content is to be read again before
    /// it is documented.
    /// </summary>
    public class RefreshContentProperty : Property
    {
        public RefreshContentProperty()
            : base("RefreshContent", null, false)
        {
        }
    }
}
