using System.Collections.Generic;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The composites a search met whose members were not read yet; the repository reads them (LoadUpAsync) and the
	/// search is run again.
	/// </summary>
	public class IncompleteInfo
	{
		private readonly List<KeyValuePair<IDeclarationScope, ICompositeDeclaration>> pending = new List<KeyValuePair<IDeclarationScope, ICompositeDeclaration>>();

		public bool IsIncomplete
		{
			get { return pending.Count > 0; }
		}

		public IEnumerable<KeyValuePair<IDeclarationScope, ICompositeDeclaration>> Pending
		{
			get { return pending; }
		}

		public void Add(IDeclarationScope scope, ICompositeDeclaration owner)
		{
			pending.Add(new KeyValuePair<IDeclarationScope, ICompositeDeclaration>(scope, owner));
		}
	}
}
