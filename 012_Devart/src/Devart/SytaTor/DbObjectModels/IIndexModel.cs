using System.Collections.Generic;

namespace Devart.SytaTor.DbObjectModels
{
	/// <summary>
	/// An index of a table, seen for its columns (references to the table's columns).
	/// </summary>
	public interface IIndexModel : IDbObjectModel
	{
		IList<IDbObjectReference> Columns { get; }
	}
}
