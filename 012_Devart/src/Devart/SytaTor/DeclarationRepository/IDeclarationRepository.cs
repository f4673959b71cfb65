using System.Collections.Generic;
using System.Threading.Tasks;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The store of declarations read from the connected servers.
	/// </summary>
	public interface IDeclarationRepository
	{
		/// <summary>
		/// Drops every scope read so far, so the next search reads the server again.
		/// </summary>
		void Clear();

		IDeclarationScope AddScope(string moniker, IScopeProvider provider);

		Task AddScopeAsync(string moniker, IScopeProvider provider);

		IRepositorySearchResult<T> GetDeclarations<T>(IDeclarationSearchStrategy<T> searchStrategy, IList<string> scopeMonikers);

		Task LoadUpAsync(IncompleteInfo incompleteInfo);
	}
}
