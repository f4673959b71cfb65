namespace Devart.SytaTor
{
	/// <summary>
	/// How a connection's server arranges its objects under schemas; a MySQL server has databases and no schemas in them,
	/// and names no kind here.
	/// </summary>
	public enum SchemaType
	{
	}
}
