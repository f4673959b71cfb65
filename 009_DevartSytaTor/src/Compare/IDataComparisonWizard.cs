using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// The wizard that sets up a data comparison; each server's comparison container registers its own.
	/// </summary>
	public interface IDataComparisonWizard : IWizard
	{
	}
}
