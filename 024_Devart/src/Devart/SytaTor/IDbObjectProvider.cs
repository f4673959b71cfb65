namespace Devart.SytaTor
{
	/// <summary>
	/// Turns a search hit back into the live database object.
	/// </summary>
	public interface IDbObjectProvider
	{
		IDbObject GetDbObject(IFindObjectResult findObjectResult, IDataConnectionSupport connectionSupport);
	}
}
