namespace Devart.SytaTor.DataGeneration.Interfaces
{
	/// <summary>
	/// The state of a generation run a generator may read: the row being made.
	/// </summary>
	public interface IDgContext
	{
		long RowIndex { get; }
	}
}
