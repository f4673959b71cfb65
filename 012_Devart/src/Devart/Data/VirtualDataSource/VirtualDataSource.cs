using System.Collections.Generic;

namespace Devart.Data.VirtualDataSource
{
	/// <summary>
	/// A grid's data source whose rows are read on demand: its row count and a row by index.
	/// </summary>
	public abstract class VirtualDataSource
	{
		public abstract int Count { get; }

		public abstract IList<object> GetRow(int index);
	}
}
