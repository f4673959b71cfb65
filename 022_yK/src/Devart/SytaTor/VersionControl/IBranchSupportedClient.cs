using System.Threading.Tasks;

namespace Devart.SytaTor.VersionControl
{
	/// <summary>
	/// A version-control client whose working copy is on a branch (a working folder has none).
	/// </summary>
	internal interface IBranchSupportedClient
	{
		Task<string> GetBranchAsync();
	}
}
