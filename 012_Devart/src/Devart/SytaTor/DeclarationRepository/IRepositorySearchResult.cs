namespace Devart.SytaTor.DeclarationRepository
{
	public interface IRepositorySearchResult<T>
	{
		T Result { get; }

		IncompleteInfo IncompleteInfo { get; }
	}
}
