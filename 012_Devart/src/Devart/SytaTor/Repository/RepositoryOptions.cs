namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// What a mapper loads models from; for a repository, whether references are resolved (DetectDependencies) and who
	/// takes errors.
	/// </summary>
	public class RepositoryOptions
	{
		public RepositoryOptions(IDbObjectSourceConnection connection)
		{
			Connection = connection;
		}

		public IDbObjectSourceConnection Connection { get; }

		public bool DetectDependencies { get; set; }

		public ICategorizedErrorHandler ErrorHandler { get; set; }
	}
}
