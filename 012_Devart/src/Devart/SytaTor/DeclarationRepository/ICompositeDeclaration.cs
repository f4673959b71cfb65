namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// A declaration that owns others (a database its tables, a table its columns, a routine its parameters).
	/// </summary>
	public interface ICompositeDeclaration : IDeclaration
	{
		DeclarationMembers Members { get; }
	}
}
