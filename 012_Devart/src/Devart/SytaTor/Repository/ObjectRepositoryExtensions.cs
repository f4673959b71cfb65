namespace Devart.SytaTor.Repository
{
	/// <summary>
	/// Filling a repository where the caller waits: the whole server is read, reporting to the progress given.
	/// </summary>
	public static class ObjectRepositoryExtensions
	{
		public static void Fill(this IObjectRepository repository, IProgress progress)
		{
			repository.FillAsync(progress).GetAwaiter().GetResult();
		}
	}
}
