namespace Devart.SytaTor
{
	/// <summary>
	/// Whether an open connection reaches the same server with the same login as a saved connection model.
	/// </summary>
	public static class DataConnectionSupportLoginExtensions
	{
		/// <summary>
		/// Compared by the provider's IConnectionModelComparer, leaving out the properties named in ignoredProperties.
		/// </summary>
		public static bool LoginEquivalentTo(this IDataConnectionSupport connectionSupport, IDataConnectionModel model, string[] ignoredProperties)
		{
			if (connectionSupport.DataConnectionModel == null || model == null || connectionSupport.Provider != model.Provider)
				return false;
			return Devart.Shell.ServiceManager.GetContainer(connectionSupport.Provider).Resolve<IConnectionModelComparer>().CompareServer(connectionSupport.DataConnectionModel, model, ignoredProperties);
		}
	}
}
