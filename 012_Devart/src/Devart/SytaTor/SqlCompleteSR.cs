namespace Devart.SytaTor
{
	/// <summary>
	/// Texts of the code-completion and script-generation settings.
	/// </summary>
	public static class SqlCompleteSR
	{
		public static string CrudOptionsPage
		{
			get { return "CRUD procedures"; }
		}
	}
}
