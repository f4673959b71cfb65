using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// A table as the script builders read it: its name as SQL writes it and its columns in their order.
	/// </summary>
	public interface ITableModel : IDbObjectModel
	{
		string ValidName { get; }

		IEnumerable<IColumnModel> Columns { get; }
	}
}
