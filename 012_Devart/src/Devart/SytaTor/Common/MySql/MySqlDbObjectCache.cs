/*
 * Keeps state for each connection support in ConditionalWeakTables keyed by object identity. Each
 * key gets one object manager, created on first request, and one list of database names, read once
 * and served until ResetDatabaseNamesCache drops it. Entries go away once their key is collected.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// One object manager for each connection, and its database names, read once until reset.
	/// </summary>
	public class MySqlDbObjectCache : IDbObjectCache
	{
		private readonly ConditionalWeakTable<IDataConnectionSupport, IDbObjectManager> managers = new ConditionalWeakTable<IDataConnectionSupport, IDbObjectManager>();
		private readonly ConditionalWeakTable<IDataConnectionSupport, List<string>> databaseNames = new ConditionalWeakTable<IDataConnectionSupport, List<string>>();

		public IDbObjectManager GetManager(IDataConnectionSupport connectionSupport)
		{
			return managers.GetValue(connectionSupport, c => new MySqlDbObjectManager(c));
		}

		public IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport)
		{
			// ToList reads the names fully on first use; later calls return the same list until a
			// reset, after which the next call reads them again.
			return databaseNames.GetValue(connectionSupport, c => c.GetDatabaseNames(true).ToList());
		}

		public void ResetDatabaseNamesCache(IDataConnectionSupport connectionSupport)
		{
			databaseNames.Remove(connectionSupport);
		}
	}
}
