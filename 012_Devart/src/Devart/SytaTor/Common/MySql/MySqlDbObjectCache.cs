using System.Runtime.CompilerServices;

namespace Devart.SytaTor.Common.MySql
{
	/// <summary>
	/// One object manager for each connection.
	/// </summary>
	public class MySqlDbObjectCache : IDbObjectCache
	{
		private readonly ConditionalWeakTable<IDataConnectionSupport, IDbObjectManager> managers = new ConditionalWeakTable<IDataConnectionSupport, IDbObjectManager>();

		public IDbObjectManager GetManager(IDataConnectionSupport connectionSupport)
		{
			return managers.GetValue(connectionSupport, c => new MySqlDbObjectManager(c));
		}

		public System.Collections.Generic.IEnumerable<string> GetDatabaseNames(IDataConnectionSupport connectionSupport)
		{
			return connectionSupport.GetDatabaseNames(true);
		}
	}
}
