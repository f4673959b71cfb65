using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Core.Generators
{
	/// <summary>
	/// The run state handed to generators: the index of the row being made.
	/// </summary>
	public class DgContext : IDgContext
	{
		public long RowIndex { get; set; }
	}
}
