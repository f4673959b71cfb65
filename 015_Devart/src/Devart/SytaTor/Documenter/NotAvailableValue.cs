namespace Devart.SytaTor.Documenter
{
    /// <summary>
    /// Marks a property that has no value on the object; it is written as such.
    /// </summary>
    public sealed class NotAvailableValue
    {
        public static readonly NotAvailableValue Value = new NotAvailableValue();

        private NotAvailableValue()
        {
        }

        public override string ToString()
        {
            return "N/A";
        }
    }
}
