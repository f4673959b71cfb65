namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// What a metadata query is for: Search lists names only.
	/// </summary>
	public enum MetaDataQueryType
	{
		Describe,
		Search
	}
}
