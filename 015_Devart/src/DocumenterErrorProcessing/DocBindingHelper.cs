/*
 * Builds element ids from an object's hash code, and adds bindings that pair an element's change
 * event with its update handler for toggle, text or image values.
 */
using Devart.SytaTor.Documenter;

namespace DocumenterErrorProcessing
{
	internal static class DocBindingHelper
	{
		internal static string GetModelId(IDocModel model) => "Model_" + model.GetHashCode();

		/// <summary>
		/// The name comes before the hash, e.g. name "Size" with hash 42 gives "Property_Size42".
		/// </summary>
		internal static string GetPropertyId(IProperty property) => "Property_" + property.Name + property.GetHashCode();

		internal static string GetIncludableId(IIncludable includable) => "Property_Includable" + includable.GetHashCode();

		internal static void AddToggleBinding(this DataBinding binding, object source, string elementId, string propertyName)
		{
			binding.Add(elementId, "toggleChanged", "updateToggle", source, propertyName);
		}

		internal static void AddTextBinding(this DataBinding binding, object source, string elementId, string propertyName)
		{
			binding.Add(elementId, "textChanged", "updateText", source, propertyName);
		}

		internal static void AddImageBinding(this DataBinding binding, object source, string elementId, string propertyName)
		{
			binding.Add(elementId, "imageChanged", "updateImage", source, propertyName);
		}
	}
}
