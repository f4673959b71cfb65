using System.Collections.Generic;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// A search over the repository's scopes; composites whose members are not read yet go into incomplete.
	/// </summary>
	public interface IDeclarationSearchStrategy<T>
	{
		T Search(IList<IDeclarationScope> scopes, IncompleteInfo incomplete);
	}
}
