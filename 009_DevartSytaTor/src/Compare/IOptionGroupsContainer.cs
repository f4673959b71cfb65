using Devart.Shell;

namespace Devart.SytaTor.Compare
{
	/// <summary>
	/// An option group that also answers for the options of groups registered with it.
	/// </summary>
	public interface IOptionGroupsContainer
	{
		void RegisterOptionGroup(IOptionGroup group);
	}
}
