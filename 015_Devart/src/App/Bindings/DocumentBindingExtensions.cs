/*
 * Builds string keys for document models, properties and includables from a prefix and the
 * object's hash code. The extension methods bind a data source property to an element by passing
 * DataBinding.Add a change event name and an update name, one pair each for toggles, text and
 * images.
 */
using Devart.SytaTor.Documenter;
namespace App.Bindings
{
    internal static class DocumentBindingExtensions
    {
        internal static string ModelKey(IDocModel activate)
        {
            return "Model_" + activate.GetHashCode();
        }
        internal static string PropertyKey(IProperty activate)
        {
            // Property keys also carry the property name, so two properties with equal hash codes
            // but different names still get different keys.
            return "Property_" + activate.Name + activate.GetHashCode();
        }
        internal static string IncludableKey(IIncludable activate)
        {
            return "Property_Includable" + activate.GetHashCode();
        }
        internal static void BindToggle(this DataBinding binding, object dataSource, string elementId, string property)
        {
            binding.Add(elementId, "toggleChanged", "updateToggle", dataSource, property);
        }
        internal static void BindText(this DataBinding binding, object dataSource, string elementId, string property)
        {
            binding.Add(elementId, "textChanged", "updateText", dataSource, property);
        }
        internal static void BindImage(this DataBinding binding, object dataSource, string elementId, string property)
        {
            binding.Add(elementId, "imageChanged", "updateImage", dataSource, property);
        }
    }
}
