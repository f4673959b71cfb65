/*
 * Declares help keyword constants for the custom object and query mapping forms.
 */
namespace Devart.SytaTor.Utils
{
	public static partial class DbHelpKeywords
	{
		public const string CustomObjectMappingForm = "CustomObjectMappingForm";

		public const string CustomQueryMappingForm = "CustomQueryMappingForm";
	}
}
