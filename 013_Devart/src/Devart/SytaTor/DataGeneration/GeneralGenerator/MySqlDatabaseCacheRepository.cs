/*
 * A MySQL-specific database cache repository that passes its settings and optional table list to
 * the base repository.
 */
using System.Collections.Generic;
using DgTable = Devart.SytaTor.DataGeneration.DgTable;

namespace Devart.SytaTor.DataGeneration.GeneralGenerator
{
	public class MySqlDatabaseCacheRepository : DatabaseCacheRepository
	{
		public MySqlDatabaseCacheRepository(DgSettings dgSettings, List<DgTable> dgTables = null)
			: base(dgSettings, dgTables)
		{
			// The settings are assigned to the inherited field here as well as being passed to the
			// base constructor.
			this.dgSettings = dgSettings;
		}
	}
}
