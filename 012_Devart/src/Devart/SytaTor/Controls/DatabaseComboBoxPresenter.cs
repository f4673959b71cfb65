using System.Collections.Generic;
using Devart.SytaTor.UI.Interfaces;

namespace Devart.SytaTor.Controls
{
	/// <summary>
	/// Lists the server's databases, the system databases only when allowed.
	/// </summary>
	public class DatabaseComboBoxPresenter : IDatabaseComboBoxPresenter
	{
		public bool AllowSystemDatabases { get; set; } = true;

		public IList<string> GetDatabaseNames(IDataConnectionSupport connection)
		{
			return connection.GetDatabaseNames(AllowSystemDatabases);
		}
	}
}
