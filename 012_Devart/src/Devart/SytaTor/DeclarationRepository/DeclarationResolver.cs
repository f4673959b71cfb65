using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Copilot.Metadata;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// Resolves a foreign key's referenced table in the scope of one connection: the table of that name in the named
	/// database, or in the default database where the reference names none.
	/// </summary>
	public class DeclarationResolver : IDeclarationResolver
	{
		private readonly ConnectionIdArgument connection;
		private readonly IDeclarationRepository repository;

		public DeclarationResolver(ConnectionIdArgument connection, IDeclarationRepository repository)
		{
			this.connection = connection;
			this.repository = repository;
		}

		public void Resolve(IDeclarationReference reference, IDefaultNameMap defaultOwners, bool force)
		{
			var key = reference as ForeignKeyDeclaration;
			if (key == null || (key.ReferencedDeclaration != null && !force))
				return;
			IDeclarationScope scope = repository.AddScope(connection.ScopeMoniker, null);
			string database = key.ReferenceNames.Count > 1 ? key.ReferenceNames[0] : defaultOwners.GetCurrentOwner(DeclarationType.Database);
			var owner = scope.Root.Members.GetMembersByMask(DeclarationType.Database).OfType<ICompositeDeclaration>()
				.FirstOrDefault(d => string.Equals(d.Name, database, StringComparison.OrdinalIgnoreCase));
			if (owner == null)
				return;
			scope.LoadMembers(owner);
			key.ReferencedDeclaration = owner.Members.GetMembersByMask(DeclarationType.TablesSourceTypes)
				.FirstOrDefault(t => string.Equals(t.Name, key.ReferenceNames.Last(), StringComparison.OrdinalIgnoreCase));
		}
	}
}
