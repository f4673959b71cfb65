namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// Marks a property the server does not support; it is written as such.
    /// </summary>
    public sealed class NotSupportedValue
    {
        public static readonly NotSupportedValue Value = new NotSupportedValue();

        private NotSupportedValue()
        {
        }

        public override string ToString()
        {
            return "Not supported";
        }
    }
}
