/*
 * Fixed English texts for the database provider, including the status messages shown for a query
 * document after it runs, is cancelled or loses its connection.
 */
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

		public static string DocumentStateExecutedSuccessfully
		{
			get { return "Query executed successfully."; }
		}

		public static string DocumentStateExecutedWithErrors
		{
			get { return "Query executed with errors."; }
		}

		public static string DocumentStateCanceled
		{
			get { return "Query canceled."; }
		}

		public static string DocumentStateExecutedWithWarnings
		{
			get { return "Query executed with warnings."; }
		}

		public static string DocumentStateDisconnected
		{
			get { return "Disconnected."; }
		}
	}
}
