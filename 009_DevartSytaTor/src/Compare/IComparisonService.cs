using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// A server type's comparison engine: its container resolves the comparisons, synchronizations,
	/// metadata providers, script generator and option groups for that server type.
	/// </summary>
	public interface IComparisonService
	{
		IIocContainer Container { get; }
	}
}
