using System.Collections.Generic;
using System.Linq;
using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	public class DeclarationScope : IDeclarationScope
	{
		private readonly IScopeProvider provider;

		public DeclarationScope(IScopeProvider provider)
		{
			this.provider = provider;
		}

		public ICompositeDeclaration Root
		{
			get { return provider.Root; }
		}

		public void LoadMembers(ICompositeDeclaration owner)
		{
			lock (owner.Members)
			{
				if (owner.Members.NeedLoadMembers)
					provider.LoadMembers(owner);
			}
		}

		public IEnumerable<IDeclaration> GetDeclarations(BitSet type)
		{
			if (Root.Members.NeedLoadMembers)
				return Enumerable.Empty<IDeclaration>();
			var result = new List<IDeclaration>();
			foreach (ICompositeDeclaration database in Root.Members.GetMembersByMask(DeclarationType.Database).OfType<ICompositeDeclaration>().Where(d => !d.Members.NeedLoadMembers))
				Collect(database, type, result);
			return result;
		}

		private void Collect(ICompositeDeclaration owner, BitSet type, List<IDeclaration> result)
		{
			LoadMembers(owner);
			foreach (IDeclaration member in owner.Members.GetMembersByMask(DeclarationType.All))
			{
				if (member.Type.Intersects(type))
					result.Add(member);
				if (member is ICompositeDeclaration composite && !member.Type.Intersects(type))
					Collect(composite, type, result);
			}
		}
	}
}
