namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// Reads the declarations of one source (a server): the root and, on demand, the members of a composite.
	/// </summary>
	public interface IScopeProvider
	{
		ICompositeDeclaration Root { get; }

		void LoadMembers(ICompositeDeclaration owner);
	}
}
