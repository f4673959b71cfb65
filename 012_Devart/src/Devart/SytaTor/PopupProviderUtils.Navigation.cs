namespace Devart.SytaTor
{
	/// <summary>
	/// What the explorer's popup commands may do with an object (partial: each part adds what its callers name).
	/// </summary>
	public static partial class PopupProviderUtils
	{
		/// <summary>
		/// True where the object belongs to an open connection the Database Explorer shows.
		/// </summary>
		public static bool CanNavigateToObject(IDbObject dbObject, bool checkConnection)
		{
			if (dbObject == null)
				return false;
			IExplorerService explorer = Devart.Shell.ServiceManager.TryGetService<IExplorerService>();
			if (explorer == null || explorer.Window == null || explorer.GetHierarchy(dbObject.ConnectionSupport) == null)
				return false;
			return !checkConnection || (dbObject.ConnectionSupport != null && dbObject.ConnectionSupport.IsOpen);
		}
	}
}
