using System.Collections.Generic;

namespace Devart.SytaTor.UI.Interfaces
{
	/// <summary>
	/// What a database combo box of a provider lists for a connection.
	/// </summary>
	public interface IDatabaseComboBoxPresenter
	{
		bool AllowSystemDatabases { get; set; }

		IList<string> GetDatabaseNames(IDataConnectionSupport connection);
	}
}
