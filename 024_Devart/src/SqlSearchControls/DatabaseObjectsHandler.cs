/*
 * Callback type that receives one database name together with its table and view names.
 */
using System.Collections.Generic;

namespace SqlSearchControls
{
	internal delegate void DatabaseObjectsHandler(string database, IEnumerable<string> tables, IEnumerable<string> views);
}
