namespace Devart.SytaTor
{
	/// <summary>
	/// Turns a live database object into its model.
	/// </summary>
	public interface IDbObjectTransformer
	{
		IDbObjectModel ToModelFromDbObject(IDbObject dbObject);
	}
}
