using System.Collections.Generic;

namespace Devart.SytaTor.DbObjects
{
	/// <summary>
	/// The columns of a table or view in their order.
	/// </summary>
	public interface IDbColumnCollection : IEnumerable<IDbColumn>
	{
		int Count { get; }

		/// <summary>
		/// The column of that name (names compare ignoring case); null where there is none.
		/// </summary>
		IDbColumn this[string name] { get; }

		IDbColumn this[int index] { get; }
	}
}
