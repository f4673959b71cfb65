using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// An index of a table, seen for its columns.
	/// </summary>
	public interface IIndexModel : IDbObjectModel
	{
		IList<IColumnModel> Columns { get; }
	}
}
