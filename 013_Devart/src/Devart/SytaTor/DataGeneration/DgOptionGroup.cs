using Devart.Shell;

namespace Devart.SytaTor.DataGeneration
{
	/// <summary>
	/// The data generator's option group ("DataGeneration"); a provider's group derives from it to register it
	/// under its feature.
	/// </summary>
	public abstract class DgOptionGroup : OptionGroup
	{
	}
}
