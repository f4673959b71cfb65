using System.Collections.Generic;
using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// The declarations of one source kept by the repository.
	/// </summary>
	public interface IDeclarationScope
	{
		ICompositeDeclaration Root { get; }

		/// <summary>
		/// The declarations of the kind under the databases read so far, reading the members of their objects as needed.
		/// </summary>
		IEnumerable<IDeclaration> GetDeclarations(BitSet type);

		void LoadMembers(ICompositeDeclaration owner);
	}
}
