using Devart.Shell.Common;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// A declaration read from a server: its name, kind and owner.
	/// </summary>
	public class Declaration : IDeclaration
	{
		public Declaration(string name, BitSet type, IDeclaration parent)
		{
			Name = name;
			Type = type;
			Parent = parent;
		}

		public string Name { get; }

		public BitSet Type { get; }

		public IDeclaration Parent { get; }

		public override string ToString()
		{
			return Name;
		}
	}
}
