using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The declarations of the connected servers, one scope for each moniker.
	/// </summary>
	public class ServerDeclarationRepository : IDeclarationRepository
	{
		private readonly Dictionary<string, IDeclarationScope> scopes = new Dictionary<string, IDeclarationScope>();

		/// <summary>
		/// The scope kept under the moniker, made from the provider when there is none (a null provider only finds one).
		/// </summary>
		public IDeclarationScope AddScope(string moniker, IScopeProvider provider)
		{
			lock (scopes)
			{
				if (!scopes.TryGetValue(moniker, out IDeclarationScope scope))
				{
					if (provider == null)
						throw new System.InvalidOperationException("No declarations are kept for " + moniker + ".");
					scopes[moniker] = scope = new DeclarationScope(provider);
				}
				return scope;
			}
		}

		/// <summary>
		/// Adds the scope and reads its root's members (the server's databases).
		/// </summary>
		public Task AddScopeAsync(string moniker, IScopeProvider provider)
		{
			IDeclarationScope scope = AddScope(moniker, provider);
			return Task.Run(() => scope.LoadMembers(scope.Root));
		}

		public IRepositorySearchResult<T> GetDeclarations<T>(IDeclarationSearchStrategy<T> searchStrategy, IList<string> scopeMonikers)
		{
			List<IDeclarationScope> searched;
			lock (scopes)
				searched = scopeMonikers.Where(scopes.ContainsKey).Select(m => scopes[m]).ToList();
			var incomplete = new IncompleteInfo();
			T result = searchStrategy.Search(searched, incomplete);
			return new RepositorySearchResult<T>(result, incomplete);
		}

		public Task LoadUpAsync(IncompleteInfo incompleteInfo)
		{
			return Task.Run(() =>
			{
				foreach (KeyValuePair<IDeclarationScope, ICompositeDeclaration> pending in incompleteInfo.Pending)
					pending.Key.LoadMembers(pending.Value);
			});
		}

		public void Clear()
		{
			lock (scopes)
				scopes.Clear();
		}
	}
}
