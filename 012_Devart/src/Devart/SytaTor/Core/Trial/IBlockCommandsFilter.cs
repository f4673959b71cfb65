namespace Devart.SytaTor.Core.Trial
{
	/// <summary>
	/// A command target that blocks commands while Enabled is true.
	/// </summary>
	public interface IBlockCommandsFilter: Shell.ICommandTarget
	{
		bool Enabled { get; set; }
	}
}
