using System.Collections.Generic;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// A declaration that names another (a foreign key its referenced table): the names as written and, once
	/// resolved, the declaration they name.
	/// </summary>
	public interface IDeclarationReference : IDeclaration
	{
		ReferenceState State { get; }

		IList<string> ReferenceNames { get; }

		IDeclaration ReferencedDeclaration { get; }
	}
}
