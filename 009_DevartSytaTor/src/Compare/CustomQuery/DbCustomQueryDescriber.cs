using Devart.SytaTor.Common.MySql;

namespace Devart.SytaTor.Compare.CustomQuery
{
	/// <summary>
	/// Describes a custom query by running it on its database: its columns and key; a wrong query throws the
	/// server's error.
	/// </summary>
	public class DbCustomQueryDescriber
	{
		public void DescribeQuery(DbCustomQuery query)
		{
			QueryHelper.ExecuteReader(query.ConnectionSupport, query.SourceText, query.Owner, query.Describe);
		}
	}
}
