using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// A declared database object known to the declaration repository: its name, its kind (a
	/// DeclarationType set) and the object that owns it.
	/// </summary>
	public interface IDeclaration
	{
		string Name { get; }

		BitSet Type { get; }

		IDeclaration Parent { get; }
	}
}
