namespace Devart.SytaTor.SourceControl
{
	internal static class DatabaseToVersionControlLinkExtensions
	{
		/// <summary>
		/// The connection of the linked database's server.
		/// </summary>
		public static IDataConnectionSupport GetLinkDatabase(this IDatabaseToVersionControlLink link)
		{
			return link.GetDataConnectionSupport();
		}
	}
}
