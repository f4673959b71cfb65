using System.Collections.Generic;

namespace kr
{
	/// <summary>
	/// Receives a database's tables and views together.
	/// </summary>
	internal delegate void DatabaseObjectsHandler(string database, IEnumerable<string> tables, IEnumerable<string> views);
}
