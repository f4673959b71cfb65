/*
 * Builds a one-row SELECT of constant integer columns for the base row-index cache.
 */
using System.Text;
using Devart.SytaTor;
using Devart.SytaTor.Common.MySql;
using Devart.SytaTor.MySql;

namespace Devart.SytaTor.DataGeneration.MySql
{
	public class MySqlRowIndicesCache : RowIndicesCache
	{
		public MySqlRowIndicesCache(string cacheDirectory) : base(cacheDirectory)
		{
		}

		protected override string GenerateSelectExpression(int columnsCount, IServerInformation serverInformation)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// MariaDB servers get UNSIGNED casts and all other server types get SIGNED.
			string text = ((MySqlServerInformation)serverInformation).ServerType == MySqlServerType.MariaDBServer ? "UNSIGNED" : "SIGNED";
			stringBuilder.Append("SELECT ");
			for (int i = 0; i < columnsCount; i++)
			{
				// Aliases start at 'a', so two columns give SELECT CAST(1 AS SIGNED) AS a,CAST(1
				// AS SIGNED) AS b.
				stringBuilder.Append("CAST(1 AS " + text + ") AS ").Append((char)(97 + i)).Append(',');
			}
			// Drops the comma left after the last column.
			stringBuilder.Remove(stringBuilder.Length - 1, 1);
			return stringBuilder.ToString();
		}
	}
}
