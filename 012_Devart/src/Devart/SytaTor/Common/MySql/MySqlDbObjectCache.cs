using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// The database names of each connection, read once until reset.
	/// </summary>
	public class MySqlDbObjectCache : IDbObjectCache
	{
		private readonly ConditionalWeakTable<IDataConnectionSupport, List<string>> databaseNames = new ConditionalWeakTable<IDataConnectionSupport, List<string>>();

		public IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport)
		{
			return databaseNames.GetValue(connectionSupport, c => c.GetDatabaseNames(true).ToList());
		}

		public void ResetDatabaseNamesCache(IDataConnectionSupport connectionSupport)
		{
			databaseNames.Remove(connectionSupport);
		}
	}
}
