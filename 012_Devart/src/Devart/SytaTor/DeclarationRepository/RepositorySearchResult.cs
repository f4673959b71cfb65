namespace Devart.SytaTor.DeclarationRepository
{
	public class RepositorySearchResult<T> : IRepositorySearchResult<T>
	{
		public RepositorySearchResult(T result, IncompleteInfo incompleteInfo)
		{
			Result = result;
			IncompleteInfo = incompleteInfo;
		}

		public T Result { get; }

		public IncompleteInfo IncompleteInfo { get; }
	}
}
