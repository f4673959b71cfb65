namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Models one reader read, in the order of its query's rows.
	/// </summary>
	public interface IDescribeModelCollection
	{
		int Count { get; }

		void Add(IDbObjectModel model);

		IDbObjectModel Get(int index);

		/// <summary>
		/// By position for an int key, by name for a string key.
		/// </summary>
		IDbObjectModel Get<TKey>(TKey key);
	}
}
