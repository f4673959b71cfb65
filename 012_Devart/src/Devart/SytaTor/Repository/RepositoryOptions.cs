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

		/// <summary>
		/// Told of each error while reading; it says whether the read goes on. Null: every error ends the read.
		/// </summary>
		public IErrorHandler ErrorHandler { get; set; }

		/// <summary>
		/// Whether the references between the models read (depends on, used by) are found too.
		/// </summary>
		public bool DetectDependencies { get; set; }
	}
}
