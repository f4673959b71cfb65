using Devart.SytaTor.Copilot.Metadata;

namespace Devart.SytaTor.DeclarationRepository
{
	/// <summary>
	/// Finds the declaration a reference names.
	/// </summary>
	public interface IDeclarationResolver
	{
		void Resolve(IDeclarationReference reference, IDefaultNameMap defaultOwners, bool force);
	}
}
