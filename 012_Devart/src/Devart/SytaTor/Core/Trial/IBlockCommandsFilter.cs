/*
 * Command filter whose Enabled flag TrialLogic toggles from license state.
 */
namespace Devart.SytaTor.Core.Trial
{
	public interface IBlockCommandsFilter: Devart.Shell.Core.Interfaces.Services.Command.ICommandTarget
	{
		bool Enabled { get; set; }
	}
}
