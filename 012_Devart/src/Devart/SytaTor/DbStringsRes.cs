namespace Devart.SytaTor
{
	/// <summary>
	/// Texts about database connections.
	/// </summary>
	public static partial class DbStringsRes
	{
		public static string ConnectionNotFound
		{
			get { return "Connection not found."; }
		}
	}
}
