using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell.Common;
using Devart.SytaTor.DeclarationRepository;

namespace Devart.SytaTor.SqlComplete.Core.Search
{
	/// <summary>
	/// Finds the members of the kinds the code context wants: from the current database of the default owners, each
	/// criterion names the owner to go into (a table for its columns), and the members of the last owners whose kind
	/// is wanted are the result. Owners whose members are not read yet go into the incomplete info.
	/// </summary>
	public class DeclarationMembersSearchStrategy : IDeclarationSearchStrategy<IList<IDeclaration>>
	{
		private readonly SearchStrategyParameters parameters;

		public DeclarationMembersSearchStrategy(SearchStrategyParameters parameters)
		{
			this.parameters = parameters;
		}

		public IList<IDeclaration> Search(IList<IDeclarationScope> scopes, IncompleteInfo incomplete)
		{
			var result = new List<IDeclaration>();
			BitSet objectType = parameters.CodeContext.ObjectType;
			BitSet path = parameters.CodeContext.Owners | objectType;
			foreach (IDeclarationScope scope in scopes)
			{
				if (scope.Root.Members.NeedLoadMembers)
				{
					incomplete.Add(scope, scope.Root);
					continue;
				}
				List<string> databases = parameters.DefaultOwners.GetDefaultOwners(DeclarationType.Database).ToList();
				IEnumerable<IDeclaration> owners = scope.Root.Members.GetMembersByMask(DeclarationType.Database)
					.Where(d => databases.Count == 0 || databases.Any(name => string.Equals(name, d.Name, StringComparison.OrdinalIgnoreCase)));
				foreach (CriteriaInfo criterion in parameters.SyntaxContext.SearchCriteria)
					owners = Members(scope, owners, path, incomplete).Where(d => string.Equals(d.Name, criterion.Name, StringComparison.OrdinalIgnoreCase)).ToList();
				result.AddRange(Members(scope, owners, objectType, incomplete));
			}
			return result;
		}

		private static List<IDeclaration> Members(IDeclarationScope scope, IEnumerable<IDeclaration> owners, BitSet mask, IncompleteInfo incomplete)
		{
			var members = new List<IDeclaration>();
			foreach (ICompositeDeclaration owner in owners.OfType<ICompositeDeclaration>())
			{
				if (owner.Members.NeedLoadMembers)
					incomplete.Add(scope, owner);
				else
					members.AddRange(owner.Members.GetMembersByMask(mask));
			}
			return members;
		}
	}
}
