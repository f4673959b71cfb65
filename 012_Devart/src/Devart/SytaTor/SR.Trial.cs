/*
 * Supplies the fixed caption texts of the product activation and deactivation commands as static
 * properties.
 */
namespace Devart.SytaTor
{
	public static partial class SR
	{
		public static string ActivateProductCommandText
		{
			get { return "Activate Product..."; }
		}

		public static string DeactivateProductCommandText
		{
			get { return "Deactivate Product..."; }
		}
	}
}
