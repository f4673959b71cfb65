/*
 * Names an option group Shell, adding nothing to SytaTorShellOptionGroup.
 */
using Devart.SytaTor.Shell;
using Devart.Shell;

namespace Options2
{
	[OptionGroup(Name = "Shell")]
	internal class ShellOptionGroup : SytaTorShellOptionGroup
	{
	}
}
