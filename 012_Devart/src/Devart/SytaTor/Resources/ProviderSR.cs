namespace Devart.SytaTor.Resources
{
	/// <summary>
	/// Texts of the database provider: the names of the standard connection categories.
	/// </summary>
	public static class ProviderSR
	{
		public static string CategoryProduction
		{
			get { return "Production"; }
		}

		public static string CategorySandbox
		{
			get { return "Sandbox"; }
		}
	}
}
