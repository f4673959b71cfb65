namespace Devart.SytaTor
{
	/// <summary>
	/// The database providers the program has, in the order they were registered.
	/// </summary>
	public interface IDatabaseProviderService
	{
		IDatabaseProvider this[int index] { get; }
	}
}
