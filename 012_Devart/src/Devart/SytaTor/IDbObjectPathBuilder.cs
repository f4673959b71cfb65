namespace Devart.SytaTor
{
	/// <summary>
	/// Builds the navigation path of an object model under a connection; null where it has none.
	/// </summary>
	public interface IDbObjectPathBuilder
	{
		NavigationPath BuildPath(IDataConnectionSupport connectionSupport, IDbObjectModel model);
	}
}
