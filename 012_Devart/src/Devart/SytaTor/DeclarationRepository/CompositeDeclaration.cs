using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	public class CompositeDeclaration : Declaration, ICompositeDeclaration
	{
		public CompositeDeclaration(string name, BitSet type, IDeclaration parent)
			: base(name, type, parent)
		{
		}

		public DeclarationMembers Members { get; } = new DeclarationMembers();
	}
}
