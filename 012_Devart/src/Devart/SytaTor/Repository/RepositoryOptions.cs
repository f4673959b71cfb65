namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// What a mapper loads models from.
	/// </summary>
	public class RepositoryOptions
	{
		public RepositoryOptions(IDbObjectSourceConnection connection)
		{
			Connection = connection;
		}

		public IDbObjectSourceConnection Connection { get; }
	}
}
